/*
 * Holds combat stats and drives the player's cannon. BasicStats keeps health, attack and defence.
 * A hit costs the attacker's attack, doubled when its flag is set, minus own defence, and never
 * less than zero. PlayerController owns one BasicStats and spawns the PC body for the saved
 * transform level. It swings the cannon between set angles and runs a pulsing power bar while
 * shooting is held, then fires the body's reused bullet with force scaled by that power on
 * release. Hits update the health slider and flash the body; on death they trigger game over and
 * destroy the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class BasicStats
{
    [SerializeField]
    private float healthPoint;
    private float maxHealthPoint;
    [SerializeField]
    private float attack;
    private bool doubleDamage;
    [SerializeField]
    private float defend;
    private int numberOfHealthBar;

    /// <summary>
    /// A new instance starts at full health because maxHealthPoint copies hp, and doubleDamage
    /// starts off.
    /// </summary>
    public BasicStats(float hp, float atk, float def, int numberOfHB = 1)
    {
        healthPoint = hp;
        attack = atk;
        doubleDamage = false;
        defend = def;
        maxHealthPoint = healthPoint;
        numberOfHealthBar = numberOfHB;
    }
    public float HealthPoint
    {
        get
        {
            return healthPoint;
        }
    }

    public float MaxHealthPoint
    {
        get
        {
            return maxHealthPoint;
        }
    }

    /// <summary>
    /// Attack without the double-damage multiplier. InitBasicStats compares against it so that a
    /// doubled value never leaks into the stored attack.
    /// </summary>
    public float RealAttack
    {
        get
        {
            return attack;
        }
    }

    /// <summary>
    /// The value Hit uses as the attacker's strength; for example, attack 120 with doubleDamage set
    /// gives 240.
    /// </summary>
    public float Attack
    {
        get
        {
             return doubleDamage ? attack * 2 : attack;
        }
    }

    public float Defend
    {
        get
        {
            return defend;
        }
    }

    public bool DoubleDamage
    {
        get
        {
            return doubleDamage;
        }
    }

    /// <summary>
    /// Hit clamps health at 0, so a killing blow lands exactly on 0.
    /// </summary>
    public bool IsDead
    {
        get
        {
            return HealthPoint <= 0;
        }
    }

    /// <summary>
    /// Fraction written to the health slider; for example, 250 of 1000 gives 0.25.
    /// </summary>
    public float HealthPercentage
    {
        get
        {
            return healthPoint / maxHealthPoint;
        }
    }

    public float HealthColor
    {
        get
        {
            return healthPoint / maxHealthPoint;
        }
    }

    /// <summary>
    /// Raises current and maximum health by the same amount, so damage already taken is kept; a
    /// negative amount lowers both.
    /// </summary>
    public void UpgradeHP(float hp)
    {
        healthPoint += hp;
        maxHealthPoint += hp;
    }

    public void UpgradeAttack(float atk)
    {
        attack += atk;
    }

    public void UpgradeDefend(float def)
    {
        defend += def;
    }

    /// <summary>
    /// Attack 150 against defence 60 removes 90 health. Attack 50 against defence 60 removes
    /// nothing, because the difference is floored at 0.
    /// </summary>
    public void Hit(BasicStats attacker)
    {
		float realDamage = attacker.Attack - Defend < 0 ? 0 : attacker.Attack - Defend;
        healthPoint -= realDamage;
        if (healthPoint < 0) healthPoint = 0;
    }

    public void SetDoubleDamage(bool b)
    {
        doubleDamage = b;
    }

    public void RestoreHP()
    {
        healthPoint = maxHealthPoint;
    }
}

/// <summary>
/// Per-enemy gold reward and hit chance. The Range attribute limits accuracy to 0-100 only in the
/// inspector, and the constructor stores whatever it is given.
/// </summary>
[System.Serializable]
public class EnemyStats
{
    [SerializeField]
    private int goldDrop;
    [Range(0, 100)]
    [SerializeField]
    private float accuracy;

    public EnemyStats(int gold, float acc)
    {
        goldDrop = gold;
        accuracy = acc;
    }

    public int GoldDrop
    {
        get
        {
            return goldDrop;
        }
    }

    public float Accuracy
    {
        get
        {
            return accuracy;
        }
    }
}

/// <summary>
/// A player body variant. Start swaps the bulletPrefab reference for one hidden instance parented
/// to this body, and each Shoot reactivates and refires that same instance, so Start must run
/// before the first Shoot.
/// </summary>
public class PC : MonoBehaviour
{
    public Bullet bulletPrefab;
    public Sprite cannonSprite;

    private void Start()
    {
        bulletPrefab = Instantiate(bulletPrefab);
        bulletPrefab.gameObject.SetActive(false);
        bulletPrefab.transform.SetParent(transform);
    }

    public void Shoot(Vector2 bulletpos, Vector2 force, GameObject owner)
    {
        bulletPrefab.gameObject.SetActive(true);
        bulletPrefab.Shoot(owner, bulletpos, force);
    }
}
/// <summary>
/// The player as a singleton, reached by the managers through Instance. Its stats object is created
/// in Awake, and InitBasicStats needs that object to exist.
/// </summary>
public class PlayerController : Singleton<PlayerController> {

    /// <summary>
    /// Indexed by transform level minus one, so levels 1 to 5 map to entries 0 to 4.
    /// </summary>
    public PC[] playerTransformPrefab = new PC[5];

	public Transform powerBar;
	private GameObject powerBarParent;
	private bool onPowerChange;

	public Transform playerCannon;
	/// <summary>
	/// Cannon sweep limits in degrees, set by SetMinMaxAngel; angelOffset shifts both limits by the
	/// same amount.
	/// </summary>
	private int minAngel, maxAngel;
	private int angelOffset;
	private bool canRotate;
	/// <summary>
	/// Scales the aim vector and the charge into the bullet force used in Shoot.
	/// </summary>
	private float powerOffset = 20f;

	public GameObject bulletPrefab;
	private GameObject currentBullet;
	public Transform shootPosition;

	public Slider healthBar;

	private BasicStats basicStats;
	public BasicStats BasicStats
	{
		get
		{
			return basicStats;
		}
	}

    private PC currentPC;

	public ShootButton shootButton;
	private Animator bodyAnim;
	private Material powerBarMaterial;
    private BodyFlash pcBodyFlash;
    private SpriteRenderer cannonSprite;
	public bool IsDead
	{
		get
		{
			return basicStats.IsDead;
		}
	}

	void Awake () {
		powerBarParent = powerBar.parent.gameObject;
        cannonSprite = playerCannon.GetComponent<SpriteRenderer>();
		powerBarMaterial = powerBar.GetComponent<SpriteRenderer> ().material;
		// Starts at 1 health, attack and defence; InitBasicStats later moves these to the computed
		// values by adding differences.
		basicStats = new BasicStats (1, 1, 1);
		canRotate = true;
        // Writes to cannonSprite, so this call must stay after cannonSprite is fetched above.
        UpdateTransformSprite();
	}

    public void UpdateTransformSprite()
    {
        if(currentPC)
            Destroy(currentPC.gameObject);
        // The saved transform level is 1-based. The new body's Animator and BodyFlash replace the
        // old ones, and the attack animation and hit flash use them.
        currentPC = Instantiate(playerTransformPrefab[PlayerStatManager.GetIntValue(PlayerStatKey.iCurrentTransformLevel) - 1]);
        currentPC.transform.SetParent(this.transform);
        currentPC.transform.localPosition = Vector3.zero;
        bodyAnim = currentPC.GetComponent<Animator>();
        pcBodyFlash = currentPC.GetComponent<BodyFlash>();
        cannonSprite.sprite = currentPC.cannonSprite;
    }

	/// <summary>
	/// Applies the new stats as differences so the same object is kept. Current and maximum health
	/// rise by the gap between the new health and the old maximum, so damage taken stays: an old
	/// max of 1000 at 700 hp with a new value of 1200 adds 200 to both, giving 900/1200. Attack and
	/// defence end up equal to the new values.
	/// </summary>
	public void InitBasicStats(BasicStats stats) {
        var hpMod = stats.HealthPoint - basicStats.MaxHealthPoint;
        var atMod = stats.RealAttack - basicStats.RealAttack;
        var dfMod = stats.Defend - basicStats.Defend;
        basicStats.UpgradeHP(hpMod);
        basicStats.UpgradeAttack(atMod);
        basicStats.UpgradeDefend(dfMod);
        healthBar.value = basicStats.HealthPercentage;
	}

	/// <summary>
	/// Stores the sweep limits, then starts the coroutine that reads them every frame.
	/// </summary>
	public void SetMinMaxAngel(int min, int max) {
		minAngel = min;
		maxAngel = max;
		StartCoroutine (CannonAutoRotate ());
	}

	/// <summary>
	/// Charging starts only when the turn manager allows a shot and the button is interactable.
	/// During the charge the body plays its attack animation and the cannon holds its angle.
	/// </summary>
	public void StartPower () {
		if (TurnManager.Instance.PlayerCanShoot == true && shootButton.ButtonInteractable) {
			onPowerChange = true;
			Singleton<PlayerController>.Instance.StartAttackAnimation ();
			Singleton<PlayerController>.Instance.StopRotate ();
			StartCoroutine (OnPowerChanged ());
		}
	}

	/// <summary>
	/// Acts only if charging began, so a release without a valid press does nothing. Otherwise it
	/// resumes the sweep and fires with the charge reached.
	/// </summary>
	public void StopPower() {
		if (onPowerChange) {
			onPowerChange = false;
			Singleton<PlayerController>.Instance.StopAttackAnimation ();
			Singleton<PlayerController>.Instance.StartRotate ();
			Shoot ();
		}
	}

	/// <summary>
	/// Power bounces between 0 and 1 by 0.01 per frame, about 100 frames each way. It is shown by
	/// setting _Cutoff to 1 minus the power. Shoot reads the charge back from that material, so the
	/// material is the only place it is kept.
	/// </summary>
	IEnumerator OnPowerChanged() {
		float currentPower = 0;
		float powerUpSpeed = 0.01f;
		bool powerUp = true;
		while (onPowerChange == true) {
			powerBarMaterial.SetFloat ("_Cutoff", 1.0f - currentPower);
			if (powerUp == true) {
				currentPower += powerUpSpeed;
				if (currentPower >= 1) {
					powerUp = false;
				}
			} else {
				currentPower -= powerUpSpeed;
				if (currentPower <= 0) {
					powerUp = true;
				}
			}
			yield return null;
		}
	}

	public void StopRotate() {
		canRotate = false;
	}

	public void StartRotate() {
		canRotate = true;
	}

	/// <summary>
	/// Moves the z angle 0.5 degrees per frame between the limits, turning back at each end, and
	/// holds still while canRotate is false; a sweep from 10 to 60 takes 100 frames one way. When
	/// max is not above min, the first step up already reaches max, and the loop ends after the
	/// first step back down.
	/// </summary>
	IEnumerator CannonAutoRotate() {
		float currentRotation = minAngel - angelOffset;
		float rotateSpeed = 0.5f;
		bool rotateUp = true;
		while (true) {
			playerCannon.rotation = Quaternion.Euler (playerCannon.rotation.x, playerCannon.rotation.y, currentRotation);
			if (rotateUp == true && canRotate == true) {
				currentRotation += rotateSpeed;
				if (currentRotation >= maxAngel - angelOffset) {
					rotateUp = false;
				}
			} else if (rotateUp == false && canRotate == true) {
				currentRotation -= rotateSpeed;
				if (currentRotation <= minAngel - angelOffset) {
					rotateUp = true;
				}

				if (maxAngel - minAngel <= 0)
					break;
			}
			yield return null;
		}
	}

	public void StartAttackAnimation() {
		bodyAnim.SetBool ("attack", true);
	}

	public void StopAttackAnimation() {
		bodyAnim.SetBool ("attack", false);
	}

	public void Shoot(){
		if (IsDead == false) {
			// Force is the cannon-to-muzzle vector times powerOffset times the charge read back
			// from _Cutoff; for example, a 1-unit offset at half charge gives 1 × 20 × 0.5 = 10.
			Vector2 force = (shootPosition.position - playerCannon.position) * powerOffset * (1.0f - powerBarMaterial.GetFloat ("_Cutoff"));
            currentPC.Shoot(shootPosition.position, force, this.gameObject);
			DisablePowerBar ();
		}
	}

	public void EnablePowerBar() {
        // Shows the bar and enables the button only if the bar object still exists, no popup is
        // open and the player may shoot.
        if (powerBarParent && !PopupPanel.onPanelUp && TurnManager.Instance.PlayerCanShoot)
        {
            powerBarParent.SetActive (true);
			shootButton.EnableShootButton ();
		}
	}

	public void DisablePowerBar() {
        if (powerBarParent)
        {
            powerBarParent.SetActive (false);
			shootButton.DisableShootButton ();
		}
	}

	/// <summary>
	/// Death is checked after the slider, camera shake and flash have run. The explosion is then
	/// placed at the player's position and game over is called before this object is destroyed.
	/// </summary>
	public void Hit (BasicStats attacker) {
		basicStats.Hit (attacker);
		healthBar.value = basicStats.HealthPercentage;
		CameraController.Instance.Shake ();
        pcBodyFlash.Hit();
        if (basicStats.IsDead) {
			GameObject particle = ObjectPoolManager.Instance.GetShipExplodeParticle ();
			particle.transform.position = transform.position;
			GameOverManager.Instance.GameOver ();
			Destroy (this.gameObject);
		}
	}

	public void RestoreHP() {
		basicStats.RestoreHP ();
		healthBar.value = basicStats.HealthPercentage;
	}

	/// <summary>
	/// Only the flag is stored; Attack applies the doubling whenever it is read.
	/// </summary>
	public void SetDoubleDamage(bool b) {
		basicStats.SetDoubleDamage (b);
	}
}
