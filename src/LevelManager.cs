/*
 * Runs the stage flow of the battle. On Awake it gives each stage a random background, overwrites
 * the first three enemy entries of every stage from the LevelSettingsData text resource, shows the
 * stage indicator for the saved stage and spawns the first enemy. SpawnEnemy places enemies one at
 * a time. Once a stage's list is used up, it raises the saved best stage and calls NextLevel,
 * which animates the five-slot indicator and pauses spawning until KeepSpawning is called. Stage
 * numbers are 1-based while levelSettings is 0-based, and PlayerStatManager stores the current and
 * best stage.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;
using System.Globalization;

public class LevelManager : Singleton<LevelManager>
{
    [SerializeField]
    public GoogleAnalyticsV4 googleAnalytics;
    public List<GameObject> enemyPrefabs = new List<GameObject>();
    public List<Bullet> bulletPrefabs = new List<Bullet>();

    /// <summary>
    /// Five indicator slots kept in on-screen order. NextLevel rotates this list so that index 2
    /// always holds the current stage's marker and indexes 1 and 3 hold its neighbours.
    /// </summary>
    public List<RectTransform> levelIndicator = new List<RectTransform>();
    public Text enemyCountText;
    /// <summary>
    /// 1-based stage number, so levelSettings[currentLevelIndex - 1] is the active stage.
    /// </summary>
    private int currentLevelIndex;
    public List<LevelSettings> levelSettings = new List<LevelSettings>();
    private LevelSettings currentLevel;
    private bool canChangeLevel;
    private float transitionDuration = 0.5f;
    private Color disableColor = new Color(0.5f, 0.5f, 0.5f);

    /// <summary>
    /// Index of the next enemy to spawn in the current stage, so it runs one ahead of the enemy on
    /// screen.
    /// </summary>
    private int currentEnemyIndex;
    private GameObject currentEnemy;
    public GameObject enemyContainer;
    public Slider enemyHealthBar;

    /// <summary>
    /// When false, SpawnEnemy returns early, except when the stage is finished. NextLevel clears it
    /// and KeepSpawning sets it again.
    /// </summary>
    private bool canSpawnEnemyImmediately;

    // Use this for initialization
    void Awake()
    {
        this.currentEnemyIndex = 0;
        this.canChangeLevel = true;
        this.canSpawnEnemyImmediately = true;

        // The order matters: LoadDataFromFile fills the enemy data that InitLevelIndicator counts,
        // and InitLevelIndicator sets currentLevel, which SpawnEnemy reads.
        this.RandomBackgroundType();
        this.LoadDataFromFile();
        this.InitLevelIndicator();
        this.SpawnEnemy();
    }

    private void RandomBackgroundType()
    {
        for (int i = 0; i < levelSettings.Count; i++)
        {
            // Random.Range with int arguments excludes the upper bound, so each stage gets one of
            // the four backgrounds.
            switch (UnityEngine.Random.Range(0, 4))
            {
                case 0:
                    this.levelSettings[i].backgroundType = BackgroundType.Blue;
                    break;
                case 1:
                    this.levelSettings[i].backgroundType = BackgroundType.Orange;
                    break;
                case 2:
                    this.levelSettings[i].backgroundType = BackgroundType.Red;
                    break;
                case 3:
                    this.levelSettings[i].backgroundType = BackgroundType.Night;
                    break;
                default:
                    break;
            }
        }
    }

    private void InitLevelIndicator()
    {
        this.currentLevelIndex = PlayerStatManager.GetIntValue(PlayerStatKey.iCurrentStage);
        // Expects the saved stage to be at least 1; a stored value of 1 selects levelSettings[0].
        this.currentLevel = this.levelSettings[this.currentLevelIndex - 1];
        this.enemyCountText.text = this.currentEnemyIndex.ToString() + "/" + this.currentLevel.enemies.Count;
        // Stage 1 has no previous stage, so its left slot is hidden. ResetLevelIndicatorDelay
        // reactivates the slot once it has rotated to an end position.
        if (this.currentLevelIndex - 1 <= 0)
        {
            this.levelIndicator[1].gameObject.SetActive(false);
        }
        else
        {
            this.levelIndicator[1].transform.GetChild(0).GetComponent<Text>().text = (this.currentLevelIndex - 1).ToString();
        }
        this.levelIndicator[2].transform.GetChild(0).GetComponent<Text>().text = this.currentLevelIndex.ToString();
        this.levelIndicator[2].transform.localScale = new Vector3(1.2f, 1.2f, 1);
        // The next-stage marker is greyed when that stage is beyond the best stage reached; for
        // example, current 3 with best 3 greys the marker for 4.
        if (this.currentLevelIndex + 1 > PlayerStatManager.GetIntValue(PlayerStatKey.iBestStage))
        {

            this.levelIndicator[3].GetComponent<Image>().color = disableColor;
        }
        this.levelIndicator[3].transform.GetChild(0).GetComponent<Text>().text = (this.currentLevelIndex + 1).ToString();
        Singleton<WindManager>.Instance.SetWind(this.currentLevel.minWind, this.currentLevel.maxWind);
        Singleton<PlayerController>.Instance.SetMinMaxAngel(this.currentLevel.minAngel, this.currentLevel.maxAngel);
        Singleton<BackgroundManager>.Instance.SetBackground(this.currentLevel.backgroundType);
    }

    private bool LoadDataFromFile()
    {
        // Each line of the resource is one stage, matched to levelSettings by position.
        // levelSettings needs at least as many entries as there are lines, each with at least
        // three enemies, and each line needs at least 19 comma-separated fields.
        TextAsset txtData = (TextAsset)Resources.Load("LevelSettingsData");

        List<string> lines = new List<string>(txtData.text.Split('\n'));
        int i = 0;
        foreach (string line in lines)
        {
            // Enemy k reads six columns starting at 6k + 1. The first three go to BasicStats in
            // the order third, first, second. The fourth and fifth (the fifth parsed as int) go to
            // EnemyStats in reverse order, and the sixth is the spawn distance. Enemy 2, for
            // example, uses columns 13 to 18.
            var data = line.Split(',');
            // Prefabs are drawn at random for each enemy, so a stage's looks change from run to
            // run while its stats stay fixed by the file.
            this.levelSettings[i].enemies[0].enemyPrefab = this.enemyPrefabs[UnityEngine.Random.Range(0, this.enemyPrefabs.Count)];
            this.levelSettings[i].enemies[0].bulletPrefab = this.bulletPrefabs[UnityEngine.Random.Range(0, this.bulletPrefabs.Count)];
            // InvariantCulture makes the float parses expect '.' decimals whatever the device
            // locale; the int fields use the current culture.
            this.levelSettings[i].enemies[0].basicStats = new BasicStats(
                float.Parse(data[3], CultureInfo.InvariantCulture),
                float.Parse(data[1], CultureInfo.InvariantCulture),
                float.Parse(data[2], CultureInfo.InvariantCulture),
                1);
            this.levelSettings[i].enemies[0].enemyStats = new EnemyStats(int.Parse(data[5]), float.Parse(data[4], CultureInfo.InvariantCulture));
            this.levelSettings[i].enemies[0].Distance = float.Parse(data[6], CultureInfo.InvariantCulture);

            this.levelSettings[i].enemies[1].enemyPrefab = this.enemyPrefabs[UnityEngine.Random.Range(0, this.enemyPrefabs.Count)];
            this.levelSettings[i].enemies[1].bulletPrefab = this.bulletPrefabs[UnityEngine.Random.Range(0, this.bulletPrefabs.Count)];
            this.levelSettings[i].enemies[1].basicStats = new BasicStats(
                float.Parse(data[9], CultureInfo.InvariantCulture),
                float.Parse(data[7], CultureInfo.InvariantCulture),
                float.Parse(data[8], CultureInfo.InvariantCulture),
                1);
            this.levelSettings[i].enemies[1].enemyStats = new EnemyStats(int.Parse(data[11]), float.Parse(data[10], CultureInfo.InvariantCulture));
            this.levelSettings[i].enemies[1].Distance = float.Parse(data[12], CultureInfo.InvariantCulture);

            this.levelSettings[i].enemies[2].enemyPrefab = this.enemyPrefabs[UnityEngine.Random.Range(0, this.enemyPrefabs.Count)];
            this.levelSettings[i].enemies[2].bulletPrefab = this.bulletPrefabs[UnityEngine.Random.Range(0, this.bulletPrefabs.Count)];
            this.levelSettings[i].enemies[2].basicStats = new BasicStats(
                float.Parse(data[15], CultureInfo.InvariantCulture),
                float.Parse(data[13], CultureInfo.InvariantCulture),
                float.Parse(data[14], CultureInfo.InvariantCulture),
                1);
            this.levelSettings[i].enemies[2].enemyStats = new EnemyStats(int.Parse(data[17]), float.Parse(data[16], CultureInfo.InvariantCulture));
            this.levelSettings[i].enemies[2].Distance = float.Parse(data[18], CultureInfo.InvariantCulture);

            i++;
        }

        Debug.Log("Done");

        return true;
    }

    public void NextEnemy()
    {
        // The string must match SpawnEnemy's name, because Invoke looks the method up by name
        // after transitionDuration seconds.
        this.Invoke("SpawnEnemy", this.transitionDuration);
    }

    public void NextLevel()
    {
        // Advancing requires a living player, no rotation still running, a further stage to exist
        // and the current stage to be below the best stage. SpawnEnemy raises the best stage
        // before calling here, so finishing stage 3 with best 3 makes best 4, and 3 < 4 passes.
        if (!Singleton<PlayerController>.Instance.IsDead && this.canChangeLevel && this.currentLevelIndex < this.levelSettings.Count && this.currentLevelIndex < PlayerStatManager.GetIntValue(PlayerStatKey.iBestStage))
        {
            // Blocks the spawn that NextEnemy schedules below. KeepSpawning re-enables spawning
            // and schedules another spawn.
            this.canSpawnEnemyImmediately = false;
            this.currentLevelIndex += 1;
            this.currentLevel = this.levelSettings[this.currentLevelIndex - 1];

            this.ResetLevelIndicatorDelay();

            // Each slot tweens into its left neighbour's position. Slot 0's old spot is kept for
            // slot 1, and slot 0 jumps to slot 4's old spot because it becomes the new rightmost
            // slot.
            Vector3 posLast = this.levelIndicator[0].anchoredPosition;
            Vector3 posFirst = this.levelIndicator[4].anchoredPosition;
            Vector3 scaleBig = new Vector3(1.2f, 1.2f, 1.2f);
            Vector3 scaleNorm = new Vector3(1f, 1f, 1f);

            if (this.currentLevelIndex + 1 > PlayerStatManager.GetIntValue(PlayerStatKey.iBestStage))
            {
                this.levelIndicator[4].GetComponent<Image>().color = disableColor;
            }
            this.levelIndicator[4].DOAnchorPos(this.levelIndicator[3].anchoredPosition, this.transitionDuration);
            this.levelIndicator[4].transform.GetChild(0).GetComponent<Text>().text = (this.currentLevelIndex + 1).ToString();

            // Removes the grey from the former next-stage marker, which is becoming the current
            // one.
            if (this.levelIndicator[3].gameObject.GetComponent<Image>().color == disableColor )
            {
                this.levelIndicator[3].gameObject.GetComponent<Image>().color = Color.white;
            }
            this.levelIndicator[3].DOAnchorPos(this.levelIndicator[2].anchoredPosition, this.transitionDuration);
            this.levelIndicator[3].transform.GetChild(0).GetComponent<Text>().text = this.currentLevelIndex.ToString();
            this.levelIndicator[3].DOScale(scaleBig, this.transitionDuration);

            this.levelIndicator[2].DOAnchorPos(this.levelIndicator[1].anchoredPosition, this.transitionDuration);
            this.levelIndicator[2].transform.GetChild(0).GetComponent<Text>().text = (this.currentLevelIndex - 1).ToString();
            this.levelIndicator[2].DOScale(scaleNorm, this.transitionDuration);

            this.levelIndicator[1].DOAnchorPos(posLast, this.transitionDuration);
            this.levelIndicator[0].anchoredPosition = posFirst;

            // Rotating the list left restores the rule that index 2 is the current marker, so the
            // next call tweens the right objects.
            RectTransform first = this.levelIndicator[0];
            this.levelIndicator.RemoveAt(0);
            this.levelIndicator.Add(first);

            this.StartCoroutine(this.ChangeLevelDelay());

            this.currentEnemyIndex = 0;
            this.NextEnemy();

            Singleton<NextStageEffect>.Instance.NextStage(this.currentLevel.backgroundType);
            Singleton<WindManager>.Instance.SetWind(this.currentLevel.minWind, this.currentLevel.maxWind);
            Singleton<PlayerController>.Instance.SetMinMaxAngel(this.currentLevel.minAngel, this.currentLevel.maxAngel);

            // Save Stage
            PlayerStatManager.SetValue(PlayerStatKey.iCurrentStage, this.currentLevelIndex);

            // Analytics
            this.googleAnalytics.LogEvent("StageUnlocked", "Unlocked", this.currentLevelIndex.ToString(), 1);
        }
    }

    /// <summary>
    /// Blocks NextLevel for the length of the indicator tweens, so two rotations cannot overlap.
    /// </summary>
    IEnumerator ChangeLevelDelay()
    {
        this.canChangeLevel = false;
        yield return new WaitForSeconds(this.transitionDuration);
        this.canChangeLevel = true;
    }

    IEnumerator NextEnemyDelay()
    {
        yield return new WaitForSeconds(this.transitionDuration);
        this.SpawnEnemy();
    }

    private void SpawnEnemy()
    {
        // An index past the last entry means every enemy of the stage has spawned, so the else
        // branch finishes the stage.
        if (this.currentEnemyIndex < this.currentLevel.enemies.Count)
        {
            if (!canSpawnEnemyImmediately)
                return;

            if (this.currentEnemy)
            {
                Destroy(this.currentEnemy);
            }

            // The spawn point is measured from the player's current x, so Distance is relative
            // rather than absolute.
            float pos = Singleton<PlayerController>.Instance.transform.position.x + this.currentLevel.enemies[this.currentEnemyIndex].Distance;

            this.currentEnemy = Instantiate(this.currentLevel.enemies[this.currentEnemyIndex].enemyPrefab);
            // The container starts to the right at twice (pos + orthographicSize) and then slides
            // to pos. With the player at x 0, distance 10 and orthographicSize 5, it starts at 30
            // and tweens to 10 over the camera's zoom duration.
            this.enemyContainer.transform.position = new Vector3((pos + Camera.main.orthographicSize) * 2, Singleton<PlayerController>.Instance.transform.position.y, 0);

            // Zeroing localPosition after parenting puts the enemy at the container's origin, so
            // the enemy moves with the slide tween.
            this.currentEnemy.transform.SetParent(this.enemyContainer.transform);
            this.currentEnemy.transform.localPosition = Vector3.zero;

            // Boss battle
            if (this.currentEnemyIndex == this.currentLevel.enemies.Count - 1)
            {
                // The last enemy of a stage is enlarged. Its child's scale copies the root's with
                // x negated and each axis grown by 0.5, so root (1, 1, 1) gives (-1.5, 1.5, 1.5).
                // The enemy is also raised by 0.5, and its collider grows by 0.5 in both
                // directions.
                float bigRate = 0.5f;
                this.currentEnemy.transform.GetChild(0).localScale =
                    new Vector3(
                        -this.currentEnemy.transform.localScale.x - bigRate,
                        this.currentEnemy.transform.localScale.y + bigRate,
                        this.currentEnemy.transform.localScale.z + bigRate);
                this.currentEnemy.transform.position += new Vector3(0, bigRate, 0);
                this.currentEnemy.GetComponent<BoxCollider2D>().size = 
                    new Vector2(
                        this.currentEnemy.GetComponent<BoxCollider2D>().size.x + bigRate,
                        this.currentEnemy.GetComponent<BoxCollider2D>().size.y + bigRate);

                this.currentEnemy.GetComponent<Enemy>().Init(
                    this.currentLevel.enemies[this.currentEnemyIndex].bulletPrefab,
                    this.currentLevel.enemies[this.currentEnemyIndex].basicStats,
                    this.currentLevel.enemies[this.currentEnemyIndex].enemyStats, 3);

                // Boss Splash screen
                Singleton<BattleBossSplashScreen>.Instance.ShowBattleBoss();
            }
            else
            {
                this.currentEnemy.GetComponent<Enemy>().Init(
                    this.currentLevel.enemies[this.currentEnemyIndex].bulletPrefab,
                    this.currentLevel.enemies[this.currentEnemyIndex].basicStats,
                    this.currentLevel.enemies[this.currentEnemyIndex].enemyStats);
            }
            // Both branches reach this line, so the health bar is refilled for every spawned
            // enemy.
            this.currentEnemy.GetComponent<Enemy>().RestoreHP(this.enemyHealthBar);

            this.enemyContainer.transform.DOMove(new Vector3(pos, this.enemyContainer.transform.position.y, 0), Singleton<CameraController>.Instance.zoomDuration);
            Singleton<CameraController>.Instance.Zoom(Singleton<PlayerController>.Instance.transform.position.x, pos);
            // Each new enemy starts on the player's turn.
            Singleton<TurnManager>.Instance.ResetTurn();
            Singleton<PlayerController>.Instance.EnablePowerBar();

            // Incremented after spawning, so the counter shows 1/3 while the first of three
            // enemies is on screen.
            this.currentEnemyIndex++;
            this.enemyCountText.text = this.currentEnemyIndex.ToString() + "/" + this.currentLevel.enemies.Count;
        }
        else
        {
            // Save best level status
            if (this.currentLevelIndex == PlayerStatManager.GetIntValue(PlayerStatKey.iBestStage))
            {
                // Unlocks the next stage only when the best stage is the one finished; replaying
                // an earlier stage leaves the best unchanged.
                PlayerStatManager.SetValue(PlayerStatKey.iBestStage, this.currentLevelIndex + 1);
            }

            Singleton<PlayerController>.Instance.RestoreHP();
            this.currentEnemyIndex = 0;
            this.NextLevel();
        }
    }

    /// <summary>
    /// Gets the two end slots ready to slide into view by reactivating them and removing their
    /// grey. NextLevel greys slot 4 again when that stage is locked.
    /// </summary>
    private void ResetLevelIndicatorDelay()
    {
        if (!this.levelIndicator[0].gameObject.activeInHierarchy)
        {
            this.levelIndicator[0].gameObject.SetActive(true);
        }
        if (this.levelIndicator[0].gameObject.GetComponent<Image>().color == disableColor)
        {
            this.levelIndicator[0].gameObject.GetComponent<Image>().color = Color.white;
        }

        if (!this.levelIndicator[4].gameObject.activeInHierarchy)
        {
            this.levelIndicator[4].gameObject.SetActive(true);
        }
        if (this.levelIndicator[4].gameObject.GetComponent<Image>().color == disableColor)
        {
            this.levelIndicator[4].gameObject.GetComponent<Image>().color = Color.white;
        }
    }

    public void EnemyShoot()
    {
        this.currentEnemy.GetComponent<Enemy>().Shoot();
    }

    public void UseSpellOnCurrentEnemy(GameObject spell, int dmg)
    {
        spell.transform.position = this.currentEnemy.transform.position;
        // Spell damage goes into BasicStats' second argument, the same slot that LoadDataFromFile
        // fills from the first column of each enemy block.
        this.currentEnemy.GetComponent<Enemy>().Hit(new BasicStats(0, dmg, 0, 1));
    }

    /// <summary>
    /// Counterpart of NextLevel's pause: it allows spawning again, reapplies the stage background
    /// and schedules the first enemy of the new stage.
    /// </summary>
    public void KeepSpawning()
    {
        this.canSpawnEnemyImmediately = true;
        Singleton<BackgroundManager>.Instance.SetBackground(this.currentLevel.backgroundType);
        this.NextEnemy();
    }
}

[Serializable]
public class LevelSettings
{
    /// <summary>
    /// Angle bounds that are passed to PlayerController.SetMinMaxAngel when this stage starts.
    /// </summary>
    public int minAngel;
    public int maxAngel;
    public float minWind;
    public float maxWind;
    /// <summary>
    /// LoadDataFromFile writes into entries 0 to 2, so each stage needs at least three. The last
    /// entry is spawned as the boss.
    /// </summary>
    public List<EnemyInfo> enemies = new List<EnemyInfo>();
    public BackgroundType backgroundType;
}

[Serializable]
public class EnemyInfo
{
    public GameObject enemyPrefab;
    public Bullet bulletPrefab;
    /// <summary>
    /// Range only constrains the Inspector slider; distances parsed from the data file are stored
    /// without clamping.
    /// </summary>
    [Range(6, 20)]
    public float Distance;
    public BasicStats basicStats;
    public EnemyStats enemyStats;
}
