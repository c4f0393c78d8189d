/*
 * Slides a panel up from below the screen to open it and back down to close it, optionally locking
 * the power bar and blocking input while it is up. Close schedules deactivation after the tween
 * time, and Open cancels that pending call so a panel reopened mid-close is not hidden afterwards.
 * The static onPanelUp flag is shared by every panel.
 */
using DG.Tweening;
using UnityEngine;

public class PopupPanel : MonoBehaviour
{
	public static bool	onPanelUp;

	private RectTransform	rectTransform;

	private void Start ()
	{
		rectTransform = GetComponent<RectTransform>();

		// The closed position sits one half-height below a point half the resolution width down,
		// e.g. width 1080 and height 400 give y -740.
		rectTransform.anchoredPosition = new Vector2(0, -Singleton<GameManager>.Instance.ResolutionWidth / 2 - rectTransform.GetHeight() / 2);
		gameObject.SetActive(false);
	}

	public void Open(bool disablePowerBar = true)
	{
		CancelInvoke("DisableAfterFewSeconds");
		gameObject.SetActive(true);
		rectTransform.DOAnchorPosY(0,Singleton< GameManager >.Instance.popupDuration);
		if (disablePowerBar)
		{
			onPanelUp = true;
			Singleton< PlayerController >.Instance.DisablePowerBar();
			Singleton<GameManager>.Instance.BlockPanel(true);
		}

		Singleton<AudioController>.Instance.PlaySFXButtonClick();
	}

	/// <summary>
	/// Same as the single-argument Open, but onfinish runs once the slide-in tween completes.
	/// </summary>
	public void Open(bool disablePowerBar, System.Action onfinish = null)
	{
		CancelInvoke("DisableAfterFewSeconds");
		gameObject.SetActive(true);
		rectTransform.DOAnchorPosY(0,Singleton< GameManager >.Instance.popupDuration).OnComplete(() =>
			{
				onfinish?.Invoke();
			});
		if (disablePowerBar)
		{
			onPanelUp = true;
			Singleton< PlayerController >.Instance.DisablePowerBar();
			Singleton<GameManager>.Instance.BlockPanel(true);
		}

		Singleton<AudioController>.Instance.PlaySFXButtonClick();
	}

	public void Close(bool enablePowerBar)
	{
		// Deactivation waits for the slide-down tween, which uses the same popupDuration.
		Invoke("DisableAfterFewSeconds", Singleton<GameManager>.Instance.popupDuration);
		rectTransform.DOAnchorPosY(-Singleton<GameManager>.Instance.ResolutionWidth / 2 - rectTransform.GetHeight() / 2, Singleton<GameManager>.Instance.popupDuration);
		if (enablePowerBar)
		{
			onPanelUp = false;
			Singleton<PlayerController>.Instance.EnablePowerBar();
			Singleton<GameManager>.Instance.BlockPanel(false);
		}
	}

	/// <summary>
	/// Same as the single-argument Close, but onFinished runs once the slide-down tween completes.
	/// </summary>
	public void Close(bool enablePowerBar, System.Action onFinished = null)
	{
		Invoke("DisableAfterFewSeconds", Singleton<GameManager>.Instance.popupDuration);
		rectTransform.DOAnchorPosY(-Singleton<GameManager>.Instance.ResolutionWidth / 2 - rectTransform.GetHeight() / 2, Singleton<GameManager>.Instance.popupDuration).OnComplete(() =>
			{
				onFinished?.Invoke();
			});
		if (enablePowerBar)
		{
			onPanelUp = false;
			Singleton<PlayerController>.Instance.EnablePowerBar();
			Singleton<GameManager>.Instance.BlockPanel(false);
		}
	}

	private void DisableAfterFewSeconds()
	{
		gameObject.SetActive(false);
	}
}
