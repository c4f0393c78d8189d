/*
 * Plays the stage-transition screen: it picks a background by type, fades the overlay in, slides
 * the player's sprite across while it wobbles, resumes enemy spawning and fades out again.
 * NextStage starts FadeIn, FadeIn chains into FadeOut, and AutoRotate runs alongside until FadeOut
 * stops every coroutine on this component. Input is blocked and the power bar disabled for the
 * whole sequence. UpgradeTransform picks the player sprite from the saved transform level.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NextStageEffect : Singleton<NextStageEffect>
{
	public Image			nextLevelBackgroundImage;
	public Sprite			blueBackgroundSprite;
	public Sprite			orangeBackgroundSprite;
	public Sprite			redBackgroundSprite;
	public Sprite			nightBackgroundSprite;
	public Image			currentPC;
	public List<Sprite>		pcSprites = new List<Sprite>();

	private CanvasGroup		canvasGroup;
	private float			currentRotate;

	private float			minRotate	= -5;
	private float			maxRotate	= 5;
	private float			rotateSpeed = 0.5f;
	/// <summary>
	/// Direction of the wobble; UpdateRotate flips it when the angle passes either bound.
	/// </summary>
	private bool			rotateUp	= true;

	private void Start()
	{
		canvasGroup	= GetComponent<CanvasGroup>();
		canvasGroup.alpha = 0;

		UpgradeTransform();
	}

	public void NextStage(BackgroundType type)
	{
		StartCoroutine(FadeIn());
		Singleton<AudioController>.Instance.ChangeBackgroundMusic();
		// There is no default branch, so any other background type keeps whatever sprite was set
		// before.
		switch (type)
		{
			case (BackgroundType.Blue):
				nextLevelBackgroundImage.sprite = blueBackgroundSprite;
				break;

			case (BackgroundType.Orange):
				nextLevelBackgroundImage.sprite = orangeBackgroundSprite;
				break;

			case (BackgroundType.Red):
				nextLevelBackgroundImage.sprite = redBackgroundSprite;
				break;

			case (BackgroundType.Night):
				nextLevelBackgroundImage.sprite = nightBackgroundSprite;
				break;
		}
	}

	public void UpgradeTransform()
	{
		// Transform levels start at 1, so level 1 uses pcSprites[0].
		currentPC.sprite	= pcSprites[PlayerStatManager.GetIntValue(PlayerStatKey.iCurrentTransformLevel) - 1];
		ResetPCPosition();
	}

	private void ResetPCPosition()
	{
		currentPC.rectTransform.anchoredPosition = new Vector2(-450, currentPC.rectTransform.anchoredPosition.y);
	}

	private IEnumerator FadeIn()
	{
		Singleton<PlayerController>.Instance.DisablePowerBar();
		Singleton<GameManager>.Instance.BlockPanel(true);
		ResetPCPosition();
		StartCoroutine(AutoRotate());

		// The sprite moves from x -450 to the background's right edge over 2 seconds, independent
		// of the fade.
		currentPC.rectTransform.DOAnchorPosX(nextLevelBackgroundImage.rectTransform.anchoredPosition.x + nextLevelBackgroundImage.rectTransform.GetWidth(), 2);

		float progress = 0f;
		// Alpha rises by elapsed time, so the fade in takes about one second regardless of frame
		// rate.
		while (progress <= 1f)
		{
			canvasGroup.alpha = progress;
			yield return null;
			progress += Time.deltaTime;
		}

		// Spawning resumes only once the overlay is fully opaque, hiding the new enemies'
		// appearance.
		Singleton<LevelManager>.Instance.KeepSpawning();
		yield return new WaitForSeconds(0.5f);

		StartCoroutine(FadeOut());
	}

	private IEnumerator FadeOut()
	{
		float progress = 1;
		while (progress >= 0f)
		{
			canvasGroup.alpha = progress;
			yield return null;
			progress -= Time.deltaTime;
		}
		// The loop can exit with a slightly negative alpha, so it is pinned to 0 here.
		canvasGroup.alpha = 0f;
		Singleton<GameManager>.Instance.BlockPanel(false);

		// show remind rate old user here
		if (PlayerStatManager.GetIntValue(PlayerStatKey.iCurrentStage) == 5)
		{
			Singleton<GameManager>.Instance.OpenRemindRateAppPanel();
		}

		Singleton<PlayerController>.Instance.EnablePowerBar();
		// This is what ends the endless AutoRotate loop started in FadeIn.
		StopAllCoroutines();
	}

	private IEnumerator AutoRotate()
	{
		while (true)
		{
			UpdateRotate();
			yield return null;
		}
	}

	/// <summary>
	/// The step is per frame, not per second: from 0 the angle climbs 0.5 a frame to 5.5 before
	/// turning, so it swings between -5.5 and 5.5 degrees.
	/// </summary>
	private void UpdateRotate()
	{
		if (rotateUp)
		{
			currentRotate += rotateSpeed;
			if (currentRotate > maxRotate)
			{
				rotateUp = false;
			}
		}
		else
		{
			currentRotate -= rotateSpeed;
			if (currentRotate < minRotate)
			{
				rotateUp = true;
			}
		}

		currentPC.rectTransform.rotation = Quaternion.Euler(0, 0, currentRotate);
	}
}
