// Scene 0 as the engine's scene file would hold it: the objects, their components and the fields the
// inspector fills, in the order of ../shared/DESIGN.md (that order is the script execution order).
// Placeholder art only: blank sprites and named audio clips. Prefabs sit under an inactive "Prefabs".
using System;
using System.Collections.Generic;
using System.Reflection;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scene0
{
    static Transform ui, prefabs;

    public static void Register() => SceneManager.Register(0, Build);

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    static GameObject UI(string name, Transform parent = null, float width = 200, float height = 100)
    {
        var go = new GameObject(name, typeof(RectTransform));
        ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
        go.transform.SetParent(parent ?? ui, false);
        return go;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = UI(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Transform Btn(string name, Transform parent, Action onClick)
    {
        GameObject go = UI(name, parent);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return go.transform;
    }

    static PopupPanel Panel(string name, string title)
    {
        GameObject go = UI(name, ui, 800, 600);
        go.AddComponent<Image>();
        Label(name + "Title", go.transform, title);
        return go.AddComponent<PopupPanel>();
    }

    static void UpgradeButton(Transform shop, string stat, Action upgrade, out Text level, out Text value, out Text cost)
    {
        Transform button = Btn("Upgrade" + stat, shop, upgrade);
        level = Label(stat + "Level", button);
        value = Label(stat + "Value", button);
        cost = Label(stat + "Cost", button);
    }

    static Slider Bar(string name) => UI(name).AddComponent<Slider>();

    static Sprite Art(string name) => new Sprite { name = name };

    static AudioClip Clip(string name, float length = 1) => new AudioClip { name = name, length = length };

    static Bullet BulletPrefab(string name, GameObject explosion)
    {
        GameObject go = Obj(name, prefabs);
        Bullet bullet = go.AddComponent<Bullet>();
        bullet.myRigidbody2D = go.AddComponent<Rigidbody2D>();
        go.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
        bullet.particleBombExplosion = explosion;
        bullet.sfxBombExplosion = Clip("BombExplosion");
        return bullet;
    }

    static GameObject WithLight<T>(string name) where T : Component
    {
        GameObject go = Obj(name, prefabs);
        GameObject light = Obj("Light", go.transform);
        light.AddComponent<Light>();
        light.AddComponent<T>();
        return go;
    }

    static T Spell<T>(string name, Transform parent, int unlockLevel, int cooldownMinutes) where T : Spell
    {
        GameObject go = UI(name, parent);
        T spell = go.AddComponent<T>();
        spell.gameObjectImage = go.AddComponent<Image>();
        go.AddComponent<Button>().onClick.AddListener(spell.UseSpell);
        spell.unlockLevel = unlockLevel;
        spell.spellCooldown = cooldownMinutes;
        spell.spellCooldownText = Label(name + "Cooldown", go.transform);
        return spell;
    }

    static void Build()
    {
        LocalizationManager.AddLanguage("English");
        LocalizationManager.AddLanguage("Thai");
        GameObject prefabRoot = Obj("Prefabs");
        prefabRoot.SetActive(false);
        prefabs = prefabRoot.transform;

        GameObject cameraObject = Obj("Main Camera");
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(0, 0, -10);
        Camera camera = cameraObject.AddComponent<Camera>();
        camera.orthographicSize = 5;
        cameraObject.AddComponent<CameraController>().mCamera = camera;

        PlayerStatManager statManager = Obj("PlayerStatManager").AddComponent<PlayerStatManager>();

        GameObject canvas = new GameObject("UI", typeof(RectTransform));
        ui = canvas.transform;
        CanvasScaler scaler = canvas.AddComponent<CanvasScaler>();
        scaler.referenceResolution = new Vector2(1080, 1920);

        GameManager game = Obj("GameManager").AddComponent<GameManager>();
        game.CS = scaler;
        game.goldText = Label("Gold", UI("GoldPanel").transform);
        game.blockPanel = UI("BlockPanel", ui, 1080, 1920);
        game.blockPanel.AddComponent<Image>();
        PopupPanel rate = Panel("RatePanel", "Enjoying the game? Rate it!");
        RemindRatingData remind = rate.gameObject.AddComponent<RemindRatingData>();
        Btn("RateNow", rate.transform, () => { remind.RateNow(); rate.Close(true); });
        Btn("RateLater", rate.transform, () => { remind.RateLater(); rate.Close(true); });
        game.rateAppPanel = rate;
        game.quitPanel = Panel("QuitPanel", "Quit the game?");
        Btn("Resume", game.quitPanel.transform, game.ResumeGame);
        Btn("Quit", game.quitPanel.transform, game.QuitGame);

        GameObject audioObject = Obj("AudioController");
        AudioController sound = audioObject.AddComponent<AudioController>();
        sound.backgroundMusicSource = audioObject.AddComponent<AudioSource>();
        for (int i = 0; i < 4; i++) sound.audioSources.Add(audioObject.AddComponent<AudioSource>());
        sound.bulletFallWater = Clip("BulletFallWater");
        sound.shipExplosion = Clip("ShipExplosion", 2);
        sound.buttonClick = Clip("ButtonClick", 0.2f);
        sound.upgradeSuccess = Clip("UpgradeSuccess");
        sound.upgradeFailed = Clip("UpgradeFailed");
        sound.lightningBolt = Clip("LightningBolt");
        sound.doubleDamage = Clip("DoubleDamage");
        sound.shield = Clip("Shield");
        sound.backgroundMusics.Add(Clip("Music1", 120));
        sound.backgroundMusics.Add(Clip("Music2", 120));

        ObjectPoolManager pool = Obj("ObjectPoolManager").AddComponent<ObjectPoolManager>();
        pool.bombExplodeParticle = Obj("BombExplosion", prefabs);
        pool.shipExplodeParticle = WithLight<lightScriptLong>("ShipExplosion");
        pool.tumParticle = Obj("Splash", prefabs);
        pool.lightningBoltParticle = WithLight<lightScript>("LightningBoltEffect");
        GameObject gameText = UI("GameText", prefabs);
        gameText.AddComponent<Text>();
        gameText.AddComponent<DisableAfterSeconds>().fadeOut = true;
        pool.gameText = (RectTransform)gameText.transform;
        pool.upgradeParticle = Obj("UpgradeParticle", prefabs);
        pool.doubleDamageSpell = Obj("DoubleDamageAura", prefabs);
        pool.doubleDamageSpell.AddComponent<loopScript>().chosenEffect = Obj("AuraEffect", prefabs);
        pool.shieldSpell = Obj("ShieldEffect", prefabs);
        pool.shieldSpell.tag = "Shield";
        pool.shieldSpell.AddComponent<BoxCollider2D>().size = new Vector2(2.5f, 2.5f);
        pool.shieldSpell.AddComponent<BetterRotationScript>();

        Obj("TurnManager").AddComponent<TurnManager>();

        WindManager wind = Obj("WindManager").AddComponent<WindManager>();
        wind.windIndicator = UI("WindIndicator");
        wind.windImage = UI("WindImage", wind.windIndicator.transform).transform;
        wind.windImage.gameObject.AddComponent<Image>();
        wind.windText = Label("Wind", wind.windIndicator.transform);

        BackgroundManager backgrounds = Obj("BackgroundManager").AddComponent<BackgroundManager>();
        backgrounds.blueBackground = Obj("BlueBackground", prefabs);
        backgrounds.orangeBackground = Obj("OrangeBackground", prefabs);
        backgrounds.redBackground = Obj("RedBackground", prefabs);
        backgrounds.nightBackground = Obj("NightBackground", prefabs);
        backgrounds.blueWave = new RuntimeAnimatorController { name = "BlueWave" };
        backgrounds.orangeWave = new RuntimeAnimatorController { name = "OrangeWave" };
        backgrounds.redWave = new RuntimeAnimatorController { name = "RedWave" };
        backgrounds.nightWave = new RuntimeAnimatorController { name = "NightWave" };
        backgrounds.currentPCWaveAnimator = Obj("PlayerWave", null, 0, -0.8f).AddComponent<Animator>();
        backgrounds.currentEnemyWaveAnimator = Obj("EnemyWave", null, 10, -0.8f).AddComponent<Animator>();

        GameObject levelObject = Obj("LevelManager");
        LevelManager level = levelObject.AddComponent<LevelManager>();
        level.googleAnalytics = levelObject.AddComponent<GoogleAnalyticsV4>();
        GameObject enemyShip = Obj("EnemyShip", prefabs);
        enemyShip.tag = "Enemy";
        Enemy enemy = enemyShip.AddComponent<Enemy>();
        enemyShip.AddComponent<Animator>();
        enemyShip.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1);
        enemy.bodyFlash = enemyShip.AddComponent<BodyFlash>();
        enemy.bodyFlash.piecesOfBody = new List<SpriteRenderer> { Obj("Body", enemyShip.transform).AddComponent<SpriteRenderer>() };
        level.enemyPrefabs.Add(enemyShip);
        level.bulletPrefabs.Add(BulletPrefab("EnemyBullet", pool.bombExplodeParticle));
        GameObject indicator = UI("StageIndicator");
        for (int i = 0; i < 5; i++)
        {
            GameObject slot = UI("StageSlot" + i, indicator.transform, 150, 150);
            slot.transform.localPosition = new Vector3((i - 2) * 200, 0);
            slot.AddComponent<Image>();
            Label("StageNumber" + i, slot.transform);
            level.levelIndicator.Add((RectTransform)slot.transform);
        }
        level.enemyCountText = Label("EnemyCount", ui);
        for (int stage = 1; stage <= 10; stage++)
        {
            level.levelSettings.Add(new LevelSettings
            {
                minAngel = 20 + 5 * ((stage - 1) % 3),
                maxAngel = 70 - 5 * ((stage - 1) % 3),
                minWind = -(stage - 1) * 0.5f,
                maxWind = (stage - 1) * 0.5f,
                enemies = { new EnemyInfo(), new EnemyInfo(), new EnemyInfo() }
            });
        }
        level.enemyContainer = Obj("EnemyContainer");
        level.enemyHealthBar = Bar("EnemyHealth");

        GameObject playerObject = Obj("Player");
        playerObject.tag = "Player";
        playerObject.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1);
        PlayerController player = playerObject.AddComponent<PlayerController>();
        Bullet playerBullet = BulletPrefab("PlayerBullet", pool.bombExplodeParticle);
        for (int i = 0; i < 5; i++)
        {
            GameObject form = Obj("Ship" + (i + 1), prefabs);
            PC pc = form.AddComponent<PC>();
            form.AddComponent<Animator>();
            form.AddComponent<BodyFlash>().piecesOfBody = new List<SpriteRenderer> { form.AddComponent<SpriteRenderer>() };
            pc.bulletPrefab = playerBullet;
            pc.cannonSprite = Art("Cannon" + (i + 1));
            player.playerTransformPrefab[i] = pc;
        }
        GameObject powerBarParent = Obj("PowerBarParent", playerObject.transform, 0, 1.2f);
        player.powerBar = Obj("PowerBar", powerBarParent.transform).transform;
        player.powerBar.gameObject.AddComponent<SpriteRenderer>();
        player.playerCannon = Obj("Cannon", playerObject.transform, 0.3f, 0.3f).transform;
        player.playerCannon.gameObject.AddComponent<SpriteRenderer>();
        player.shootPosition = Obj("ShootPosition", player.playerCannon, 1, 0).transform;
        player.healthBar = Bar("PlayerHealth");
        GameObject shootButton = UI("ShootButton");
        player.shootButton = shootButton.AddComponent<ShootButton>();
        shootButton.AddComponent<Image>();
        shootButton.AddComponent<Button>();
        player.shootButton.canvasGroup = shootButton.AddComponent<CanvasGroup>();

        UpgradeManager upgrades = Obj("UpgradeManager").AddComponent<UpgradeManager>();
        Transform shop = UI("UpgradePanel").transform;
        upgrades.upgradeNotification = UI("UpgradeNotification", shop);
        upgrades.upgradeNotification.AddComponent<Image>();
        upgrades.notEnoughGoldPanel = Panel("NotEnoughGoldPanel", "Not enough gold");
        Btn("NotEnoughGoldClose", upgrades.notEnoughGoldPanel.transform, () => upgrades.notEnoughGoldPanel.Close(true));
        upgrades.spriteParent = UI("LevelImage", shop).AddComponent<Image>();
        for (int i = 0; i < 5; i++) upgrades.playerLevelSprite[i] = Art("Level" + (i + 1));
        upgrades.playerLevelText = Label("PlayerLevel", shop);
        upgrades.playerHealthText = Label("PlayerHP", shop);
        upgrades.playerAttackText = Label("PlayerAttack", shop);
        upgrades.playerDefenseText = Label("PlayerDefense", shop);
        UpgradeButton(shop, "HP", upgrades.UpgradeHP, out upgrades.healthPointLevelText, out upgrades.healthPointValueText, out upgrades.healthPointCostText);
        UpgradeButton(shop, "Attack", upgrades.UpgradeAttack, out upgrades.attackLevelText, out upgrades.attackValueText, out upgrades.attackCostText);
        UpgradeButton(shop, "Defend", upgrades.UpgradeDefend, out upgrades.defendLevelText, out upgrades.defendValueText, out upgrades.defendCostText);
        upgrades.levelUpCostText = Label("LevelUpCost", Btn("UpgradeLevel", shop, upgrades.UpgradeLevel));
        upgrades.transformCostText = Label("TransformCost", Btn("UpgradeTransform", shop, upgrades.UpgradeTransform));

        GameObject transition = UI("NextStageEffect", ui, 1080, 1920);
        transition.AddComponent<CanvasGroup>();
        NextStageEffect nextStage = transition.AddComponent<NextStageEffect>();
        nextStage.nextLevelBackgroundImage = UI("TransitionBackground", transition.transform, 1080, 1920).AddComponent<Image>();
        nextStage.blueBackgroundSprite = Art("BlueTransition");
        nextStage.orangeBackgroundSprite = Art("OrangeTransition");
        nextStage.redBackgroundSprite = Art("RedTransition");
        nextStage.nightBackgroundSprite = Art("NightTransition");
        nextStage.currentPC = UI("TransitionShip", transition.transform).AddComponent<Image>();
        for (int i = 0; i < 5; i++) nextStage.pcSprites.Add(Art("TransitionShip" + (i + 1)));

        GameObject bossSplash = UI("BattleBossSplash", ui, 1080, 1920);
        BattleBossSplashScreen splash = bossSplash.AddComponent<BattleBossSplashScreen>();
        splash.cvGroup = bossSplash.AddComponent<CanvasGroup>();
        splash.topSquare = (RectTransform)UI("TopSquare", bossSplash.transform, 1080, 200).transform;
        splash.bottomSquare = (RectTransform)UI("BottomSquare", bossSplash.transform, 1080, 200).transform;

        GameOverManager gameOver = Obj("GameOverManager").AddComponent<GameOverManager>();
        gameOver.gameOverPanel = Panel("GameOverPanel", "Game over");
        Btn("Restart", gameOver.gameOverPanel.transform, gameOver.Restart);

        Transform store = UI("Shop").transform;
        AdsManager ads = Obj("AdsManager").AddComponent<AdsManager>();
        Btn("WatchAd", store, () => ads.ShowAd(100));
        ads.rechargePanel = Panel("RechargePanel", "Watch an ad to recharge the spell?");
        Btn("RechargeAd", ads.rechargePanel.transform, () => { ads.RechargeSpellAds(); ads.rechargePanel.Close(true); });
        Btn("RechargeClose", ads.rechargePanel.transform, () => ads.rechargePanel.Close(true));

        Purchaser purchaser = Obj("Purchaser").AddComponent<Purchaser>();
        Btn("RestorePurchases", store, purchaser.RestorePurchases);
        GameObject agreementPanel = UI("PurchaseAgreement", ui, 800, 600);
        PurchaseAgreement agreement = agreementPanel.AddComponent<PurchaseAgreement>();
        Label("PurchaseAgreementTitle", agreementPanel.transform, "Buy this gold pack?");
        agreement.btnYes = Btn("PurchaseYes", agreementPanel.transform, null).GetComponent<Button>();
        agreement.btnNo = Btn("PurchaseNo", agreementPanel.transform, null).GetComponent<Button>();
        foreach (int gold in new[] { 5000, 16000, 28000, 60000 }) Btn("Buy" + gold, store, () => agreement.Open(gold));

        Transform spells = UI("Spells").transform;
        LightningBolt bolt = Spell<LightningBolt>("LightningBolt", spells, 1, 1);
        typeof(LightningBolt).GetField("lightningBallDamage", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(bolt, 30f);
        Spell<DoubleDamage>("DoubleDamage", spells, 2, 2);
        Spell<Shield>("Shield", spells, 3, 3);

        Transform settings = UI("Settings").transform;
        foreach (string language in new[] { "English", "Thai" })
        {
            Transform button = Btn(language, settings, null);
            SetLanguage setLanguage = button.gameObject.AddComponent<SetLanguage>();
            setLanguage._Language = language;
            button.GetComponent<Button>().onClick.AddListener(setLanguage.ApplyLanguage);
        }
        Btn("DeleteAllKey", settings, statManager.DeleteAllKey);

        GameObject water = Obj("Water", null, 0, -1.2f);
        water.tag = "Water";
        water.AddComponent<BoxCollider2D>().size = new Vector2(400, 0.6f);
    }
}
