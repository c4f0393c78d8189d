/*
 * Checks what a fresh save looks like once scene 0 has started. Also checks that DeleteAllKey
 * wipes the save so the next start seeds the defaults again.
 */
using UnityEngine;
using Xunit;

public class StartTests : SceneTest
{
    [Fact]
    public void FirstStartSeedsTheSaveAndShowsStageOneWithItsFirstFoe()
    {
        Assert.Equal(1, PlayerStatManager.GetIntValue(PlayerStatKey.iCurrentStage));
        Assert.Equal(1, PlayerStatManager.GetIntValue(PlayerStatKey.iCurrentLevel));
        Assert.Equal(0, PlayerStatManager.GetIntValue(PlayerStatKey.iGold));
        Assert.Equal("0", Text("Gold"));
        Assert.Equal("1/3", Text("EnemyCount"));
        Assert.Equal(1f, Bar("EnemyHealth"));
        Assert.Equal(1f, Bar("PlayerHealth"));
        Assert.Equal("1", Text("StageNumber2"));
        Assert.Equal("2", Text("StageNumber3"));
        // Stage 1 shows no wind indicator, and no panel is open at start.
        Assert.False(Shown("WindIndicator"));
        Assert.Contains("[ShootButton]\n", Commands.Screen());
        Assert.DoesNotContain("Panel", Commands.Screen());
    }

    [Fact]
    public void DeleteAllKeyClearsTheSaveAndTheNextStartSeedsItAgain()
    {
        GameManager.Instance.AddGold(500);
        PlayerStatManager.SetValue(PlayerStatKey.iCurrentStage, 3);
        Click("DeleteAllKey");
        // The gold key is removed entirely, not set to zero.
        Assert.False(PlayerPrefs.HasKey(PlayerStatKey.iGold.ToString()));
        // The restart seeds the save again: stage 1, gold 0.
        Reload();
        Assert.Equal(1, PlayerStatManager.GetIntValue(PlayerStatKey.iCurrentStage));
        Assert.Equal("0", Text("Gold"));
        Assert.Equal("1", Text("StageNumber2"));
    }
}
