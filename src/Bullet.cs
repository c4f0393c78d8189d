/*
 * Drives a fired 2D projectile and resolves what its trigger touches: a Player or Enemy target
 * takes damage from the shooter's stats, water spawns a pooled particle, and a shield stops it
 * unless the player fired. Each resolved hit ends in DisableGameObject, which passes the turn,
 * shifts the wind and deactivates the bullet. Shoot must run first, since every hit reads the
 * stored owner.
 */
using UnityEngine;
//มีการ ชน ลดเลือด

public class Bullet : MonoBehaviour
{

    [Header ("Rigidbody")]
	public Rigidbody2D myRigidbody2D;

    [Header("Explosion")]
    public GameObject particleBombExplosion;
    public AudioClip sfxBombExplosion;

    GameObject owner;

    void Awake()
    {
        // Replaces the prefab reference with this bullet's own inactive clone, which is reused for
        // every explosion and destroyed in DestroyAllReferences.
        particleBombExplosion = Instantiate(particleBombExplosion);
        particleBombExplosion.SetActive(false);
	}

    //GameObject อะไรก็ได้ ที่ติด tag อะไร  กระสุน
    public virtual void Shoot(GameObject attacker, Vector3 bulletPos, Vector3 force)
    {
        owner = attacker;
        transform.position = bulletPos;
        myRigidbody2D.AddForce(force, ForceMode2D.Impulse);
        // With int arguments Random.Range excludes the upper bound, so the spin torque is 180 to
        // 359.
        myRigidbody2D.AddTorque(Random.Range(180, 360));
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        //Ignore the attacker entering its own bullet to avoid self-damaging.กระสุน
        if(other.gameObject != owner)
        {
			if(other.gameObject.CompareTag("Player"))
			{
                particleBombExplosion.SetActive(true);
                particleBombExplosion.transform.position = this.transform.position;

                // Damage stats come from the shooter's Enemy component, so a Player hit expects an
                // enemy owner.
                other.gameObject.GetComponent<PlayerController>().Hit(owner.GetComponent<Enemy>().BasicStats);//ลดเลือด
                Singleton<AudioController>.Instance.PlaySFX(sfxBombExplosion);
                DisableGameObject();
            }
			else if(other.gameObject.CompareTag("Enemy"))//สำหรับเลเยอร์ AI ลดเลือดAI
			{
                particleBombExplosion.SetActive(true);
                particleBombExplosion.transform.position = this.transform.position;
                other.gameObject.GetComponent<Enemy>().Hit(owner.GetComponent<PlayerController>().BasicStats);
                Singleton<AudioController>.Instance.PlaySFX(sfxBombExplosion);
                DisableGameObject();
            }
            else if (other.gameObject.CompareTag("Water"))
            {
                GameObject temp = Singleton<ObjectPoolManager>.Instance.GetTumParticle();
                temp.transform.position = transform.position;
                Singleton<AudioController>.Instance.PlaySFXBulletFallWater();
                DisableGameObject();
            }
            else if (other.gameObject.CompareTag("Shield") && owner != Singleton<PlayerController>.Instance.gameObject) //Circle Collision with Shield only for player and enemy only.มีโล่
            {
                // Reached only when the player did not fire, so player bullets pass through
                // shields with no effect.
                particleBombExplosion.SetActive(true);
                particleBombExplosion.transform.position = this.transform.position;
                Singleton<AudioController>.Instance.PlaySFX(sfxBombExplosion);
                DisableGameObject();
            }
        }
    }

    void DisableGameObject()
    {        
        // Passes the turn and changes the wind, when a WindManager exists, before deactivating the
        // bullet.
        Singleton<TurnManager>.Instance.TriggerNextTurn();
        if (Singleton<WindManager>.Instance) Singleton<WindManager>.Instance.ChangeWind();
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        DestroyAllReferences();
    }

    private void DestroyAllReferences()
    {
        Destroy(particleBombExplosion);
    }
}
