/*
 * Toggles the shoot button between usable and dimmed-and-blocked states.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShootButton : MonoBehaviour
{
	public CanvasGroup	canvasGroup;

	private Image		shootButtonImage;
	private Button		shootButton;
	private Color		normalColor = Color.white;
	private Color		disableColor = new Color (0.5f, 0.5f, 0.5f);

	public bool ButtonInteractable {
		get { return shootButton.interactable; }
	}

	/// <summary>
	/// The Button is fetched here, so the enable and disable calls only work after Start has run.
	/// </summary>
	private void Start ()
	{
		shootButtonImage = GetComponent<Image>();
		shootButton		 = GetComponent<Button>();
	}

	public void EnableShootButton()
	{
		canvasGroup.alpha		= 1;
		shootButton.interactable = true;
	}

	public void DisableShootButton()
	{
		// Dimmed to half opacity on the canvas group and made unclickable.
		canvasGroup.alpha = 0.5f;
		shootButton.interactable = false;
	}
}
