/*
 * Casts an instant lightning strike on the current enemy, with damage scaled from the player's
 * attack. It shares the unlock, cooldown and recharge flow defined in Spell and only adds the
 * effects and damage.
 */
using UnityEngine;

public class LightningBolt : Spell
{
	[SerializeField]
	private float lightningBallDamage;

	private void Awake()
	{
		spellKey = PlayerStatKey.sLastTimeUseLightningBolt;
	}

	public override void UseSpell()
	{
		if (spellUnlocked)
		{
			if (!spellCanUse)
			{
				RequestRechargeSpell();
			}
			else if (Singleton<TurnManager>.Instance.PlayerCanShoot && spellCanUse)
			{
				PlayerStatManager.SetValue(PlayerStatKey.sLastTimeUseLightningBolt, System.DateTime.Now.ToBinary().ToString());
				Singleton<AudioController>.Instance.PlaySFXLightningBolt();
				StartCooldownCountDown();
				GameObject  hitEnemyVFX		 = Singleton<ObjectPoolManager>.Instance.GetBombExplodeParticle();
				GameObject	lightningBoltVFX = Singleton<ObjectPoolManager>.Instance.GetLightningBoltParticle();

				// The explosion effect is passed with 0 damage, so only the second call hurts the
				// enemy.
				Singleton<LevelManager>.Instance.UseSpellOnCurrentEnemy(hitEnemyVFX, 0);
				// Damage is a percentage of attack, truncated to int: Attack 50 with
				// lightningBallDamage 150 deals 75.
				Singleton<LevelManager>.Instance.UseSpellOnCurrentEnemy(lightningBoltVFX, (int)(Singleton<PlayerController>.Instance.BasicStats.Attack * lightningBallDamage / 100f));
			}
		}
	}
}
