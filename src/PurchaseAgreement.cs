/*
 * A confirm dialog for buying gold: Open slides it up and stores the gold amount, Yes buys the
 * matching product through Purchaser, and both buttons close the dialog.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PurchaseAgreement : Singleton<PurchaseAgreement>
{
    public Button btnYes;
    public Button btnNo;

    RectTransform rectTransform;
    int rewardOnHold;

    private void Start()
    {
        gameObject.SetActive(false);

        rectTransform = gameObject.GetComponent<RectTransform>();
        // Parks the panel below the view by half the reference width plus half its own height;
        // Close slides it back to the same spot.
        rectTransform.anchoredPosition = new Vector2(0, -GameManager.Instance.ResolutionWidth / 2 - rectTransform.GetHeight() / 2);

        btnYes.onClick.AddListener(() =>
        {
            PurchaseGold();
        });

        btnNo.onClick.AddListener(() =>
        {
            Close();
        });
    }

    public void Open(int reward)
    {
        gameObject.SetActive(true);
        rectTransform.DOAnchorPosY(0, GameManager.Instance.popupDuration);

        rewardOnHold = reward;

        AudioController.Instance.PlaySFXButtonClick();
    }

    public void Close()
    {
        // Invoke finds the method by its name, so renaming DisableAfterFewSeconds breaks this
        // call. The delay matches the slide, so the panel is hidden once it has moved away.
        Invoke("DisableAfterFewSeconds", GameManager.Instance.popupDuration);
        rectTransform.DOAnchorPosY(-GameManager.Instance.ResolutionWidth / 2 - rectTransform.GetHeight() / 2, GameManager.Instance.popupDuration);

        rewardOnHold = 0;
    }

    void PurchaseGold()
    {
        // Amounts other than the four listed buy nothing, but the dialog still closes.
        switch (rewardOnHold)
        {
            case 5000:
                Purchaser.Instance.Buy5000Gold();
                break;
            case 16000:
                Purchaser.Instance.Buy16000Gold();
                break;
            case 28000:
                Purchaser.Instance.Buy28000Gold();
                break;
            case 60000:
                Purchaser.Instance.Buy60000Gold();
                break;
            default:
                break;
        }

        Close();
    }

    void DisableAfterFewSeconds()
    {
        gameObject.SetActive(false);
    }
}
