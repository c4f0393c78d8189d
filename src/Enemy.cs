/*
 * Runs one enemy ship: it fires at the player after a timed wind-up, takes hits, and on death pays
 * gold, plays effects and hands the turn to LevelManager. Init must run before Start, because
 * Start turns the given bullet into a private hidden instance. RestoreHP must run before any Hit,
 * because it attaches the health bar.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Enemy : MonoBehaviour
{
    public BodyFlash bodyFlash;

    Bullet bulletPrefab;
    BasicStats basicStats;
    EnemyStats enemyStats;
    Slider healthBar;

    Animator anim;
    const float defaultMinAngel = 60;
    const float defaultMaxAngel = 45;
    public BasicStats BasicStats { get { return basicStats; } }

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    private void Start()
    {
        bulletPrefab = Instantiate(bulletPrefab);
        bulletPrefab.gameObject.SetActive(false);
        bulletPrefab.transform.SetParent(transform);
    }

    /// <summary>
    /// Builds a new BasicStats from the given values, so damage to this ship lands on its own
    /// object and not on bStats.
    /// </summary>
    public void Init(Bullet bullet, BasicStats bStats, EnemyStats eStats, int numberOfHB = 1)
    {
        bulletPrefab = bullet;
        basicStats = new BasicStats(bStats.HealthPoint, bStats.Attack, bStats.Defend, numberOfHB);
        enemyStats = eStats;
    }

    public void Hit(BasicStats attacker)
    {
        basicStats.Hit(attacker);
        healthBar.value = basicStats.HealthPercentage;

        CameraController.Instance.Shake();
        bodyFlash.Hit();

        if (basicStats.IsDead)
        {
            LevelManager.Instance.NextEnemy();
            AudioController.Instance.PlaySFXShipExplosion();

            // Gold is a random 60% to 140% of GoldDrop, truncated to an int: a drop of 100 gives
            // 60 to 140.
            GameManager.Instance.AddGold((int)Random.Range(enemyStats.GoldDrop * 0.6f, enemyStats.GoldDrop * 1.4f));

            GameObject effect = ObjectPoolManager.Instance.GetShipExplodeParticle();
            effect.transform.position = transform.position;
            // The ship is destroyed after NextEnemy, so that call runs while this ship still
            // exists.
            Destroy(gameObject);
        }
    }

    public void Shoot()
    {
        StartCoroutine(EnemyShootDelay());
    }

    Vector3 CalcBulletVelocity()
    {
        Transform target = PlayerController.Instance.transform;

        // Lower accuracy widens the miss band. With Accuracy 80 the factor is 0.2, and at 10 units
        // away the aim point lands between 0.2 times the collider width and 2 units to one side of
        // the target, chosen at random.
        float accPercent = 1 - enemyStats.Accuracy / 100f;
        float dis = Mathf.Abs(target.position.x - transform.position.x) * accPercent;
        float bColliderSize = target.GetComponent<BoxCollider2D>().size.x * accPercent;

        float tempX = 0;
        if (Random.Range(0, 2) > 0)
        {
            tempX = Random.Range(target.position.x + bColliderSize, target.position.x + dis);
        }
        else
        {
            tempX = Random.Range(target.position.x - bColliderSize, target.position.x - dis);
        }

        Vector3 vel = new Vector3(tempX, target.transform.position.y) - transform.position;
        float ht = vel.y;
        float Sx = vel.magnitude;
        // Uses the range relation R = v² sin 2θ / g with the 3D gravity magnitude. Sx is stretched
        // by the height difference over tan θ, and the direction vector is then scaled to the
        // resulting speed.
        float angle = Random.Range(defaultMinAngel, defaultMaxAngel) * Mathf.Deg2Rad;
        vel.y = Sx * Mathf.Tan(angle);
        Sx += ht / Mathf.Tan(angle);
        float Vz = Mathf.Sqrt(Sx * Physics.gravity.magnitude / Mathf.Sin(2 * angle));

        vel = Vz * vel.normalized;

        return vel;
    }

    IEnumerator EnemyShootDelay()
    {
        yield return new WaitForSeconds(1);
        anim.SetBool("attack", true);

        yield return new WaitForSeconds(1);
        // Wind is stored in gravity's x. It is zeroed so the aim math and the launch ignore it,
        // and it is put back two seconds later only if nothing else has set wind in the meantime.
        float windHolder = Physics2D.gravity.x;
        Physics2D.gravity = new Vector2(0, Physics2D.gravity.y);
        Vector3 force = CalcBulletVelocity();
        bulletPrefab.gameObject.SetActive(true);
        bulletPrefab.Shoot(this.gameObject, transform.position, force);
        anim.SetBool("attack", false);

        yield return new WaitForSeconds(2);

        if (Physics2D.gravity.x == 0)
        {
            Physics2D.gravity = new Vector2(windHolder, Physics2D.gravity.y);
        }
    }

    public void RestoreHP(Slider hb)
    {
        healthBar = hb;
        basicStats.RestoreHP();
        healthBar.value = basicStats.HealthPercentage;
    }
}
