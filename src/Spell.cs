/*
 * Base for the player's spells: it handles unlock by player level, a real-time cooldown stored as
 * the last cast time, the countdown text and icon tint, and recharging through ads. Subclasses set
 * spellKey in Awake, which runs before Start here reads the stored time, and override UseSpell and
 * NextTurn. Start subscribes NextTurn to the turn event and PcLevelUp to the level-up event.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Spell : MonoBehaviour
{
	protected PlayerStatKey	spellKey;

	public int				spellCooldown = 1;
	public Text				spellCooldownText;
	public Image			gameObjectImage;
	public int				unlockLevel = 1;

	protected bool			spellCanUse;
	protected bool			spellUnlocked;

	protected DateTime		lastTimeUse;
	protected Color			lockedColor = new Color(0.3f, 0.3f, 0.3f);

	private void Start()
	{
		PcLevelUp();
		StartCooldownCountDown();
		Singleton<TurnManager>.Instance.NextTurnEvent += new TurnManager.NextTurn(NextTurn);
		Singleton<UpgradeManager>.Instance.LevelUpEvent += new UpgradeManager.LevelUp(PcLevelUp);
	}

	protected void StartCooldownCountDown()
	{
		// Stopping earlier coroutines keeps two countdowns from writing the same text.
		StopAllCoroutines();
		StartCoroutine(CooldownCountDown());
		// StartCoroutine runs CooldownCountDown up to its first yield, so spellCanUse is already
		// current when the tint is chosen here.
		gameObjectImage.color			= spellUnlocked && spellCanUse ? Color.white : lockedColor;
		spellCooldownText.gameObject.SetActive(spellUnlocked && !spellCanUse);
	}

	private IEnumerator CooldownCountDown()
	{
		long		t						= System.Convert.ToInt64(PlayerStatManager.GetStringValue(spellKey));
		lastTimeUse							= DateTime.FromBinary(t);
		DateTime	currentTime				= System.DateTime.Now;
		TimeSpan	cd						= currentTime.Subtract(lastTimeUse);

		// spellCooldown is in minutes: a cooldown of 1 cast 20 seconds ago leaves realCooldown 40.
		double	spellCooldownBySeconds		= spellCooldown * 60;
		double	spellCooldowned				= cd.TotalSeconds;
		double	realCooldown				= spellCooldownBySeconds - spellCooldowned;

		spellCanUse = realCooldown <= 0 ? true : false;
		if (spellCanUse)
		{
			spellCooldownText.text = string.Empty;
		}

		while (!spellCanUse)
		{
			// For 3725 seconds left this gives h 1, m 2, s 5 and the text "1:2:5"; under an hour
			// it shows "0:40" style minutes and seconds without padding.
			int h					 = (int)(realCooldown / 3600);
			int m					 = (int)((realCooldown % 3600) / 60);
			int s					 = (int)((realCooldown % 60) % 60);
			spellCooldownText.text	 = h <= 0 ? m + ":" + s : h + ":" + m + ":" + s;

			// The text is cleared once the count reaches zero, and the loop ends after the
			// following one-second wait.
			if (realCooldown <= 0)
			{
				spellCanUse = true;
				spellCooldownText.text = string.Empty;
				gameObjectImage.color = Color.white;
			}
			yield return new WaitForSeconds(1);
			realCooldown--;
		}
	}

	public virtual void NextTurn()
	{
	}

	private void PcLevelUp()
	{
		// Unlocked once the player's level is at least unlockLevel.
		spellUnlocked					 = PlayerStatManager.GetIntValue(PlayerStatKey.iCurrentLevel) >= unlockLevel;
		gameObjectImage.color			 = spellUnlocked && spellCanUse ? Color.white : lockedColor;
		spellCooldownText.gameObject.SetActive(spellUnlocked && !spellCanUse);

	}

	public virtual void UseSpell()
	{
		Debug.Log("Use : " + spellKey.ToString());
	}

	protected void RequestRechargeSpell()
	{
		Singleton<AdsManager>.Instance.RequestRechargeSpell(this);
	}

	public void Recharge()
	{
		// Storing a long-past time makes the next countdown see far more elapsed time than any
		// cooldown, so the spell stays ready.
		string DefaultTime	= new DateTime(1990, 1, 1).ToBinary().ToString();
		PlayerStatManager.SetValue(spellKey, DefaultTime);
		StopAllCoroutines();
		spellCanUse = true;
		gameObjectImage.color = Color.white;
		spellCooldownText.text = string.Empty;
	}
}
