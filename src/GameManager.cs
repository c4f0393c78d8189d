/*
 * Owns the gold count and the pause and quit flow. Gold is loaded from PlayerStatManager in Awake.
 * Each AddGold writes it back, refreshes the label, shows a floating delta and lets UpgradeManager
 * update its notice.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : Singleton<GameManager>
{
    public CanvasScaler CS;
    public Text goldText;
    public GameObject blockPanel;
    public PopupPanel rateAppPanel;
    public PopupPanel quitPanel;
    public float ResolutionWidth { get { return CS.referenceResolution.x; } }

    public float popupDuration = 0.2f;

    int gold;
    public int Gold { get { return gold; } }

    bool gamePaused;
    bool showPauseGameComplete;

    private void Awake()
    {
        blockPanel.SetActive(false);
        gold = PlayerStatManager.GetIntValue(PlayerStatKey.iGold);
        goldText.text = gold.ToString();
        gamePaused = false;
    }

    /// <summary>
    /// The first Escape pauses and opens the quit panel. A second Escape quits only once the
    /// panel's open animation has reported done, so Escape pressed during that animation does
    /// nothing.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!gamePaused)
            {
                PauseGame(() =>
                {
                    showPauseGameComplete = true;
                });
            }
            else if (showPauseGameComplete)
            {
                QuitGame();
            }
        }
    }

    /// <summary>
    /// Negative amounts spend gold and show in red, positive amounts show in green, and zero shows
    /// no floating text.
    /// </summary>
    public void AddGold(int amount)
    {
        gold += amount;
        goldText.text = gold.ToString();
        PlayerStatManager.SetValue(PlayerStatKey.iGold, gold);

        if (amount > 0)
        {
            ObjectPoolManager.Instance.GetGameText(goldText.transform.parent, "+" + amount, Color.green);
        }
        else if (amount < 0)
        {
            ObjectPoolManager.Instance.GetGameText(goldText.transform.parent, amount.ToString(), Color.red);
        }

        UpgradeManager.Instance.UpdateUpgradeNotification();
    }

    public bool CheckEnoughGold(int amount)
    {
        return gold >= amount;
    }

    public void BlockPanel(bool b)
    {
        blockPanel.SetActive(b);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void ResumeGame()
    {
        gamePaused = false;
        // showPauseGameComplete is cleared only when the close animation ends, while gamePaused is
        // false at once, so Escape pressed during the close pauses again without quitting.
        quitPanel.Close(true, () =>
        {
            showPauseGameComplete = false;
        });
        BlockPanel(false);
    }

    public void PauseGame(System.Action onFinished)
    {
        gamePaused = true;
        quitPanel.Open(true, onFinished);
        BlockPanel(true);
    }

    public void OpenRemindRateAppPanel()
    {
        rateAppPanel.Open(true);
    }
}
