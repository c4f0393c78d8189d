/*
 * Covers the escape key and quit panel, the rating prompt and its RemindRatingData counter, the
 * language buttons, and MultiKeyDictionary. The quit and rating flows go through Commands and
 * Click on the live scene. RemindRatingData and MultiKeyDictionary are also built directly and
 * driven through their public methods.
 */
using I2.Loc;
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void EscapeOpensTheQuitPanelResumePlaysOnAndEscapeAgainOrQuitEndsTheGame()
    {
        Commands.Run("escape");
        Assert.True(Shown("QuitPanel"));
        // While the quit panel is up, the shoot button is listed as off.
        Assert.Contains("[ShootButton] off\n", Commands.Screen());
        PlayerLoop.Run(0.5f);
        Click("Resume");
        PlayerLoop.Run(0.5f);
        Assert.False(Shown("QuitPanel"));
        Assert.Contains("[ShootButton]\n", Commands.Screen());
        Assert.False(Application.quitRequested);

        // With the panel already open, a second escape requests quit.
        Commands.Run("escape");
        PlayerLoop.Run(0.5f);
        Commands.Run("escape");
        Assert.True(Application.quitRequested);
        // The flag is cleared so the Quit button is checked on its own.
        Application.quitRequested = false;
        Click("Quit");
        Assert.True(Application.quitRequested);

        // After Resume, escape opens the panel again after only 0.1 s.
        Click("Resume");
        PlayerLoop.Run(0.1f);
        Commands.Run("escape");
        PlayerLoop.Run(0.5f);
        Assert.True(Shown("QuitPanel"));
    }

    [Fact]
    public void ReachingStageFiveAsksForARatingAndRateNowOpensTheStoreOnce()
    {
        // Starting at stage 4 with best stage 4, clearing three foes reaches stage 5, where the
        // rating panel appears.
        Reload((PlayerStatKey.iCurrentStage, 4), (PlayerStatKey.iBestStage, 4));
        for (int foe = 0; foe < 3; foe++) KillFoe();
        PlayerLoop.Run(1);
        Assert.Equal(5, PlayerStatManager.GetIntValue(PlayerStatKey.iCurrentStage));
        Assert.True(Shown("RatePanel"));
        RemindRatingData remind = Find<RemindRatingData>();
        // The first RateNow prints the store URL. A second call prints nothing.
        Assert.Contains(remind.ANDROIDURL, Output(() => Click("RateNow")));
        Assert.Equal("", Output(remind.RateNow));
        PlayerLoop.Run(0.5f);
        Assert.False(Shown("RatePanel"));
    }

    [Fact]
    public void RemindRatingDataCountsHighScoresUpToItsLimitAndRateLaterRaisesIt()
    {
        RemindRatingData remind = new GameObject("Remind").AddComponent<RemindRatingData>();
        // Four high scores are not enough and the fifth is.
        for (int i = 0; i < 4; i++) remind.AddTimeGetHighScoreInEndLessMode();
        Assert.False(remind.CanShowPopupRemindRating());
        remind.AddTimeGetHighScoreInEndLessMode();
        Assert.True(remind.CanShowPopupRemindRating());
        // After RateLater, nine more are not enough and the tenth is.
        remind.RateLater();
        for (int i = 0; i < 9; i++) remind.AddTimeGetHighScoreInEndLessMode();
        Assert.False(remind.CanShowPopupRemindRating());
        remind.AddTimeGetHighScoreInEndLessMode();
        Assert.True(remind.CanShowPopupRemindRating());
        Output(remind.RateNow);
        // Once RateNow has run, the popup is no longer allowed.
        Assert.False(remind.CanShowPopupRemindRating());
    }

    [Fact]
    public void LanguageButtonsApplyKnownLanguagesAndAnUnknownOneIsIgnored()
    {
        Click("Thai");
        Assert.Equal("Thai", LocalizationManager.CurrentLanguage);
        Click("English");
        Assert.Equal("English", LocalizationManager.CurrentLanguage);
        // An unknown language name leaves the current language unchanged.
        GameObject.Find("Thai").GetComponent<SetLanguage>()._Language = "Klingon";
        Click("Thai");
        Assert.Equal("English", LocalizationManager.CurrentLanguage);
    }

    [Fact]
    public void MultiKeyDictionaryLooksUpByTwoKeys()
    {
        var map = new MultiKeyDictionary<string, int, string>();
        // Indexing an unknown first key gives an empty inner map rather than throwing.
        Assert.Empty(map["ship"]);
        map["ship"][1] = "sloop";
        Assert.Equal("sloop", map["ship"][1]);
        Assert.True(map.ContainsKey("ship", 1));
        Assert.False(map.ContainsKey("ship", 2));
        Assert.False(map.ContainsKey("boat", 1));
        // The single-key check is false for a first key that was never used.
        Assert.False(map.ContainsKey("boat"));
    }
}
