/*
 * Runs the upgrade shop from saved levels. CalcGrowth works everything out in order. Growth per
 * level comes from the transform level, base stats from the player level, and percentage bonuses
 * from the three upgrade levels. The totals go to PlayerController, then the costs and labels are
 * refreshed. Each purchase checks gold and its cap, spends the gold, and rolls a chance. On
 * success it saves the raised level and calls CalcGrowth again. The outcome text appears after a
 * short delay, and the notification badge shows whether any purchase is affordable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UpgradeManager : Singleton<UpgradeManager> {

	/// <summary>
	/// Stat upgrades and player level stop at 50, and the transform at 5.
	/// </summary>
	private const int maxUpgradeLevel = 50;
	private const int maxLevelUp = 50;
	private const int maxTransformLevel = 5;

	public GameObject upgradeNotification;
	public PopupPanel notEnoughGoldPanel;

	public Text healthPointLevelText, attackLevelText, defendLevelText;
	public Text healthPointValueText, attackValueText, defendValueText;
	public Text healthPointCostText, attackCostText, defendCostText;

	public Text playerLevelText, playerAttackText, playerDefenseText, playerHealthText;
	public Text transformCostText, levelUpCostText;

	/// <summary>
	/// Stat gained per player level, computed from the defaults and the transform level.
	/// </summary>
	private int healthPointGrowth, attackGrowth, defendGrowth;
	/// <summary>
	/// Base stats come from the player level and bonuses from the upgrade levels. The labels show
	/// them apart, and the player receives their sum.
	/// </summary>
	private int basicAtk, basicDef, basicHp, bonusAtk, bonusDef, bonusHp;
	private int upgradeHPCost, upgradeAttackCost, upgradeDefendCost, levelUpCost, transformCost;
	private int transformSuccessChance;

	[SerializeField]
	private float defaultAttack = 100f, defaultDefend = 50f, defaultHealthPoint = 1000f;
	public Image spriteParent;
	/// <summary>
	/// Indexed by transform level minus one.
	/// </summary>
	public Sprite[] playerLevelSprite = new Sprite[maxTransformLevel];
	private int textOffset = 50;

	public delegate void LevelUp ();
	/// <summary>
	/// Raised after a successful level-up, once CalcGrowth has updated stats and costs.
	/// </summary>
	public event LevelUp LevelUpEvent;

	/// <summary>
	/// CalcGrowth runs here so that costs are set before Start checks affordability; it also pushes
	/// stats into PlayerController.
	/// </summary>
	void Awake ()
	{
		CalcGrowth ();
		UpdateTransformSprite ();
		upgradeNotification.SetActive (false);
	}

	void Start () {
		UpdateUpgradeNotification ();
	}

	public void UpdateUpgradeNotification() {

		// Lit when any one purchase is affordable, including stat and level upgrades already at their
		// cap, whose cost is still computed; the transform, whose cost is 0 at its cap, only below it.
		upgradeNotification.SetActive (GameManager.Instance.CheckEnoughGold (upgradeHPCost) || 
			GameManager.Instance.CheckEnoughGold (upgradeAttackCost) || 
			GameManager.Instance.CheckEnoughGold (upgradeDefendCost) || 
			GameManager.Instance.CheckEnoughGold (levelUpCost) || 
			(PlayerStatManager.GetIntValue (PlayerStatKey.iCurrentTransformLevel) < maxTransformLevel && GameManager.Instance.CheckEnoughGold (transformCost)));
	}

	private void UpdateTransformSprite() {
		spriteParent.sprite = playerLevelSprite [PlayerStatManager.GetIntValue (PlayerStatKey.iCurrentTransformLevel) - 1];
	}

	/// <summary>
	/// Growth percent is 10 plus 2 for each transform level above 1. At level 3 that is 14%, giving
	/// HP growth 140, attack 14 and defence 7 with the default stats.
	/// </summary>
	private void CalcGrowth() {
		int tfLevel = PlayerStatManager.GetIntValue (PlayerStatKey.iCurrentTransformLevel);
		float percentPerLevel = 10 + (tfLevel - 1) * 2;
		healthPointGrowth = (int)(defaultHealthPoint * percentPerLevel / 100f);
		attackGrowth = (int)(defaultAttack * percentPerLevel / 100f);
		defendGrowth = (int)(defaultDefend * percentPerLevel / 100f);

		// Base equals level × growth + default; at player level 5 with attack growth 14, that is 5
		// × 14 + 100 = 170. Level 1 already includes one step of growth.
		int lv = PlayerStatManager.GetIntValue (PlayerStatKey.iCurrentLevel);
		basicAtk = (int)(lv * attackGrowth + defaultAttack);
		basicDef = (int)(lv * defendGrowth + defaultDefend);
		basicHp = (int)(lv * healthPointGrowth + defaultHealthPoint);

		// The bonus is 2% per upgrade level with integer division, so it rounds down: attack 170
		// at level 3 gives 170 × 6 / 100 = 10.
		bonusAtk = basicAtk * (PlayerStatManager.GetIntValue (PlayerStatKey.iAttackLevel) * 2) / 100;
		bonusDef = basicDef * (PlayerStatManager.GetIntValue (PlayerStatKey.iDefendLevel) * 2) / 100;
		bonusHp = basicHp * (PlayerStatManager.GetIntValue (PlayerStatKey.iHealthPointLevel) * 2) / 100;

		// Rebuilds the player's stats from the totals on every recalculation; InitBasicStats
		// applies them as differences, so current damage is kept.
		Singleton<PlayerController>.Instance.InitBasicStats (new BasicStats (basicHp + bonusHp, basicAtk + bonusAtk, basicDef + bonusDef));

		// The transform cost doubles at each level while the success chance falls. Level 5, or any
		// value outside 1-4, gets 0 for both.
		switch (tfLevel) {
		case 1:
			transformCost = 1000;
			transformSuccessChance = 80;
			break;
		case 2:
			transformCost = 2000;
			transformSuccessChance = 30;
			break;
		case 3:
			transformCost = 4000;
			transformSuccessChance = 10;
			break;
		case 4:
			transformCost = 8000;
			transformSuccessChance = 2;
			break;
		default:
			transformCost = 0;
			transformSuccessChance = 0;
			break;
		}

		// A level-up costs 100 plus 20 for each level above 1, so level 5 costs 180. Stat upgrades
		// cost 100 times the current level, so a level of 0 costs 0.
		levelUpCost = 100 + 20 * (PlayerStatManager.GetIntValue (PlayerStatKey.iCurrentLevel) - 1);
		upgradeHPCost = 100 * PlayerStatManager.GetIntValue (PlayerStatKey.iHealthPointLevel);
		upgradeAttackCost = 100 * PlayerStatManager.GetIntValue (PlayerStatKey.iAttackLevel);
		upgradeDefendCost = 100 * PlayerStatManager.GetIntValue (PlayerStatKey.iDefendLevel);

		UpdateUI ();
	}

	/// <summary>
	/// A cost label reads MAX only when its level equals the cap exactly. The percentage labels use
	/// the same 2% per level as CalcGrowth.
	/// </summary>
	private void UpdateUI() {

		healthPointLevelText.text = PlayerStatManager.GetIntValue (PlayerStatKey.iHealthPointLevel).ToString ();
		attackLevelText.text = PlayerStatManager.GetIntValue (PlayerStatKey.iAttackLevel).ToString ();
		defendLevelText.text = PlayerStatManager.GetIntValue (PlayerStatKey.iDefendLevel).ToString ();
		healthPointValueText.text = "+" + (PlayerStatManager.GetIntValue (PlayerStatKey.iHealthPointLevel) * 2).ToString () + "%";
		attackValueText.text = "+" + (PlayerStatManager.GetIntValue (PlayerStatKey.iAttackLevel) * 2).ToString () + "%";
		defendValueText.text = "+" + (PlayerStatManager.GetIntValue (PlayerStatKey.iDefendLevel) * 2).ToString () + "%";
		transformCostText.text = PlayerStatManager.GetIntValue (PlayerStatKey.iCurrentTransformLevel) == maxTransformLevel ? "MAX" : transformCost.ToString ();
		levelUpCostText.text = PlayerStatManager.GetIntValue (PlayerStatKey.iCurrentLevel) == maxLevelUp ? "MAX" : levelUpCost.ToString ();
		healthPointCostText.text = PlayerStatManager.GetIntValue (PlayerStatKey.iHealthPointLevel) == maxUpgradeLevel ? "MAX" : upgradeHPCost.ToString ();
		attackCostText.text = PlayerStatManager.GetIntValue (PlayerStatKey.iAttackLevel) == maxUpgradeLevel ? "MAX" : upgradeAttackCost.ToString ();
		defendCostText.text = PlayerStatManager.GetIntValue (PlayerStatKey.iDefendLevel) == maxUpgradeLevel ? "MAX" : upgradeDefendCost.ToString ();

		playerLevelText.text = PlayerStatManager.GetIntValue (PlayerStatKey.iCurrentLevel).ToString ();
		// The rich-text colour tag shows the bonus part in lime.
		playerHealthText.text = basicHp.ToString () + " + <color=lime>" + bonusHp.ToString () + "</color>";
		playerAttackText.text = basicAtk.ToString () + " + <color=lime>" + bonusAtk.ToString () + "</color>";
		playerDefenseText.text = basicDef.ToString () + " + <color=lime>" + bonusDef.ToString () + "</color>";
	}

	/// <summary>
	/// Gold is spent before the roll, so a failed attempt still costs. On success the level is
	/// saved first, then stats, both sprites and the stage effect update from it. Without enough
	/// gold the panel opens even at the cap; with enough gold at the cap, nothing happens.
	/// </summary>
	public void UpgradeTransform() {

		if (GameManager.Instance.CheckEnoughGold (transformCost)
		    && PlayerStatManager.GetIntValue (PlayerStatKey.iCurrentTransformLevel) < maxTransformLevel) {
			GameManager.Instance.AddGold (-transformCost);
			GameObject particle = ObjectPoolManager.Instance.GetUpgradeParticle ();
			particle.transform.position = spriteParent.transform.position;
			// The float roll covers 0 to 100, so a chance of 30 succeeds when the roll is below
			// 30.
			if (Random.Range (0f, 100f) < transformSuccessChance) {
				PlayerStatManager.SetValue (PlayerStatKey.iCurrentTransformLevel, PlayerStatManager.GetIntValue (PlayerStatKey.iCurrentTransformLevel) + 1);
				CalcGrowth ();
				UpdateTransformSprite ();
				Singleton<NextStageEffect>.Instance.UpgradeTransform ();
				Singleton<PlayerController>.Instance.UpdateTransformSprite ();
				StartCoroutine (ShowUpgradeResult (true));
			} else {
				StartCoroutine (ShowUpgradeResult (false)); 
			}
		} else if (!GameManager.Instance.CheckEnoughGold (transformCost)) {
			notEnoughGoldPanel.Open ();
		} 
	}

	/// <summary>
	/// The chance drops 2 points for each level above 1: 100% at level 1, 62% at level 20 and 2% at
	/// level 49. The cap stops any further roll. Other than that, it follows the same spend, roll
	/// and recompute flow as the transform.
	/// </summary>
	public void UpgradeLevel() {

		if (GameManager.Instance.CheckEnoughGold (levelUpCost)
		    && PlayerStatManager.GetIntValue (PlayerStatKey.iCurrentLevel) < maxLevelUp) {
			GameManager.Instance.AddGold (-levelUpCost);
			GameObject particle = ObjectPoolManager.Instance.GetUpgradeParticle ();
			particle.transform.position = spriteParent.transform.position;
			int chance = 100 - 2 * (PlayerStatManager.GetIntValue (PlayerStatKey.iCurrentLevel) - 1);//more than 0%
			Debug.Log (chance);
			if (Random.Range (0f, 100f) < chance) {
				PlayerStatManager.SetValue (PlayerStatKey.iCurrentLevel, PlayerStatManager.GetIntValue (PlayerStatKey.iCurrentLevel) + 1);
				CalcGrowth ();
				// Raised only after CalcGrowth, so handlers run once stats and costs have changed.
				LevelUpEvent ();
				StartCoroutine (ShowUpgradeResult (true));
			} else {
				StartCoroutine (ShowUpgradeResult (false));
			}
		} else if (!GameManager.Instance.CheckEnoughGold (levelUpCost)) {
			notEnoughGoldPanel.Open ();
		} 
	}

	/// <summary>
	/// Same flow as the level-up, driven by the HP upgrade level; level 10 has an 82% chance.
	/// Success raises only the HP bonus percentage.
	/// </summary>
	public void UpgradeHP() {

		if (GameManager.Instance.CheckEnoughGold (upgradeHPCost)
			&& PlayerStatManager.GetIntValue (PlayerStatKey.iHealthPointLevel) < maxUpgradeLevel) {
			GameManager.Instance.AddGold (-upgradeHPCost);
			GameObject particle = ObjectPoolManager.Instance.GetUpgradeParticle ();
			particle.transform.position = spriteParent.transform.position;
			int chance = 100 - 2 * (PlayerStatManager.GetIntValue (PlayerStatKey.iHealthPointLevel) - 1);//more than 0%
			if (Random.Range (0f, 100f) < chance) {
				PlayerStatManager.SetValue (PlayerStatKey.iHealthPointLevel, PlayerStatManager.GetIntValue (PlayerStatKey.iHealthPointLevel) + 1);
				CalcGrowth ();
				StartCoroutine (ShowUpgradeResult (true));
			} else {
				StartCoroutine (ShowUpgradeResult (false));
			}
		} else if (!GameManager.Instance.CheckEnoughGold (upgradeHPCost)) {
			notEnoughGoldPanel.Open ();
		} 
	}

	/// <summary>
	/// Same flow as UpgradeHP, using the attack upgrade level and cost.
	/// </summary>
	public void UpgradeAttack() {

		if (GameManager.Instance.CheckEnoughGold (upgradeAttackCost)
		    && PlayerStatManager.GetIntValue (PlayerStatKey.iAttackLevel) < maxUpgradeLevel) {
			GameManager.Instance.AddGold (-upgradeAttackCost);
			GameObject particle = ObjectPoolManager.Instance.GetUpgradeParticle ();
			particle.transform.position = spriteParent.transform.position;
			int chance = 100- 2 * (PlayerStatManager.GetIntValue (PlayerStatKey.iAttackLevel) - 1);//more than 0%
			if (Random.Range (0f, 100f) < chance) {
				PlayerStatManager.SetValue (PlayerStatKey.iAttackLevel, PlayerStatManager.GetIntValue (PlayerStatKey.iAttackLevel) + 1);
				CalcGrowth ();
				StartCoroutine (ShowUpgradeResult (true));
			} else {
				StartCoroutine (ShowUpgradeResult (false));
			}
		} else if (!GameManager.Instance.CheckEnoughGold (upgradeAttackCost)) {
			notEnoughGoldPanel.Open ();
		} 
	}

	/// <summary>
	/// Same flow as UpgradeHP, using the defence upgrade level and cost.
	/// </summary>
	public void UpgradeDefend() {

		if (GameManager.Instance.CheckEnoughGold (upgradeDefendCost)
		    && PlayerStatManager.GetIntValue (PlayerStatKey.iDefendLevel) < maxUpgradeLevel) {
			GameManager.Instance.AddGold (-upgradeDefendCost);
			GameObject particle = ObjectPoolManager.Instance.GetUpgradeParticle ();
			particle.transform.position = spriteParent.transform.position;
			int chance = 100 - 2 * (PlayerStatManager.GetIntValue (PlayerStatKey.iDefendLevel) - 1);//more than 0%
			if (Random.Range (0f, 100f) < chance) {
				PlayerStatManager.SetValue (PlayerStatKey.iDefendLevel, PlayerStatManager.GetIntValue (PlayerStatKey.iDefendLevel) + 1);
				CalcGrowth ();
				StartCoroutine (ShowUpgradeResult (true));
			} else {
				StartCoroutine (ShowUpgradeResult (false));
			}
		} else if (!GameManager.Instance.CheckEnoughGold (upgradeDefendCost)) {
			notEnoughGoldPanel.Open ();
		} 
	}

	/// <summary>
	/// The sound plays at once. SUCCESS in green or FAILED in red appears at spriteParent 0.8
	/// seconds later.
	/// </summary>
	IEnumerator ShowUpgradeResult(bool b) {
		Singleton<AudioController>.Instance.PlaySFXUpgrade (b);
		yield return new WaitForSeconds (0.8f);
		Transform parent = spriteParent.transform;
		string rs = b ? "SUCCESS" : "FAILED";
		Color rsColor = b ? Color.green : Color.red;
		ObjectPoolManager.Instance.GetGameText (parent, rs, rsColor);
	}
}
