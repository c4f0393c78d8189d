/*
 * Checks the BasicStats combat arithmetic without a scene. Damage is the attacker's Attack minus
 * the target's defence, never below zero, and health stops at zero. Double damage raises Attack
 * but leaves RealAttack alone.
 */
using Xunit;

public class BasicStatsTests
{
    [Fact]
    public void DamageIsAttackMinusDefenceNeverBelowZeroAndHealthStopsAtZero()
    {
        var target = new BasicStats(100, 10, 60);
        // 90 attack against 60 defence takes 30, leaving 70. The next hit, 50 against 60, would be
        // negative and so takes nothing.
        target.Hit(new BasicStats(1, 90, 0));
        Assert.Equal(70, target.HealthPoint);
        target.Hit(new BasicStats(1, 50, 0));
        Assert.Equal(70, target.HealthPoint);
        target.Hit(new BasicStats(1, 500, 0));
        Assert.Equal(0, target.HealthPoint);
        Assert.True(target.IsDead);
    }

    [Fact]
    public void DoubleDamageDoublesAttackButNotRealAttack()
    {
        var stats = new BasicStats(100, 40, 0);
        stats.SetDoubleDamage(true);
        Assert.Equal(80, stats.Attack);
        Assert.Equal(40, stats.RealAttack);
        var target = new BasicStats(100, 0, 30);
        // The doubled attack of 80 against 30 defence takes 50 off 100.
        target.Hit(stats);
        Assert.Equal(50, target.HealthPoint);
    }
}
