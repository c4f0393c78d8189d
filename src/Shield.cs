/*
 * Places a pooled shield effect on the player for a number of turns after the spell is cast.
 * UseSpell records the cast time, starts the cooldown and arms the counter, and NextTurn counts it
 * down and hides the shield once it runs out.
 */
using UnityEngine;

public class Shield : Spell
{
	private GameObject currentShield;
	private int shieldTurnLeft;

	public int shieldTurn = 5;

	private void Awake()
	{
		spellKey = PlayerStatKey.sLastTimeUseShield;
	}

	public override void NextTurn()
	{
		base.NextTurn();

		// With shieldTurn 5 the counter reads 5 after a cast and the shield is hidden on the sixth
		// NextTurn.
		if (shieldTurnLeft <= 0 && currentShield)
		{
			currentShield.SetActive(false);
		}
		shieldTurnLeft--;
	}

	public override void UseSpell()
	{
		if (spellUnlocked)
		{
			if (!spellCanUse)
			{
				RequestRechargeSpell();
			}
			else if(Singleton<TurnManager>.Instance.PlayerCanShoot && spellCanUse)
			{
				PlayerStatManager.SetValue(spellKey, System.DateTime.Now.ToBinary().ToString());
				Singleton<AudioController>.Instance.PlaySFXShield();
				StartCooldownCountDown();
				// Recasting replaces the visible shield rather than stacking a second one.
				if(currentShield)
				{
					currentShield.SetActive(false);
				}
				currentShield	= Singleton< ObjectPoolManager >.Instance.GetShieldSpell();
				currentShield.transform.SetParent(Singleton< PlayerController >.Instance.transform);
				currentShield.transform.position = Singleton< PlayerController >.Instance.transform.position;
				Singleton< PlayerController >.Instance.SetDoubleDamage(true);
				shieldTurnLeft = shieldTurn;
			}
		}
	}
}
