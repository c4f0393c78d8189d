/*
 * Temporarily doubles the player's damage for a fixed number of turns after the spell is cast,
 * showing a pooled effect object on the player while it lasts. UseSpell records the cast time for
 * the shared cooldown, attaches the effect and arms the turn counter, and NextTurn, called from
 * the turn event wired up in Spell, counts it down and switches the bonus off.
 */
using UnityEngine;

public class DoubleDamage : Spell
{
	private GameObject currentDoubleDamageSpell;
	private int doubleDamageSpellTurnLeft;

	public int doubleDamageSpellTurn = 10;

	private void Awake()
	{
		spellKey = PlayerStatKey.sLastTimeUseDoubleDamage;
	}

	public override void NextTurn()
	{
		base.NextTurn();
		// With doubleDamageSpellTurn 10 the counter reads 10 after a cast, reaches 0 after ten
		// turns, and the bonus is removed on the eleventh call; while the counter stays at or
		// below zero, including before any cast, SetDoubleDamage(false) runs every turn.
		if (doubleDamageSpellTurnLeft <= 0)
		{
			if (currentDoubleDamageSpell)
			{
				currentDoubleDamageSpell.SetActive(false);
			}
			Singleton<PlayerController>.Instance.SetDoubleDamage(false);
		}
		doubleDamageSpellTurnLeft--;
	}

	public override void UseSpell()
	{
		if (spellUnlocked)
		{
			if (!spellCanUse)
			{
				// A locked-out spell on cooldown asks the ads manager for a recharge instead of
				// firing.
				RequestRechargeSpell();
			}
			else if (Singleton<TurnManager>.Instance.PlayerCanShoot && spellCanUse)
			{
				PlayerStatManager.SetValue(spellKey, System.DateTime.Now.ToBinary().ToString());
				Singleton<AudioController>.Instance.PlaySFXDoubleDamage();
				StartCooldownCountDown();
				// Hiding the previous effect before taking a new one keeps only one visible on the
				// player when the spell is recast.
				if (currentDoubleDamageSpell)
				{
					currentDoubleDamageSpell.SetActive(false);
				}
				currentDoubleDamageSpell = Singleton<ObjectPoolManager>.Instance.GetDoubleDamageSpell();
				currentDoubleDamageSpell.transform.SetParent(Singleton<PlayerController>.Instance.transform);
				currentDoubleDamageSpell.transform.position = Singleton<PlayerController>.Instance.transform.position;
				Singleton<PlayerController>.Instance.SetDoubleDamage(true);
				doubleDamageSpellTurnLeft = doubleDamageSpellTurn;
			}
		}
	}
}
