/// <summary>
/// Keys of the saved player stats; each name is the PlayerPrefs key, its prefix the stored type.
/// </summary>
public enum PlayerStatKey
{
    iCurrentStage,
    iBestStage,
    iGold,
    iCurrentLevel,
    iCurrentTransformLevel,
    iHealthPointLevel,
    iAttackLevel,
    iDefendLevel,
    sLastTimeUseLightningBolt,
    sLastTimeUseDoubleDamage,
    sLastTimeUseShield
}
