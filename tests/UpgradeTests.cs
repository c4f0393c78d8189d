/*
 * Drives the upgrade buttons. Each one spends gold, may raise a saved level, and refreshes its
 * cost, value and stat texts. Tests cover health, attack without enough gold, player level, the
 * ship transform, cost growth, MAX caps, and a failed chance roll at high level. Reload writes the
 * starting levels into the save when a test needs something other than a fresh one.
 */
using UnityEngine;
using Xunit;

public class UpgradeTests : SceneTest
{
    [Fact]
    public void HealthUpgradeSpendsItsCostRaisesTheLevelAndKeepsDamageTaken()
    {
        // 156 against 56 defence takes 100 health before the upgrade, so the bar later shows that
        // damage taken is kept.
        Player.Hit(new BasicStats(0, 156, 0));
        GameManager.Instance.AddGold(150);
        Assert.True(Shown("UpgradeNotification"));
        Click("UpgradeHP");
        // The level 1 HP upgrade costs 100, leaving 150 - 100 = 50.
        Assert.Equal("50", Text("Gold"));
        Assert.Equal(2, PlayerStatManager.GetIntValue(PlayerStatKey.iHealthPointLevel));
        Assert.Equal("2", Text("HPLevel"));
        // Level 2 adds 4% to the base 1100, shown as 44, for a max of 1144.
        Assert.Equal("+4%", Text("HPValue"));
        Assert.Equal("200", Text("HPCost"));
        Assert.Equal("1100 + <color=lime>44</color>", Text("PlayerHP"));
        Assert.Equal(1144, Player.BasicStats.MaxHealthPoint);
        Assert.Equal((1144 - 100) / 1144f, Bar("PlayerHealth"), 0.001f);
        Assert.False(Shown("UpgradeNotification"));
        PlayerLoop.Run(1);
        // One second later, the level image's child text reports the outcome.
        Assert.Equal("SUCCESS", GameObject.Find("LevelImage").transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void WithoutEnoughGoldTheNotEnoughGoldPanelOpensAndCloses()
    {
        Click("UpgradeAttack");
        Assert.True(Shown("NotEnoughGoldPanel"));
        Assert.Equal(1, PlayerStatManager.GetIntValue(PlayerStatKey.iAttackLevel));
        Click("NotEnoughGoldClose");
        PlayerLoop.Run(0.5f);
        Assert.False(Shown("NotEnoughGoldPanel"));
        Assert.Contains("[ShootButton]\n", Commands.Screen());
    }

    [Fact]
    public void LevelUpRaisesTheStatsAndUnlocksDoubleDamage()
    {
        GameManager.Instance.AddGold(100);
        // Level 1 to 2 costs the 100 gold. The next step costs 120, and attack goes from 112 to
        // 122.
        Click("UpgradeLevel");
        Assert.Equal("2", Text("PlayerLevel"));
        Assert.Equal("120", Text("LevelUpCost"));
        Assert.Equal(122, Player.BasicStats.Attack);
        // DoubleDamage turns white once unlocked, and clicking it doubles 122 to 244.
        Assert.Equal(Color.white, GameObject.Find("DoubleDamage").GetComponent<UnityEngine.UI.Image>().color);
        Click("DoubleDamage");
        Assert.Equal(244, Player.BasicStats.Attack);
    }

    [Fact]
    public void TransformSwapsTheShipAndItsPictures()
    {
        // The transform can fail, so the test retries up to ten times, adding 1000 gold each time,
        // until level 2 is reached.
        for (int tries = 0; tries < 10 && PlayerStatManager.GetIntValue(PlayerStatKey.iCurrentTransformLevel) == 1; tries++)
        {
            GameManager.Instance.AddGold(1000);
            Click("UpgradeTransform");
        }
        Assert.Equal(2, PlayerStatManager.GetIntValue(PlayerStatKey.iCurrentTransformLevel));
        Assert.Equal("2000", Text("TransformCost"));
        Assert.NotNull(GameObject.Find("Ship2(Clone)"));
        Assert.Null(GameObject.Find("Ship1(Clone)"));
        Assert.Equal("Cannon2", Player.playerCannon.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("Level2", GameObject.Find("LevelImage").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal("TransitionShip2", Find<NextStageEffect>().currentPC.sprite.name);
        // With the level 2 ship, a level 1 player's attack is 114.
        Assert.Equal(114, Player.BasicStats.Attack);
    }

    [Fact]
    public void CostsFollowTheLevelsAndCapsReadMaxAndRefuse()
    {
        Reload((PlayerStatKey.iHealthPointLevel, 7), (PlayerStatKey.iCurrentLevel, 10), (PlayerStatKey.iCurrentTransformLevel, 3));
        // HP level 7 costs 700, matching 100 per level. Player level 10 costs 280, matching 100
        // plus 20 per level above 1. Transform level 3 costs 4000.
        Assert.Equal("700", Text("HPCost"));
        Assert.Equal("280", Text("LevelUpCost"));
        Assert.Equal("4000", Text("TransformCost"));

        // At these caps every cost reads MAX, and clicks spend nothing and open no panel.
        Reload((PlayerStatKey.iHealthPointLevel, 50), (PlayerStatKey.iCurrentLevel, 50), (PlayerStatKey.iCurrentTransformLevel, 5), (PlayerStatKey.iGold, 100000));
        Assert.Equal("MAX", Text("HPCost"));
        Assert.Equal("MAX", Text("LevelUpCost"));
        Assert.Equal("MAX", Text("TransformCost"));
        Click("UpgradeHP");
        Click("UpgradeLevel");
        Assert.Equal("100000", Text("Gold"));
        Assert.False(Shown("NotEnoughGoldPanel"));
    }

    [Fact]
    public void ChanceFallsWithTheLevelAndAFailureStillCosts()
    {
        // At defend level 49, the attempt takes all 4900 gold yet the level stays 49, and the
        // outcome text shows FAILED.
        Reload((PlayerStatKey.iDefendLevel, 49), (PlayerStatKey.iGold, 4900));
        Click("UpgradeDefend");
        Assert.Equal("0", Text("Gold"));
        Assert.Equal(49, PlayerStatManager.GetIntValue(PlayerStatKey.iDefendLevel));
        PlayerLoop.Run(1);
        Assert.Contains("FAILED", Commands.Screen());
    }
}
