/*
 * Plays a short boss-intro banner in which two bars slide toward each other from opposite screen
 * edges, meet in the centre, then slide out past each other. Start parks the bars off screen and
 * hides the group, ShowBattleBoss makes it visible and launches the Show coroutine, and Show fades
 * nothing, only toggling alpha back to 0 once the exit tween has had time to finish.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BattleBossSplashScreen : Singleton<BattleBossSplashScreen>
{
	public CanvasGroup			cvGroup;
	public RectTransform		topSquare;
	public RectTransform		bottomSquare;

	private int					screenLeft;
	private int					screenRight;

	private void Start ()
	{
		// The top bar always enters from the left at -800 and the bottom bar from the right at
		// 800.
		screenLeft		= -800;
		screenRight		= 800;
		topSquare.anchoredPosition		= new Vector2(screenLeft, topSquare.anchoredPosition.y);
		bottomSquare.anchoredPosition	= new Vector2(screenRight, bottomSquare.anchoredPosition.y);
		cvGroup.alpha	= 0;
	}

	public void ShowBattleBoss()
	{
		cvGroup.alpha = 1;

		// Positions are reset on every call so a second banner starts from the edges rather than
		// where the last one ended.
		topSquare.anchoredPosition = new Vector2(screenLeft, topSquare.anchoredPosition.y);
		bottomSquare.anchoredPosition = new Vector2(screenRight, bottomSquare.anchoredPosition.y);
		StartCoroutine(Show());
	}

	private IEnumerator Show()
	{
		// With popupDuration 0.2 the bars slide in over 0.4 s, hold until 0.8 s, then leave over
		// 0.4 s on the side opposite to where they entered.
		float duration = Singleton<GameManager>.Instance.popupDuration * 2;
		topSquare.DOAnchorPosX(0, duration);
		bottomSquare.DOAnchorPosX(0, duration);
		yield return new WaitForSeconds(duration * 2);
		topSquare.DOAnchorPosX(screenRight, duration);
		bottomSquare.DOAnchorPosX(screenLeft, duration);
		yield return new WaitForSeconds(duration);

		cvGroup.alpha		= 0;
	}
}
