/*
 * Steps scene 0 through a battle frame by frame: the cannon sweep and shell launch, hits on the
 * foe or the water, the foe's return fire, foe replacement and gold drops, clearing a stage, and
 * game over with restart. Each test starts from a fresh save, advances PlayerLoop, gives input
 * through Commands, and reads the scene back through sliders, texts, found components and audio
 * sources. Expected health fractions are written as (max health minus damage) over max health.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : SceneTest
{
    /// <summary>
    /// Angle in degrees of the cannon-to-muzzle vector, measured from +x. So 0 points right and 90
    /// points straight up.
    /// </summary>
    static float CannonAngle()
    {
        Vector3 d = Player.shootPosition.position - Player.playerCannon.position;
        return MathF.Atan2(d.y, d.x) * 180 / MathF.PI;
    }

    /// <summary>
    /// True while any source of the AudioController is playing a clip with this name.
    /// </summary>
    static bool Playing(string clip) => Find<AudioController>().audioSources.Any(s => s.isPlaying && s.clip.name == clip);

    [Fact]
    public void CannonSwingsBetweenTheStageAnglesAndTheShellLeavesAlongItWithTheCharge()
    {
        float min = 180, max = -180;
        // 240 frames is four seconds at the 60 Hz step the velocity checks below assume. The sweep
        // must reach both ends within that span.
        for (int i = 0; i < 240; i++, PlayerLoop.Frame())
        {
            min = Math.Min(min, CannonAngle());
            max = Math.Max(max, CannonAngle());
        }
        // Each extreme of the sweep must fall within 0.6 degrees of 20 and 70.
        Assert.Equal(20, min, 0.6f);
        Assert.Equal(70, max, 0.6f);

        Find<WindManager>().SetWind(2, 2);
        Commands.Shoot(0.5f);
        Vector3 along = Player.shootPosition.position - Player.playerCannon.position;
        var shell = GameObject.Find("PlayerBullet(Clone)").GetComponent<Rigidbody2D>();
        Assert.Equal(Player.shootPosition.position.x, shell.transform.position.x, 0.001f);
        // Launch velocity is expected to be the unnormalised cannon-to-muzzle vector times 20
        // times 0.3, so the shell leaves along the cannon's angle at the moment of firing.
        Assert.Equal(along.x * 20 * 0.3f, shell.velocity.x, 0.01f);
        Assert.Equal(along.y * 20 * 0.3f, shell.velocity.y, 0.01f);
        Vector2 before = shell.velocity;
        PlayerLoop.Frame();
        // After one frame, x has gained 1/60 from the wind and y has lost 9.81/60 from gravity.
        Assert.Equal(before.x + 1 / 60f, shell.velocity.x, 0.001f);
        Assert.Equal(before.y - 9.81f / 60, shell.velocity.y, 0.001f);
    }

    [Fact]
    public void ShellOnTheFoeDealsAttackMinusDefenceAndEndsTheTurn()
    {
        PlayerLoop.Run(2);
        Commands.Shoot(0.7f);
        PlayerLoop.Run(2);
        // One hit leaves the foe bar at (300 - (112 - 20)) / 300 = 208/300. Here 112 is the
        // player's attack and 20 is the foe's defence.
        Assert.Equal((300 - (112 - 20)) / 300f, Bar("EnemyHealth"), 0.001f);
        Assert.True(Shown("BombExplosion(Clone)"));
        Assert.True(Playing("BombExplosion"));
        // Once the shell lands, the turn has passed and the player can no longer shoot.
        Assert.False(Find<TurnManager>().PlayerCanShoot);
    }

    [Fact]
    public void ShellInTheWaterSplashesAndEndsTheTurn()
    {
        PlayerLoop.Run(2);
        Commands.Shoot(0.1f);
        PlayerLoop.Run(1.5f);
        Assert.Equal(1f, Bar("EnemyHealth"));
        Assert.True(Shown("Splash(Clone)"));
        Assert.True(Playing("BulletFallWater"));
        Assert.False(Find<TurnManager>().PlayerCanShoot);
    }

    [Fact]
    public void FoeFiresBackAndItsHitsLowerThePlayersHealthThenTheTurnReturns()
    {
        // Keeps firing short shots into the water, giving each turn six seconds, until the foe
        // lands a hit or 40 turns pass. Stopping at the first hit leaves exactly one hit to check.
        for (int turn = 0; turn < 40 && Bar("PlayerHealth") == 1; turn++)
        {
            Commands.Shoot(0.1f);
            PlayerLoop.Run(6);
        }
        // One foe hit: 80 attack minus the player's 56 defence takes 24 off 1122, so the bar reads
        // 1098/1122.
        Assert.Equal((1122 - (80 - 56)) / 1122f, Bar("PlayerHealth"), 0.001f);
        Assert.True(Find<TurnManager>().PlayerCanShoot);
        // The shoot button is listed without "off", meaning it is usable again.
        Assert.Contains("[ShootButton]\n", Commands.Screen());
    }

    [Fact]
    public void BeatenFoeDropsGoldAndTheNextSlidesInWithTheBossThird()
    {
        // The player is placed at x = -4 before the foe dies. Once the next foe has slid in, that
        // foe should be at x = 6 and the camera at x = 1.
        Player.transform.position = new Vector3(-4, 0, 0);
        KillFoe();
        // The gold drop is random, so only the range 60 to 140 is checked.
        Assert.InRange(GameManager.Instance.Gold, 60, 140);
        Assert.Equal("2/3", Text("EnemyCount"));
        Assert.Equal(1f, Bar("EnemyHealth"));
        Assert.Equal(6, Foe.transform.position.x, 0.01f);
        Assert.Equal(1, Camera.main.transform.position.x, 0.01f);
        // Ordinary foes keep unit, unmirrored scale on their first child.
        Assert.Equal(new Vector3(1, 1, 1), Foe.transform.GetChild(0).localScale);

        KillFoe();
        Assert.Equal("3/3", Text("EnemyCount"));
        // The third foe is mirrored on x, 1.5 times larger, and has a collider 2 wide.
        Assert.Equal(new Vector3(-1.5f, 1.5f, 1.5f), Foe.transform.GetChild(0).localScale);
        Assert.Equal(2, Foe.GetComponent<BoxCollider2D>().size.x);
    }

    [Fact]
    public void ClearingStageOneSavesItHealsAndMovesToStageTwo()
    {
        // 156 against the player's 56 defence takes 100 health, so the full bar later proves that
        // clearing the stage heals.
        Player.Hit(new BasicStats(0, 156, 0));
        KillFoe();
        KillFoe();
        // The last foe is killed without KillFoe's three-second wait, so the 1.5 s run stops while
        // the stage transition is still rotating.
        Foe.Hit(new BasicStats(0, 100000, 0));
        PlayerLoop.Run(1.5f);
        Assert.Equal(2, PlayerStatManager.GetIntValue(PlayerStatKey.iBestStage));
        Assert.Equal(1f, Bar("PlayerHealth"));
        Assert.NotEqual(Quaternion.identity, Find<NextStageEffect>().currentPC.rectTransform.rotation);
        PlayerLoop.Run(4);
        // Four seconds later stage 2 is current and the stage number labels have moved up by one.
        Assert.Equal(2, PlayerStatManager.GetIntValue(PlayerStatKey.iCurrentStage));
        Assert.Equal("2", Text("StageNumber3"));
        Assert.Equal("3", Text("StageNumber4"));
        Assert.Equal("1/3", Text("EnemyCount"));
        // The wind indicator, hidden on stage 1, now shows.
        Assert.True(Shown("WindIndicator"));
        Assert.Contains("StageUnlocked/Unlocked/2/1", Find<GoogleAnalyticsV4>().events);
        // The transition canvas has faded out completely.
        Assert.Equal(0, Find<NextStageEffect>().GetComponent<CanvasGroup>().alpha);
        Assert.Contains("[ShootButton]\n", Commands.Screen());
    }

    [Fact]
    public void BeatenPlayerSeesGameOverAndRestartKeepsTheGold()
    {
        // Gold gained before losing must survive the restart.
        GameManager.Instance.AddGold(50);
        Player.Hit(new BasicStats(0, 100000, 0));
        PlayerLoop.Run(1);
        Assert.True(Shown("ShipExplosion(Clone)"));
        // The player ship has been destroyed.
        Assert.Null(Find<PlayerController>());
        Click("Restart");
        Assert.Equal("50", Text("Gold"));
        Assert.Equal(1f, Bar("PlayerHealth"));
        Assert.Equal("1/3", Text("EnemyCount"));
        Assert.False(Shown("GameOverPanel"));
        Assert.Contains("[ShootButton]\n", Commands.Screen());
    }
}
