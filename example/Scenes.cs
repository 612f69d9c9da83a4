/*
 * Builds each scene's objects in code when EngineHost loads it by name. Register starts the game
 * server and maps Title, StageSelect, Tutorial and Game to builder methods. Each builder first
 * calls common for the shared managers, then adds a canvas whose panels start inactive, with
 * buttons wired by listeners to the scripts' click methods. Play also fills an inactive Prefabs
 * root with enemies, bullets, bosses, the hero, stage settings and platforms and hands them to the
 * managers. The static weapons field carries the WeaponManager made in common to hero, which sizes
 * its weapon prefab arrays from it, so common has to run first.
 */
using System.Collections.Generic;
using com.lanlerex.dailyrewards;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The four scenes that the scripts load by name, built in code as Unity's scene files would be:
/// just the objects and wiring that the scripts call. Prefabs sit under an inactive "Prefabs" root,
/// so they never run themselves; their clones, made without a parent, do.
/// Layout of Game and Tutorial (world units): platforms are 40 wide with their root at the left end
/// (y -4.76) and the ground's top at y -4.2; the hero (1 x 2) starts at (0, -3) and runs right. Skill 2
/// swings the hero between y 3 and -3, so the ground stays below -4. Enemies' boxes reach from their
/// feet to above the hero's head: the tutorial's, put at y 0 where Unity's gravity would drop them,
/// still meet the hero.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Base address returned by GameServer.Start; the account, IAP and gift code endpoints are
    /// formed by plain concatenation onto it.
    /// </summary>
    static string server;
    static WeaponManager weapons; // this scene's, for its top levels

    /// <summary>
    /// Has to run before the first LoadScene, because the builders read server. Tutorial and Game
    /// share Play and differ only by its flag.
    /// </summary>
    public static void Register()
    {
        server = GameServer.Start();
        EngineHost.RegisterScene("Title", Title);
        EngineHost.RegisterScene("StageSelect", StageSelect);
        EngineHost.RegisterScene("Tutorial", () => Play(true));
        EngineHost.RegisterScene("Game", () => Play(false));
    }

    // ---------------------------------------------------------------- helpers

    static GameObject obj(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        // Without a parent the position is in world units; with one it is relative, so FirePoint
        // at (0.8, 0.2) sits 0.8 right of its sprite.
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static GameObject off(GameObject go)
    {
        // Returns the same object, so it can wrap a builder call inline and still be stored.
        go.SetActive(false);
        return go;
    }

    static GameObject ui(string name, GameObject parent, bool active = true)
    {
        // UI objects get a RectTransform. The active flag is set after parenting, and an inactive
        // panel also hides every child added to it later.
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    static T ui<T>(string name, GameObject parent, bool active = true) where T : Component
    {
        return ui(name, parent, active).AddComponent<T>();
    }

    static GameObject panel(string name, GameObject parent)
    {
        // Panels start inactive, so Commands neither shows nor clicks their controls until
        // something activates them.
        return ui(name, parent, false);
    }

    static Text text(string name, GameObject parent, string s = "")
    {
        var t = ui<Text>(name, parent);
        t.text = s;
        return t;
    }

    static Button button(string name, GameObject parent, UnityAction onClick)
    {
        var b = ui<Button>(name, parent);
        b.onClick.AddListener(onClick);
        return b;
    }

    static Toggle toggle(string name, GameObject parent, UnityAction onChange)
    {
        var t = ui<Toggle>(name, parent);
        // The new bool is dropped, so the handler is called with no argument.
        t.onValueChanged.AddListener(v => onChange());
        return t;
    }

    static BoxCollider2D box(GameObject go, float w, float h, bool trigger = true, float ox = 0, float oy = 0)
    {
        // Colliders are triggers unless trigger is false, which is used for ground, the wall block
        // and the hero's body. ox and oy shift the box from the object's origin.
        var c = go.AddComponent<BoxCollider2D>();
        c.size = new Vector2(w, h);
        c.offset = new Vector2(ox, oy);
        c.isTrigger = trigger;
        return c;
    }

    // ---------------------------------------------------------------- every scene

    static AccountManager common()
    {
        var sound = obj("SoundManager").AddComponent<SoundManager>();
        // The clip arrays hold 3, 2 and 1 null slots. All four AudioSources sit on the manager's
        // own object.
        sound.enemyDies = new AudioClip[3];
        sound.bgMusics = new AudioClip[2];
        sound.bgBosses = new AudioClip[1];
        sound.soundStepSource = sound.gameObject.AddComponent<AudioSource>();
        sound.lightFireSource = sound.gameObject.AddComponent<AudioSource>();
        sound.explosionSound = sound.gameObject.AddComponent<AudioSource>();
        sound.flyBossSound = sound.gameObject.AddComponent<AudioSource>();

        var account = obj("AccountManager").AddComponent<AccountManager>();
        // The account API sits under the "api/" path of the server base.
        account.apiURL = server + "api/";
        // Overwrites the static field for each new scene; hero reads it later in the same Play
        // call.
        weapons = obj("WeaponManager").AddComponent<WeaponManager>();
        obj("AdmobAds").AddComponent<AdmobAds>();
        return account;
    }

    static GameObject optionPanel(GameObject canvas, bool inGame)
    {
        // Music and Sound toggles are on both variants. In game the panel offers Continue, Home
        // and Restart; on the title it only closes.
        var p = panel("OptionPanel", canvas);
        var o = p.AddComponent<OptionPanel>();
        o.musicTog = toggle("Music", p, o.ClickToggleMusic);
        o.soundTog = toggle("Sound", p, o.ClickToggleSound);
        if (inGame)
        {
            button("Continue", p, o.ClickContinue);
            button("Home", p, o.ClickHome);
            button("Restart", p, o.ClickRestart);
        }
        else
        {
            button("CloseOptions", p, o.ClickCloseMe);
        }
        return p;
    }

    static GameObject confirmBox(GameObject canvas)
    {
        var p = panel("ConfirmBox", canvas);
        // Yes, No and OK are all built. ConfirmBoxUI gets the button objects, not the Button
        // components.
        var c = p.AddComponent<ConfirmBoxUI>();
        c.infoTxt = text("ConfirmInfo", p);
        c.yesButton = button("Yes", p, c.ClickYes).gameObject;
        c.noButton = button("No", p, c.ClickNo).gameObject;
        c.okButton = button("OK", p, c.ClickOK).gameObject;
        return p;
    }

    static GameObject missionPanel(GameObject canvas)
    {
        var p = panel("MissionPanel", canvas);
        var m = p.AddComponent<MissionUI>();
        m.txtCoin = text("MissionCoins", p);
        missionBox(p, "Jump", MissionBox.MissionBoxType.JUMP);
        missionBox(p, "Boss", MissionBox.MissionBoxType.BOSS);
        missionBox(p, "NoKill", MissionBox.MissionBoxType.RUNNOKILL);
        missionBox(p, "Kills", MissionBox.MissionBoxType.KILLS);
        button("CloseMissions", p, m.ClickCloseMe);
        return p;
    }

    static void missionBox(GameObject p, string n, MissionBox.MissionBoxType type)
    {
        // Child names carry the prefix n, so each of the four boxes has unique names for Commands,
        // such as ClaimJump or BossProgress.
        var b = ui<MissionBox>(n + "Mission", p);
        var go = b.gameObject;
        b.boxType = type;
        b.infoTxt = text(n + "Info", go);
        b.coinTxt = text(n + "Coins", go);
        b.shurikenTxt = text(n + "Shurikens", go);
        b.progressTxt = text(n + "Progress", go);
        b.readyCheck = text(n + "Ready", go, "ready").gameObject;
        b.claimButton = button("Claim" + n, go, b.ClickClaim);
    }

    // ---------------------------------------------------------------- Title

    static void Title()
    {
        var account = common();
        obj("DailyRewards").AddComponent<DailyRewards>(); // keeps its 7 days of coins and shurikens

        var canvas = ui("TitleCanvas", null);
        var t = canvas.AddComponent<TitleCanvasHandler>();
        account.usernameInfoTxt = text("AccountName", canvas);
        button("Play", canvas, t.ClickPlay);
        button("Shop", canvas, t.ClickShop);
        button("Skills", canvas, t.ClickSkill);
        button("Options", canvas, t.ClickShowOptionPanel);
        button("DailyRewards", canvas, t.ClickShowDailyRewardPanel);
        button("FreeCoins", canvas, t.ClickShowFreePanel);
        button("Missions", canvas, t.ClickShowMissionPanel);
        button("Account", canvas, t.ClickShowAccountPanel);
        button("Leaderboard", canvas, t.ClickShowLeaderBoard);
        // Starts inactive and is kept on the handler as a GameObject.
        t.giftAdsButton = off(button("GiftAds", canvas, t.ClickShowPeltaLorAdsPanel).gameObject);
        // The badges start inactive and their count texts are children, so each count is hidden
        // along with its badge.
        t.missionNoticeImg = ui("MissionBadge", canvas, false);
        t.txtMissionAvailable = text("MissionsReady", t.missionNoticeImg);
        t.shopNoticeImg = ui("ShopBadge", canvas, false);
        t.txtShopAvailable = text("UpgradesReady", t.shopNoticeImg);

        var mode = panel("ModeSelectPanel", canvas);
        var gm = mode.AddComponent<GameModeUI>();
        button("Campaign", mode, gm.ClickCampaign);
        button("Survival", mode, gm.ClickSurvival);
        button("CloseMode", mode, gm.ClickCloseMe);
        t.modeSelectPanel = mode;

        t.optionPanel = optionPanel(canvas, false);
        t.confirmBoxPanel = confirmBox(canvas);
        t.dailyRewardPanel = dailyRewardPanel(canvas, t);
        t.shopPanel = shopPanel(canvas);
        t.freecoinPanel = freeCoinPanel(canvas);
        t.missionPanel = missionPanel(canvas);
        t.accountPanel = accountPanel(canvas);

        var ads = panel("GiftAdsPanel", canvas);
        text("GiftAdsInfo", ads, "Watch a video for a gift");
        // This panel has no script; its close button just deactivates it.
        button("CloseGiftAds", ads, () => ads.SetActive(false));
        t.peltalorAdsPanel = ads;
    }

    static GameObject dailyRewardPanel(GameObject canvas, TitleCanvasHandler t)
    {
        var p = panel("DailyRewardPanel", canvas);
        var d = p.AddComponent<DailyRewardsInterface>();
        // Seven boxes named Day1 to Day7, stored in order so that index 0 is day 1.
        d.dailyRewards = new DailyRewardUI[7];
        for (int i = 0; i < 7; i++)
        {
            string n = "Day" + (i + 1);
            var u = ui<DailyRewardUI>(n + "Box", p);
            u.txtDay = text(n, u.gameObject);
            u.txtReward = text(n + "Coins", u.gameObject);
            u.txtRewardWeapon = text(n + "Shurikens", u.gameObject);
            u.imgClaimed = text(n + "Claimed", u.gameObject, "claimed").gameObject;
            u.imgAvailable = text(n + "Available", u.gameObject, "available").gameObject;
            d.dailyRewards[i] = u;
        }
        d.btnClaim = button("Claim", p, d.OnClaimClick);
        // One TimeDue text is shared by the rewards interface and the title handler.
        d.txtTimeDue = t.txtTimeDue = text("TimeDue", p);
        button("CloseRewards", p, d.ClickCloseMe);
        // Reset and the day and hour advance handlers are reachable as ordinary buttons.
        button("ResetRewards", p, d.OnResetClick);
        button("NextDay", p, d.OnAdvanceDayClick);
        button("NextHour", p, d.OnAdvanceHourClick);
        // The reward popup is an inactive panel nested inside the rewards panel.
        d.panelReward = panel("RewardPopup", p);
        d.txtReward = text("RewardInfo", d.panelReward);
        button("RewardOK", d.panelReward, d.OnCloseRewardsClick);
        return p;
    }

    static GameObject shopPanel(GameObject canvas)
    {
        var p = panel("ShopPanel", canvas);
        var s = p.AddComponent<ShopSkillUI>();
        s.txtCoin = text("ShopCoins", p);
        s.txtShuriken = text("ShopShurikens", p);
        // Tab 0 is CoinPacks and tab 1 is Upgrades, matching the order of s.tabs below.
        button("CoinsTab", p, () => s.ClickActivateTab(0));
        button("SkillsTab", p, () => s.ClickActivateTab(1));
        button("CloseShop", p, () => p.SetActive(false));

        var packs = ui("CoinPacks", p);
        var iap = packs.AddComponent<MyIAPManager>();
        iap.serverAPIURL = server + "iap";
        iap.messageUI = text("StoreInfo", packs);
        // Each pack buys "ninja_ass_coin_" plus its suffix, so Coin5k buys "ninja_ass_coin_5k". A
        // foreach variable is fresh per iteration, so each lambda keeps its own k.
        foreach (var k in new[] { "1k", "5k", "25k", "100k", "500k", "2m" })
            button("Coin" + k, packs, () => iap.OnPurchaseClicked("ninja_ass_coin_" + k));
        iap.vip1Btn = button("VIP1", packs, () => iap.OnPurchaseClicked("ninja_ass_vip1"));
        // Both VIP labels start as "BUY" under their buttons.
        iap.vip1Txt = text("VIP1Label", iap.vip1Btn.gameObject, "BUY");
        iap.vip2Btn = button("VIP2", packs, () => iap.OnPurchaseClicked("ninja_ass_vip2"));
        iap.vip2Txt = text("VIP2Label", iap.vip2Btn.gameObject, "BUY");
        button("Offer1", packs, () => iap.OnPurchaseClicked("ninja_ass_offerpack1"));
        button("Offer2", packs, () => iap.OnPurchaseClicked("ninja_ass_offerpack2"));
        button("RestorePurchases", packs, iap.RestorePurchases);
        var gift = packs.AddComponent<GiftCodeUI>();
        gift.apiURL = server + "giftcode";
        // Named GiftCode, so "type GiftCode TEXT" fills it.
        gift.passcodeInput = ui<InputField>("GiftCode", packs);
        gift.infoTxt = text("GiftInfo", packs);
        button("SendCode", packs, gift.ClickSend);

        var upgrades = ui("Upgrades", p);
        var tab = upgrades.AddComponent<SkillTabUI>();
        // Six upgrade rows; the index passed to ClickUpgrade follows this order, so
        // UpgradeShuriken passes 2.
        var names = new[] { "Hero", "Sword", "Shuriken", "Skill1", "Skill2", "Skill3" };
        tab.txtLevels = new Text[names.Length];
        tab.txtPrices = new Text[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            // A for loop shares one variable, so without this copy every button would pass 6.
            int k = i;
            tab.txtLevels[i] = text(names[i] + "Level", upgrades);
            tab.txtPrices[i] = text(names[i] + "Price", upgrades);
            button("Upgrade" + names[i], upgrades, () => tab.ClickUpgrade(k));
        }
        s.tabs = new[] { packs, upgrades };
        return p;
    }

    static GameObject freeCoinPanel(GameObject canvas)
    {
        var p = panel("FreeCoinPanel", canvas);
        var f = p.AddComponent<FreeCoinUI>();
        f.txtCoin = text("FreeCoinsCoins", p);
        // Like and ShareUs reward 300 coins and Rate 0; each box also keeps its action key.
        freeBox(p, "Like", FreeBox.BoxTypeFree.LIKE, 300, "free_coin_like");
        freeBox(p, "ShareUs", FreeBox.BoxTypeFree.SHARE, 300, "free_coin_share");
        freeBox(p, "Rate", FreeBox.BoxTypeFree.RATE, 0, "free_coin_rate");
        button("CloseFreeCoins", p, f.ClickCloseMe);
        return p;
    }

    static void freeBox(GameObject p, string n, FreeBox.BoxTypeFree type, int coins, string key)
    {
        var b = ui<FreeBox>(n + "Box", p);
        b.boxType = type;
        b.rewardCoin = coins;
        b.actionKey = key;
        // The claim button carries the bare name, for example Like inside the box LikeBox.
        b.claimButton = button(n, b.gameObject, b.ClickAction);
    }

    static GameObject accountPanel(GameObject canvas)
    {
        var p = panel("AccountPanel", canvas);
        var a = p.AddComponent<AccountGUI>();
        // Three input fields, named Username, Password and Email for the type command.
        a.usernameInput = ui<InputField>("Username", p);
        a.passwordInput = ui<InputField>("Password", p);
        a.emailInput = ui<InputField>("Email", p);
        a.infoTxt = text("AccountInfo", p);
        a.txtCoin = text("AccountCoins", p);
        a.txtShuriken = text("AccountShurikens", p);
        button("Register", p, a.ClickRegister);
        button("Login", p, a.ClickLogin);
        button("Logout", p, a.ClickLogout);
        button("Save", p, a.ClickSave);
        button("Restore", p, a.ClickRestore);
        button("CloseAccount", p, () => p.SetActive(false));
        return p;
    }

    // ---------------------------------------------------------------- StageSelect

    static void StageSelect()
    {
        // The account manager that common returns goes unused here.
        common();
        var canvas = ui("StageCanvas", null);
        var s = canvas.AddComponent<StageCanvasHandler>();
        s.backgroundImg = ui<Image>("Background", canvas);
        s.titleInfo = text("World", canvas);
        // Two worlds of six stages each, with stageIndex running 0 to 11 across both. World 2's
        // third button is Stage9 with index 8. StageButton and its Button share one object.
        s.worlds = new GameObject[2];
        for (int w = 0; w < s.worlds.Length; w++)
        {
            s.worlds[w] = ui("World" + (w + 1), canvas);
            for (int i = 0; i < 6; i++)
            {
                int index = w * 6 + i;
                var go = ui("Stage" + (index + 1), s.worlds[w]);
                var stage = go.AddComponent<StageButton>();
                stage.stageIndex = index;
                go.AddComponent<Button>().onClick.AddListener(stage.ClickStage);
            }
        }
        s.preButton = button("PrevWorld", canvas, s.ClickPreviousWorld).gameObject;
        s.nextButton = button("NextWorld", canvas, s.ClickNextWorld).gameObject;
        button("Back", canvas, s.ClickBack);
    }

    // ---------------------------------------------------------------- Game and Tutorial

    static void Play(bool tutorial)
    {
        common();
        // Everything under this inactive root is a template that doesn't run itself.
        var prefabs = off(obj("Prefabs"));

        var fx = obj("EffectManager").AddComponent<EffectManager>();
        fx.floodEffect = obj("Flood", prefabs);
        fx.floodEffectSmall = obj("FloodSmall", prefabs);
        fx.explosionEffect = obj("Explosion", prefabs);
        fx.explosionEffectBig = obj("BigExplosion", prefabs);
        fx.weaponHit = obj("WeaponHit", prefabs);

        // Arrows and fireballs both fly at speed 6; an arrow deals 5 damage and a fireball 10.
        var arrow = enemyBullet("Arrow", prefabs, 6, 5);
        var fireball = enemyBullet("Fireball", prefabs, 6, 10);
        var slash = obj("EnemySlash", prefabs);
        box(slash, 1.5f, 2);
        slash.AddComponent<EnemySwordWeapon>().damage = 10;
        var enemies = obj("EnemyManager").AddComponent<EnemyManager>();
        // Archer tiers use levels 0 to 2, and the two flyers, levels 3 and 4, are Archer scripts
        // too. Health 7, 14 and 21 gives coin values 2, 3 and 4 through 1 + health / 7.
        enemies.archerPrefabs = new Enemy[] { archer("Archer1", prefabs, 0, arrow, 7), archer("Archer2", prefabs, 1, arrow, 14), archer("Archer3", prefabs, 2, arrow, 21) };
        enemies.standManPrefabs = new Enemy[] { swordMan("SwordMan1", prefabs, slash, 7), swordMan("SwordMan2", prefabs, slash, 14), swordMan("SwordMan3", prefabs, slash, 21) };
        enemies.flyingPrefabs = new Enemy[] { archer("Flyer1", prefabs, 3, fireball, 7), archer("Flyer2", prefabs, 4, fireball, 14) };

        var game = obj("GameManager").AddComponent<GameManager>();
        // Health 60, 80 and 100 with loop timers 1.5, 2 and 2.5; only the third, a Boss3, has
        // fireAfterAutoMoving set.
        game.BossPrefabs = new GameObject[] { boss<Boss>("Boss", prefabs, 60, 1.5f, fireball), boss<Boss1>("Boss1", prefabs, 80, 2f, fireball), boss<Boss3>("Boss3", prefabs, 100, 2.5f, fireball) };
        game.BossPrefabs[2].GetComponent<Boss3>().fireAfterAutoMoving = true;
        // hero reads the weapons field that common set a few steps earlier in this call.
        game.playerPrefabs = new[] { hero(prefabs) };
        game.stages = stageSettings(prefabs);

        // Enemy spots are x offsets from the platform's left end; NeedMore sits at x 20 on every
        // 40-wide template.
        var plain1 = platform("Plain1", prefabs, 40, 20, new float[] { 10, 16, 23, 30, 37 });
        var plain2 = platform("Plain2", prefabs, 40, 20, new float[] { 8, 14, 20, 27, 33, 38 });
        var wall = platform("Wall", prefabs, 40, 20, new float[] { 8, 14, 20, 26, 31 });
        var w = obj("WallBlock", wall, 36, 1.81f); // 2.5 high: a short hop slides on it, a full jump clears it
        box(w, 1, 2.5f, false);
        var hole = platform("Hole", prefabs, 40, 20, new float[] { 8, 14, 20, 35, 38 }, 28, 32); // a jump crosses it
        if (tutorial)
        {
            var tut = obj("PlatformManager").AddComponent<PlatformManagerTut>();
            tut.platformBackgroundPrefabs = new[] { plain1, plain2 };
            tut.savedBgs = new GameObject[2];
            // Built directly in the scene rather than under Prefabs, so it is active, with one
            // enemy spot at x 20; the second saved slot stays null.
            tut.savedBgs[0] = platform("FirstPlatform", null, 40, 20, new float[] { 20 });
        }
        else
        {
            var platforms = obj("PlatformManager").AddComponent<PlatformManager>();
            platforms.platformBackgroundPrefabs = new[] { plain1, plain2, wall, hole };
            // Both saved slots start null in the game scene.
            platforms.savedBgs = new GameObject[2];
            // 110 wide: about 20 s of running before the first platform with a wall or a hole.
            platforms.starterPlatformPrefabs = new[] { platform("Starter", prefabs, 110, 66, new float[] { 60 }) };
        }

        var cam = obj("Camera");
        cam.AddComponent<PlayerCamera>();
        // Two 30-high trigger strips, children of the camera, 12 and 14 units ahead of it and
        // tagged end_of_weapon and end_of_weapon2.
        var end = obj("EndOfWeapon", cam, 12, 0);
        end.tag = "end_of_weapon";
        box(end, 1, 30);
        var end2 = obj("EndOfWeapon2", cam, 14, 0);
        end2.tag = "end_of_weapon2";
        box(end2, 1, 30);

        // A 200-wide trigger at y -10, well below the ground top at -4.2.
        var deadLine = obj("DeadLine", null, 0, -10);
        box(deadLine, 200, 2);
        deadLine.AddComponent<DeadLine>();

        var rain = obj("Rain").AddComponent<RainingBackground>();
        // The raindrop template lives under Prefabs; its speed ranges from 0.05 to 0.15.
        rain.rainPrefab = obj("RainDrop", prefabs);
        var drop = rain.rainPrefab.AddComponent<RainElement>();
        drop.speedMin = 0.05f;
        drop.speedMax = 0.15f;

        gameCanvas(game, tutorial);
    }

    static void gameCanvas(GameManager game, bool tutorial)
    {
        var canvas = ui("GameCanvas", null);
        var handler = canvas.AddComponent<GameCanvasHandler>();

        var hud = ui("Hud", canvas);
        var score = hud.AddComponent<ScoreManager>();
        score.txtCoin = text("Coins", hud, "0");
        score.txtMeter = text("Meter", hud);
        score.txtVIP = text("VIP", hud);
        score.txtLevelIntro = text("LevelIntro", hud);
        // The hit and combo signals get bare Animators, and their count texts are children of
        // them.
        score.hitSignal = ui("HitSignal", hud);
        score.hitSignal.AddComponent<Animator>();
        score.txtHit = text("Hits", score.hitSignal);
        score.comboSignal = ui("ComboSignal", hud);
        score.comboSignal.AddComponent<Animator>();
        score.txtCombo = text("Combo", score.comboSignal);
        var power = hud.AddComponent<PowerManager>();
        power.lifeBar = ui<Image>("LifeBar", hud);
        power.powerBar = ui<Image>("PowerBar", hud);
        power.txtShuriken = text("Shurikens", hud);
        // The boss health panel starts inactive, and its bar is inside it.
        power.bossHealthPanel = ui("BossHealth", hud, false);
        power.bossHealthBar = ui<Image>("BossHealthBar", power.bossHealthPanel);
        button("Pause", canvas, handler.ClickPause);

        var pad = ui("Controller", canvas);
        var input = pad.AddComponent<ControllerInput>();
        // ControllerInput keeps the button objects, which the tutorial reuses below.
        input.jumpButton = button("Jump", pad, input.ClickJump).gameObject;
        input.swordButton = button("Sword", pad, input.ClickSword).gameObject;
        input.shurikenButton = button("Shuriken", pad, input.ClickShuriken).gameObject;
        input.skill1Button = button("Skill1", pad, input.ClickSkill1).gameObject;
        input.skill2Button = button("Skill2", pad, input.ClickSkill2).gameObject;
        input.skill3Button = button("Skill3", pad, input.ClickSkill3).gameObject;

        var share = panel("SharePanel", canvas);
        var shareUI = share.AddComponent<ShareUI>();
        shareUI.infoTxt = text("ShareInfo", share);
        var action = button("Share", share, shareUI.ClickAction);
        shareUI.actionTxt = text("ShareLabel", action.gameObject);
        button("Skip", share, shareUI.ClickCloseMe);
        handler.sharePanel = share;
        handler.optionPanel = optionPanel(canvas, true);
        handler.confirmBoxPanel = confirmBox(canvas);
        // The mission panel goes to GameManager here, not to the canvas handler.
        game.missionPanel = missionPanel(canvas);

        var panelScore = panel("ScorePanel", canvas);
        var s = panelScore.AddComponent<ScorePanelUI>();
        s.txtResult = text("Result", panelScore);
        s.txtMeter = text("RunMeter", panelScore);
        s.txtKill = text("RunKills", panelScore);
        s.txtCoin = text("RunCoins", panelScore);
        s.txtBestRun = text("BestRun", panelScore);
        s.txtTotalCoin = text("TotalCoins", panelScore);
        button("Replay", panelScore, s.ClickReplay);
        button("Menu", panelScore, s.ClickHome);
        game.scorePanel = panelScore;

        if (!tutorial) return;
        // The tutorial shows ControllerInput's buttons one step at a time; skill 3 is not taught.
        off(input.skill3Button);
        var tm = ui<TutorialManager>("Tutorial", canvas);
        tm.infoText = text("Instruction", tm.gameObject);
        tm.coolText = text("Cool", tm.gameObject);
        tm.coolTextStrings = new[] { "COOL!", "GREAT!", "AWESOME!", "NICE!" };
        tm.instructionStrings = new[]
        {
            "Tap JUMP to jump",
            "Tap JUMP again in the air to double jump",
            "Tap SWORD to cut the enemy",
            "Tap SHURIKEN to throw a shuriken",
            "Tap BOMB (Skill1) to throw a light ball",
            "Tap BLADE (Skill2) to spin through everything",
            "Well done! Tap NEXT to play",
        };
        // The trap sits at y 20, far above the running line, with a 1 by 10 trigger.
        var trap = obj("Trap", null, 0, 20);
        box(trap, 1, 10);
        trap.AddComponent<TutorialTrap>();
        tm.tutTrap = trap;
        tm.jumpButton = input.jumpButton;
        tm.buttonSword = input.swordButton;
        tm.buttonShuriken = input.shurikenButton;
        tm.buttonBomb = input.skill1Button;
        tm.buttonBlade = input.skill2Button;
        // Each taught button gets a TutorialTextEffect; Skill3, turned off above, gets none.
        foreach (var b in new[] { tm.jumpButton, tm.buttonSword, tm.buttonShuriken, tm.buttonBomb, tm.buttonBlade })
            b.AddComponent<TutorialTextEffect>();
        tm.nextButton = button("Next", tm.gameObject, tm.ClickNext).gameObject;
    }

    // ---------------------------------------------------------------- prefabs

    static Player hero(GameObject prefabs)
    {
        // At (0, -3) the 2-high solid box puts the feet at -4, 0.2 above the ground's top at -4.2.
        var go = obj("Hero", prefabs, 0, -3);
        go.tag = "Player";
        box(go, 1, 2, false);
        go.AddComponent<Controller2D>();
        go.AddComponent<Animator>();
        var p = go.AddComponent<Player>();
        p.soundFx = go.AddComponent<AudioSource>();
        // Speed 6 and jumps of 1 to 3 units reaching the apex in 0.4 s, with at most two jumps
        // before landing.
        p.moveSpeed = 6;
        p.maxJumpHeight = 3;
        p.minJumpHeight = 1;
        p.timeToJumpApex = 0.4f;
        p.numberOfJumpMax = 2;
        p.wallJumpClimb = new Vector2(7.5f, 16);
        p.wallJumpOff = new Vector2(8.5f, 7);
        p.wallLeap = new Vector2(18, 17);
        p.allowMeleeAttack = p.allowRangeAttack = p.allowSlideWall = true;

        var sprite = obj("Sprite", go); // positive x scale: facing right
        p.playerSpriteObject = sprite.transform;
        p.playerImage = obj("Image", sprite);
        p.firePoint = obj("FirePoint", sprite, 0.8f, 0.2f).transform;
        // A 2.5 square centered 1.25 ahead, so the sword reaches from the hero's center to 2.5 in
        // front of it.
        p.swordRangeArea = obj("SwordRange", sprite, 1.25f, 0);
        p.swordRangeArea.tag = "ninja_weapon_sword";
        box(p.swordRangeArea, 2.5f, 2.5f);
        // The wall-slide effects and the spin object start inactive.
        p.slideWallEffectRight = off(obj("SlideWallRight", go, 0.5f, 0));
        p.slideWallEffectLeft = off(obj("SlideWallLeft", go, -0.5f, 0));
        p.ninjaRotationObject = off(obj("Spin", go));

        // One prefab per two levels, up to the top level.
        p.dartPrefabs = new NinjaBullet[weapons.getTopLevel(2) / 2 + 1];
        // A top level of 5 gives 5 / 2 + 1 = 3 shuriken prefabs of size 0.5, 0.6 and 0.7.
        for (int i = 0; i < p.dartPrefabs.Length; i++)
            p.dartPrefabs[i] = ninjaBullet("Shuriken" + i, prefabs, "ninja_weapon_shuriken", 15, 0.5f + 0.1f * i);
        p.LightBallPrefabs = new NinjaBullet[weapons.getTopLevel(3) / 2 + 1];
        for (int i = 0; i < p.LightBallPrefabs.Length; i++)
            p.LightBallPrefabs[i] = ninjaBullet("LightBall" + i, prefabs, "ninja_weapon_skill1", 12, 1 + 0.2f * i);
        // Skill 3 has a single prefab of size 3; the second sword slash is a 1.5 box flying at 15.
        p.dragonRecallPrefabs = new[] { ninjaBullet("DragonRecall", prefabs, "ninja_weapon_skill3", 12, 3) };
        p.swordSecondSlashPrefab = ninjaBullet("SecondSlash", prefabs, "ninja_weapon_sword2", 15, 1.5f);
        return p;
    }

    static NinjaBullet ninjaBullet(string name, GameObject prefabs, string tag, float speed, float size)
    {
        var go = obj(name, prefabs);
        go.tag = tag;
        // A square trigger of side size; the tag names the weapon kind.
        box(go, size, size);
        var b = go.AddComponent<NinjaBullet>();
        b.speed = speed;
        // AutoDestroy is given 3 seconds on every ninja bullet.
        go.AddComponent<AutoDestroy>().destroyAfterTime = 3;
        return b;
    }

    static EnemyBullet enemyBullet(string name, GameObject prefabs, float speed, int damage)
    {
        var go = obj(name, prefabs);
        // A 0.6 by 0.3 trigger for every enemy bullet.
        box(go, 0.6f, 0.3f);
        var b = go.AddComponent<EnemyBullet>();
        b.speed = speed;
        b.damage = damage;
        go.AddComponent<AutoDestroy>().destroyAfterTime = 8; // misses fly off the screen
        return b;
    }

    static T enemy<T>(string name, GameObject prefabs, int health, float attackX, bool flyer = false) where T : Enemy
    {
        var go = obj(name, prefabs);
        // A flyer's 1 by 2 box is centered on it. A ground enemy's 4.2-high box, shifted down 1.1,
        // spans from 3.2 below the root to 1.0 above it.
        if (flyer) box(go, 1, 2);
        else box(go, 1, 4.2f, true, 0, -1.1f); // feet 3.2 below the root
        go.AddComponent<Animator>();
        var e = go.AddComponent<T>();
        e.health = health;
        // Integer division: health 20 would give 1 + 2 = 3 coins.
        e.coinValue = 1 + health / 7;
        // The attack point is at y 0 for flyers and 2.5 below the root for ground enemies.
        e.attackPoint = obj("AttackPoint", go, attackX, flyer ? 0 : -2.5f).transform;
        return e;
    }

    // Archers stand on the ground; flyers (level 3 and up) are placed in the air by EnemyManager.
    static Enemy archer(string name, GameObject prefabs, int level, EnemyBullet bullet, int health)
    {
        // Levels 3 and up are built as flyers, with the smaller, centered box.
        var a = enemy<Archer>(name, prefabs, health, -0.6f, level >= 3);
        a.archerLevel = level;
        a.bulletPrefab = bullet;
        a.firePerSecond = 1.5f;
        // Ground archers look 8 ahead and flyers 10; all fire 1.5 per second.
        a.aheadAttackDistance = level < 3 ? 8 : 10;
        if (level >= 3) a.gameObject.AddComponent<AutoDestroy>().destroyAfterTime = 20; // flyers left behind
        return a;
    }

    static Enemy swordMan(string name, GameObject prefabs, GameObject slash, int health)
    {
        // Sword men get their attack point 1 unit behind the root in x, and share one slash
        // template.
        var s = enemy<EnemySword>(name, prefabs, health, -1f);
        s.attackRangePrefab = slash;
        return s;
    }

    static GameObject boss<T>(string name, GameObject prefabs, int health, float loopTimer, EnemyBullet fire) where T : Boss
    {
        // Bosses start at y 2 with a 2.5 square trigger. Their three attack points sit 1.5 to the
        // left, at 0 and at ±0.6 in height.
        var go = obj(name, prefabs, 0, 2);
        box(go, 2.5f, 2.5f);
        var b = go.AddComponent<T>();
        b.anim = go.AddComponent<Animator>();
        b.attackPoint = obj("AttackPoint", go, -1.5f, 0).transform;
        b.attackPoint1 = obj("AttackPoint1", go, -1.5f, 0.6f).transform;
        b.attackPoint2 = obj("AttackPoint2", go, -1.5f, -0.6f).transform;
        b.firePrefab = fire;
        b.health = health;
        b.loopTimer = loopTimer;
        b.isFiringLoop = true;
        return go;
    }

    static StageSetting[] stageSettings(GameObject prefabs)
    {
        var stages = new StageSetting[12];
        for (int i = 0; i < stages.Length; i++)
        {
            var s = obj("StageSetting" + (i + 1), prefabs).AddComponent<StageSetting>();
            // Stages 0 to 2 have boss i alone, stages 3 to 8 two consecutive bosses (stage 4 gives
            // {1, 2}, stage 8 gives {2, 0}), and stages 9 to 11 all three.
            s.bossIndexes = i < 3 ? new[] { i } : i < 9 ? new[] { i % 3, (i + 1) % 3 } : new[] { 0, 1, 2 };
            // Platforms 0 and 1 are the plain ones, 2 the wall and 3 the hole, so walls come from
            // stage 3 and holes from stage 6.
            s.platformIndexes = i < 2 ? new[] { 0, 1 } : i < 5 ? new[] { 0, 1, 2 } : new[] { 0, 1, 2, 3 };
            s.flyEnemyIndexes = i < 6 ? new[] { 0 } : new[] { 0, 1 };
            s.enemyArcherIndexes = s.enemyStandIndexes = i < 4 ? new[] { 0 } : i < 8 ? new[] { 0, 1 } : new[] { 0, 1, 2 };
            // Enemies per platform: 3 for stages 1 to 4, 4 for 5 to 8 and 5 for 9 to 12. The boss
            // shows at 100 meters on stage 1, rising by 20 to 320 on stage 12. Each background
            // index covers three stages, 0 to 3.
            s.numberOfEnemiesPerPlatform = 3 + i / 4;
            s.meterBossShow = 100 + 20 * i;
            s.startFlyEnemy = 5;
            s.repeatFlyEnemy = i < 6 ? 5 : 3;
            s.backgroundIndex = i / 3;
            stages[i] = s;
        }
        return stages;
    }

    /// <summary>
    /// A platform of the given width, root at its left end; ground's top at local y 0.56 (world -4.2),
    /// enemy spots standing on it, the next platform's point at the right end and a NeedMoreBackground
    /// at needAt. A hole from holeFrom to holeTo splits the ground in two.
    /// </summary>
    static GameObject platform(string name, GameObject parent, float width, float needAt, float[] enemyXs, float holeFrom = -1, float holeTo = -1)
    {
        // The position is relative to the parent when one is given, and world when it is null.
        // Ground centered at local y -0.44 and 2 high has its top at 0.56, which is world -4.76 +
        // 0.56 = -4.2.
        var go = obj(name, parent, -7.8f, -4.76f);
        var bg = go.AddComponent<PlatformBackground>();
        // The default holeFrom of -1 means no hole.
        if (holeFrom < 0)
        {
            // Centered at width / 2, so the ground spans x 0 to width.
            box(obj("Ground", go, width / 2, -0.44f), width, 2, false);
        }
        else
        {
            // With a hole from 28 to 32 on width 40, Ground is 28 wide centered at 14 (0 to 28),
            // and Ground2 is 8 wide centered at 36 (32 to 40).
            box(obj("Ground", go, holeFrom / 2, -0.44f), holeFrom, 2, false);
            box(obj("Ground2", go, (holeTo + width) / 2, -0.44f), width - holeTo, 2, false);
        }
        // The next platform's point is at the right end, at the root's height.
        bg.nextPoint = obj("NextPoint", go, width, 0).transform;
        bg.enemyPos = new Transform[enemyXs.Length];
        for (int i = 0; i < enemyXs.Length; i++)
            bg.enemyPos[i] = obj("EnemyPos" + i, go, enemyXs[i], 3.76f).transform;
        // Inactive 2 by 16 trigger at local y 4.76, which is world 0, so it spans from -8 to 8 in
        // height.
        var more = off(obj("NeedMore", go, needAt, 4.76f));
        box(more, 2, 16);
        more.AddComponent<NeedMoreBackground>();
        bg.needMoreBgObject = more;
        return go;
    }
}
