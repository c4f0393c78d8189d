/*
 * Checks the three spells: lightning bolt damage and its cooldown across a restart, the level
 * locks, how many turns double damage lasts, and the shield blocking a shell. ShellFromAbove fires
 * the foe's own Bullet child at a point above the player, so a hit comes at once instead of
 * depending on the foe's aim.
 */
using UnityEngine;
using Xunit;

public class SpellTests : SceneTest
{
    // Drops the foe's own shell straight down from above the player, as if it had aimed there.
    static void ShellFromAbove()
    {
        PlayerLoop.Run(2);
        // The foe's child at index 1 holds its Bullet.
        Bullet shell = Foe.transform.GetChild(1).GetComponent<Bullet>();
        shell.gameObject.SetActive(true);
        shell.Shoot(Foe.gameObject, Player.transform.position + new Vector3(0, 3), Vector3.zero);
        PlayerLoop.Run(1);
    }

    [Fact]
    public void LightningBoltHitsTheFoeThenCoolsDownAcrossARestart()
    {
        Click("LightningBolt");
        // The bolt deals 33 - 20 = 13 of the foe's 300.
        Assert.Equal((300 - (33 - 20)) / 300f, Bar("EnemyHealth"), 0.001f);
        Assert.Equal("0:59", Text("LightningBoltCooldown"));
        PlayerLoop.Run(3);
        // The countdown reads minutes:seconds and has fallen by 3 after 3 s.
        Assert.Equal("0:56", Text("LightningBoltCooldown"));
        Reload();
        // The restart does not clear the cooldown. A click opens the recharge panel and deals no
        // damage.
        Assert.Equal("0:59", Text("LightningBoltCooldown"));
        Click("LightningBolt");
        Assert.True(Shown("RechargePanel"));
        Assert.Equal(1f, Bar("EnemyHealth"));
    }

    [Fact]
    public void LockedSpellsDoNothing()
    {
        Click("DoubleDamage");
        Click("Shield");
        // At level 1, attack stays 112 because both spells are locked.
        Assert.Equal(112, Player.BasicStats.Attack);
        Assert.Null(GameObject.Find("ShieldEffect(Clone)"));
        Assert.False(Shown("DoubleDamageCooldown"));
        Assert.False(Shown("RechargePanel"));
    }

    [Fact]
    public void DoubleDamageLastsItsTurnsThenEnds()
    {
        Reload((PlayerStatKey.iCurrentLevel, 2));
        Click("DoubleDamage");
        Assert.True(Shown("DoubleDamageAura(Clone)"));
        // Attack is still doubled after ten turns. The eleventh turn returns it to 122 and removes
        // the aura.
        for (int turn = 0; turn < 10; turn++) TurnManager.Instance.TriggerNextTurn();
        Assert.Equal(244, Player.BasicStats.Attack);
        TurnManager.Instance.TriggerNextTurn();
        Assert.Equal(122, Player.BasicStats.Attack);
        Assert.False(Shown("DoubleDamageAura(Clone)"));
    }

    [Fact]
    public void ShieldStopsTheFoesShellWhileItLasts()
    {
        Reload((PlayerStatKey.iCurrentLevel, 3));
        ShellFromAbove();
        // Without the shield, the shell takes 14 of 1326.
        Assert.Equal((1326 - 14) / 1326f, Bar("PlayerHealth"), 0.001f);
        Reload((PlayerStatKey.iCurrentLevel, 3));
        Click("Shield");
        ShellFromAbove();
        Assert.Equal(1f, Bar("PlayerHealth"));
        Assert.True(Shown("ShieldEffect(Clone)"));
        // The shield effect is gone after five turns.
        for (int turn = 0; turn < 5; turn++) TurnManager.Instance.TriggerNextTurn();
        Assert.False(Shown("ShieldEffect(Clone)"));
    }
}
