/*
 * Tracks when to ask the player for a store rating, based on how many times a high score was
 * reached in endless mode. Each new high score bumps a counter capped at the threshold, and the
 * popup becomes due once the counter reaches it. Choosing later resets the count and raises the
 * threshold, while rating now turns reminders off for good.
 */
using System;
using UnityEngine;

[Serializable]
public class RemindRatingData : MonoBehaviour
{
	public string     iOSURL;
	public string     ANDROIDURL;
	public bool       remindAgain;
	public int        maxTimeGetHighScoreInEndLessMode = 5;
	
	private int       timeGetHighScore;

	public RemindRatingData()
	{
		remindAgain                      = true;
		maxTimeGetHighScoreInEndLessMode = 5;

		timeGetHighScore = 0;
		
		iOSURL     = "itms-apps://itunes.apple.com/app/idYOUR_APP_ID";
		ANDROIDURL = "market://details?id=com.example.battleshipgame";
	}

	public void AddTimeGetHighScoreInEndLessMode()
	{
		// Once reminders are off every method here does nothing.
		if (!remindAgain) return;

		// Capping the count keeps it from running past the threshold.
		if (timeGetHighScore >= maxTimeGetHighScoreInEndLessMode) return;
		
		timeGetHighScore++;
	}

	public bool CanShowPopupRemindRating()
	{
		if (!remindAgain) return false;
		
		if (timeGetHighScore >= maxTimeGetHighScoreInEndLessMode) return true;
		
		return false;
	}

	public void RateLater()
	{
		if (!remindAgain) return;
		
		timeGetHighScore                 = 0;
		// After a postponement the player must reach 10 more high scores before the next reminder.
		maxTimeGetHighScoreInEndLessMode = 10;
	}

	public void RateNow()
	{
		if (!remindAgain) return;

		remindAgain = false;
		Application.OpenURL(ANDROIDURL);
	}
}
