/*
 * Builds the whole game scene in code. A root object is made inactive, then the controller, sound,
 * music, ad, stage and UI objects are created beneath it with their fields assigned, and only then
 * is the root activated. Unity holds back Awake on components of inactive objects, so each Awake
 * sees its references already set. The stage holds the fighter and bullet templates that
 * FightStage clones for each fight, and the canvas holds the panels that UIGameCanvas opens by
 * object name. Make and UI are the base factories, and Panel, Label and MakeButton are built on
 * UI.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The scene as the engine would load it: built under an inactive root, with every field wired,
/// then switched on. The stage, prefabs, animation clips and texts are scene data.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// A new scene; preferences from prefsFile (null: empty, in memory).
    /// </summary>
    public static void Load(string prefsFile)
    {
        EngineHost.Reset(prefsFile);
        GameObject root = new GameObject("Scene");
        // The root is deactivated before anything is added. Components added under it get no Awake
        // or OnEnable until the SetActive(true) at the end, and by then every reference below is
        // assigned.
        root.SetActive(false);

        GameObject ctrlGO = Make("GamePlayCtrl", root.transform);
        GamePlayCtrl ctrl = ctrlGO.AddComponent<GamePlayCtrl>();
        ctrl.SoundFXLib = ctrlGO.AddComponent<SoundFXLib>();
        ctrl.SoundFXLib.FXSource = ctrlGO.AddComponent<AudioSource>();
        ctrl.ParticleFXLib = ctrlGO.AddComponent<ParticleFXLib>();
        GameObject bgmGO = Make("BGMMgr", root.transform);
        // The music AudioSource is assigned in the same statement that adds BGMMgr, before the
        // root is active, so PlayBGM never meets an unset BGMSource.
        bgmGO.AddComponent<BGMMgr>().BGMSource = bgmGO.AddComponent<AudioSource>();
        Make("ADUtil", root.transform).AddComponent<ADUtil>();
        ctrl.FTStage = MakeStage(root.transform);
        MakeCanvas(root.transform);

        // Activating the root runs Awake on the components here in one pass. Hidden panels, the
        // Prefabs templates and other inactive children stay dormant until they are themselves
        // activated.
        root.SetActive(true);
    }

    static FightStage MakeStage(Transform parent)
    {
        FightStage stage = Make("Stage", parent).AddComponent<FightStage>();
        // Runtime receives the fighters and bullets that FightStage instantiates, and ClearFight
        // destroys its children before the next fight.
        stage.FightRuntimeParent = Make("Runtime", stage.transform).transform;
        stage.ParticleFXRuntimeParent = Make("FX", stage.transform).transform;

        // Six stand positions form a 3 by 2 grid. The column i % 3 gives x = -2, 0 or 2, and the
        // row gives y = -1 for the first three and -3 for the last three; for example, i = 5
        // (BottomRight) lands at (2, -3).
        string[] names = { "TopLeft", "TopMid", "TopRight", "BottomLeft", "BottomMid", "BottomRight" };
        StageStandPosition[] pos = new StageStandPosition[names.Length];
        for (int i = 0; i < pos.Length; i++)
        {
            pos[i] = Make(names[i], stage.transform, -2f + 2f * (i % 3), i < 3 ? -1f : -3f).AddComponent<StageStandPosition>();
        }
        for (int i = 0; i < pos.Length; i++)
        {
            // Links follow the grid and stop at its edges. For example, i = 4 (BottomMid) gets
            // pos[3] on the left, pos[5] on the right, pos[1] above and null below.
            pos[i].LinkLeft = i % 3 > 0 ? pos[i - 1] : null;
            pos[i].LinkRight = i % 3 < 2 ? pos[i + 1] : null;
            pos[i].LinkUp = i >= 3 ? pos[i - 3] : null;
            pos[i].LinkDown = i < 3 ? pos[i + 3] : null;
        }
        // pos[4] is BottomMid at (0, -3), where MakeFighters places each fight's player.
        stage.StartPosition = pos[4];
        // The patient stands at (-2.6, -1), just left of TopLeft and outside the grid.
        // MakeFighters finds it among the stage's children to reset its State.
        GameObject patient = Make("Patient", stage.transform, -2.6f, -1f);
        patient.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
        patient.AddComponent<Patient>();

        Transform prefabs = Make("Prefabs", stage.transform).transform;
        // The templates live under this inactive object, so their own Awake never runs: template
        // bullets start no LifeTime timer and template enemies never fire. The clones FightStage
        // makes under Runtime are active and do run it.
        prefabs.gameObject.SetActive(false);
        stage.PlayerPrefab = MakePlayer(prefabs);
        Bullet air = MakeBullet<Bullet>("EnemyBullet", prefabs, 1, 4f, Bullet.EPosType.Air);
        Bullet land = MakeBullet<Bullet>("EnemyLandBullet", prefabs, 1, 4f, Bullet.EPosType.Land);
        Bullet madMan = MakeBullet<BulletMadMan>("MadManBullet", prefabs, 1, 4f, Bullet.EPosType.Air);
        // The array index is level - 1, as MakeFighters reads it. Levels 1 to 5 get HP 2, 2, 3, 3
        // and 4, with air, land, air, MadMan and land bullets.
        stage.EnemyPrefabs = new Enemy[]
        {
            MakeEnemy(1, prefabs, 2, air),
            MakeEnemy(2, prefabs, 2, land),
            MakeEnemy(3, prefabs, 3, air),
            MakeEnemy(4, prefabs, 3, madMan),
            MakeEnemy(5, prefabs, 4, land)
        };
        // in front of the third boss: only the bottom right lane is open
        Transform shielded = stage.EnemyPrefabs[2].transform;
        // Offsets are relative to the enemy. At local y -1.8, the widths 0.4, 0.6 and 0.3 make the
        // shields span x -1.06 to -0.66, -0.3 to 0.3 and 0.9 to 1.2, all inside the enemy's
        // 2-unit-wide collider. Enemy.Awake on each clone points the NTF shield back at its own
        // enemy.
        MakeShield<ScalerShieldThing>("ScalerShield", shielded, -0.86f, 0.4f);
        MakeShield<NTFShieldThing>("NTFShield", shielded, 0f, 0.6f);
        MakeShield<ShieldThing>("Shield", shielded, 1.05f, 0.3f);
        return stage;
    }

    static Player MakePlayer(Transform prefabs)
    {
        GameObject go = Make("Player", prefabs);
        go.AddComponent<BoxCollider2D>();
        // Attack and Save each carry two events: Attack calls Shoot at 0.1 s and Save calls Save
        // at 0.2 s, and both then call DoActionStand at 0.3 or 0.4 s. Stand, Move and LayDown have
        // no events.
        go.AddComponent<Animator>().clips = new AnimationClip[]
        {
            Clip("Stand"), Clip("Move"), Clip("LayDown"),
            Clip("Attack", 0.1f, "Shoot", 0.3f, "DoActionStand"),
            Clip("Save", 0.2f, "Save", 0.4f, "DoActionStand")
        };
        Player player = go.AddComponent<Player>();
        player.RGDBody = go.AddComponent<Rigidbody2D>();
        player.SAnim = go.AddComponent<SpriteAnim>();
        go.AddComponent<PlayerInputCtrl>();
        player.SR = Make("Body", go.transform).AddComponent<SpriteRenderer>();
        player.AlcoholSR = Make("Alcohol", go.transform).AddComponent<SpriteRenderer>();
        // The alcohol overlay starts hidden.
        player.AlcoholSR.gameObject.SetActive(false);

        // The refill bar hangs 0.8 below the player. Program reports it as done once its object is
        // inactive.
        player.BulletFillBar = Make("FillBar", go.transform, 0f, -0.8f).AddComponent<SRHPBar>();
        player.BulletFillBar.BarBG = Make("BarBG", player.BulletFillBar.transform).AddComponent<SpriteRenderer>();
        player.BulletFillBar.BarBG.size = new Vector2(1.5f, 0.3f);
        player.BulletFillBar.BarVal = Make("BarVal", player.BulletFillBar.transform).AddComponent<SpriteRenderer>();

        // One light bullet template serves two guns: LightGun with count 1 and ShuanghuanglianGun
        // with count 2. HeavyGun's own bullet has attack 3. Player bullets fly at speed 10,
        // against 4 for enemy bullets, and the player starts with LightGun.
        Bullet light = MakeBullet<Bullet>("PlayerBullet", prefabs, 1, 10f, Bullet.EPosType.Air);
        player.LightGun = MakeGun("LightGun", go.transform, light, 1);
        player.HeavyGun = MakeGun("HeavyGun", go.transform, MakeBullet<Bullet>("HeavyBullet", prefabs, 3, 10f, Bullet.EPosType.Air), 1);
        player.ShuanghuanglianGun = MakeGun("ShuanghuanglianGun", go.transform, light, 2);
        player.UsingGun = player.LightGun;
        return player;
    }

    /// <summary>
    /// Reads the events as pairs of time and function name, so Clip("Attack", 0.1f, "Shoot") yields
    /// one event at 0.1 s calling Shoot. An odd last argument is dropped by the integer division. A
    /// time passed as an int, such as 1 instead of 1f, throws InvalidCastException when the cast
    /// unboxes it.
    /// </summary>
    static AnimationClip Clip(string name, params object[] events)
    {
        AnimationClip clip = new AnimationClip();
        clip.name = name;
        clip.events = Enumerable.Range(0, events.Length / 2)
            .Select(i => new AnimationEvent { time = (float)events[2 * i], functionName = (string)events[2 * i + 1] }).ToArray();
        return clip;
    }

    static Gun MakeGun(string name, Transform player, Bullet bullet, int count)
    {
        // above the player's collider
        Gun gun = Make(name, player, 0f, 0.8f).AddComponent<Gun>();
        gun.BulletPrefab = bullet;
        gun.BulletCount = count;
        return gun;
    }

    /// <summary>
    /// The method is generic over the bullet subclass, so a BulletMadMan template gets the same
    /// stats setup. Every bullet gets a 0.3 square collider.
    /// </summary>
    static T MakeBullet<T>(string name, Transform prefabs, int att, float speed, Bullet.EPosType posType) where T : Bullet
    {
        GameObject go = Make(name, prefabs);
        go.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
        T bullet = go.AddComponent<T>();
        bullet.Att = att;
        bullet.Speed = speed;
        bullet.PosType = posType;
        return bullet;
    }

    static Enemy MakeEnemy(int level, Transform prefabs, int hp, Bullet bullet)
    {
        // The enemy is placed 4 above the Prefabs origin, and its 2 by 2 collider spans local y 3
        // to 5 around that point.
        GameObject go = Make("Enemy" + level, prefabs, 0f, 4f);
        go.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
        Enemy enemy = go.AddComponent<Enemy>();
        enemy.HPMax = hp;
        enemy.BulletPrefab = bullet;
        // below the shields
        enemy.FirePoint = Make("FirePoint", go.transform, 0f, -3f).transform;
        return enemy;
    }

    static void MakeShield<T>(string name, Transform enemy, float x, float width) where T : ShieldThing
    {
        // With height 0.4 at local y -1.8, each shield covers y -2.0 to -1.6 below the enemy's
        // center. T picks which shield behaviour is added.
        GameObject go = Make(name, enemy, x, -1.8f);
        go.AddComponent<BoxCollider2D>().size = new Vector2(width, 0.4f);
        go.AddComponent<T>();
    }

    /// <summary>
    /// Panels made with Panel start hidden. UIPanelMain is made with UI instead, so it is the panel
    /// shown at start.
    /// </summary>
    static void MakeCanvas(Transform parent)
    {
        UIGameCanvas canvas = UI("UIGameCanvas", parent).AddComponent<UIGameCanvas>();
        Transform c = canvas.transform;
        // One handler is shared by the game-over, donate and credits back buttons. It captures
        // canvas and opens UIPanelMain by name, so that object's name must stay as created below.
        UnityAction toMenu = () => canvas.OpenPanelByGOName("UIPanelMain");

        UIPanelMain main = UI("UIPanelMain", c).AddComponent<UIPanelMain>();
        main.BigTitleGO = UI("BigTitle", main.transform);
        main.ImgHead = UI("ImgHead", main.BigTitleGO.transform).AddComponent<Image>();
        main.ImgTitle = UI("ImgTitle", main.BigTitleGO.transform).AddComponent<Image>();
        main.BtnTapContinue = MakeButton("BtnTapContinue", main.transform, main.TapOnBigTitle, "点击屏幕继续");
        main.MenuGO = UI("Menu", main.transform);
        // The start button gets an empty label so that a Text child exists, and that first Text is
        // kept for UIPanelMain. A null label would create no Text, and [0] would throw.
        main.TxtMenuStartGame = MakeButton("BtnStartGame", main.MenuGO.transform, main.StartOrContinueGame, "").GetComponentsInChildren<Text>(true)[0];
        MakeButton("BtnDonate", main.MenuGO.transform, main.OpenDonatePanel, "捐助");
        MakeButton("BtnCredits", main.MenuGO.transform, main.OpenCredits, "制作人员");
        GameObject vibration = UI("ToggleVibration", main.MenuGO.transform);
        // The Toggle sits on the same object as UIToggleVibration.
        vibration.AddComponent<UIToggleVibration>().ToggleCmplt = vibration.AddComponent<Toggle>();
        Label("Label", vibration.transform, "震动");
        main.TxtVersion = Label("TxtVersion", main.transform, "");

        UIPanelGamePlay play = Panel<UIPanelGamePlay>("UIPanelGamePlay", c);
        canvas.PanelGamePlay = play;
        play.TxtMoney = Label("TxtMoney", play.transform, "");
        play.TxtPlayTimeSec = Label("TxtPlayTimeSec", play.transform, "");
        play.PlayerHPBar = UI("PlayerHPBar", play.transform).AddComponent<UIHPHeartBar>();
        play.PlayerHPBar.HeartTmplt = UI("Heart", play.PlayerHPBar.transform).AddComponent<Image>();
        // Heart and Item are hidden templates. The HP bar also takes both heart sprites from
        // Resources/UI, and Resources.Load returns null for a missing one.
        play.PlayerHPBar.HeartTmplt.gameObject.SetActive(false);
        play.PlayerHPBar.HeartFull = Resources.Load<Sprite>("UI/Heart");
        play.PlayerHPBar.HeartLost = Resources.Load<Sprite>("UI/HeartLost");
        play.EnemyHPSlider = UI("EnemyHPSlider", play.transform).AddComponent<Slider>();
        play.LevelTip = Label("LevelTip", play.transform, "");
        play.ImgFlash = UI("ImgFlash", play.transform).AddComponent<Image>();
        play.ItemTmplt = UI("Item", play.transform).AddComponent<Image>();
        play.ItemTmplt.gameObject.SetActive(false);
        play.GLGLine1 = UI("GLGLine1", play.transform).AddComponent<GridLayoutGroup>();
        play.GLGLine2 = UI("GLGLine2", play.transform).AddComponent<GridLayoutGroup>();
        play.TxtBeiKengLe = Label("TxtBeiKengLe", play.transform, "被坑了");
        // A null label leaves the pause button with no Text child, so Report lists it only as
        // [BtnPause].
        MakeButton("BtnPause", play.transform, play.OpenPausePanel, null);

        UIPanelPause pause = Panel<UIPanelPause>("UIPanelPause", c);
        Label("Title", pause.transform, "暂停");
        MakeButton("BtnResume", pause.transform, pause.ResumeGamePlay, "继续");
        MakeButton("BtnRestart", pause.transform, pause.RestartFight, "重新开始");
        MakeButton("BtnMenu", pause.transform, pause.ReturnToMainMenu, "主菜单");

        UIPanelGameOver over = Panel<UIPanelGameOver>("UIPanelGameOver", c);
        canvas.PanelGameOver = over;
        Label("Title", over.transform, "游戏结束");
        over.TxtDeadBy = Label("TxtDeadBy", over.transform, "");
        MakeButton("BtnBackToMenu", over.transform, toMenu, "返回主菜单");

        canvas.PanelShop = MakeShop(c);

        // The donate panel has no script of its own, so it is a plain UIPanel, and its one way
        // back is toMenu.
        Transform donate = Panel<UIPanel>("UIPanelDonate", c).transform;
        Label("Text", donate, "感谢你的支持！");
        MakeButton("BtnBack", donate, toMenu, "返回");
        canvas.CreditControl = Panel<CreditControl>("UIPanelCredits", c);
        Label("Text", canvas.CreditControl.transform, "制作人员名单");
        MakeButton("BtnBack", canvas.CreditControl.transform, toMenu, "返回");

        MakeStory(c);

        UITutorialCtrl tutorial = UI("UITutorial", c).AddComponent<UITutorialCtrl>();
        UITutorialPanel move = UI("TutorialMove", tutorial.transform).AddComponent<UITutorialPanel>();
        // The move tutorial starts hidden. Its OK button is handed to the countdown tip as the
        // object shown when the countdown ends.
        move.gameObject.SetActive(false);
        Label("Text", move.transform, "滑动屏幕移动，点击屏幕射击");
        move.CountDownTip = UI("CountDown", move.transform).AddComponent<UICountDownTip>();
        move.CountDownTip.Progress = UI("Progress", move.CountDownTip.transform).AddComponent<Image>();
        move.CountDownTip.OnCountDownEndShow = MakeButton("BtnTutorialOK", move.transform, move.ClosePanel, "知道了").gameObject;

        canvas.Alert = UI("UIAlert", c).AddComponent<UIAlert>();
        canvas.Alert.AlertInfo = Label("AlertInfo", canvas.Alert.transform, "");
        // The alert stays hidden until something activates it, and AlertInfo is its text.
        canvas.Alert.gameObject.SetActive(false);
    }

    static UIPanelShop MakeShop(Transform c)
    {
        UIPanelShop shop = Panel<UIPanelShop>("UIPanelShop", c);
        shop.ShopSpriteGO = UI("ShopSprite", shop.transform);
        Label("Text", shop.ShopSpriteGO.transform, "欢迎光临");
        shop.ShopTrumpGO = UI("ShopTrump", shop.transform);
        shop.MoneyTotalVal = Label("MoneyTotalVal", shop.transform, "");

        Transform tabs = UI("Tabs", shop.transform).transform;
        tabs.gameObject.AddComponent<UITabGroup>();
        GameObject info = UI("InfoArea", shop.transform);
        Image icon = UI("ImgIcon", info.transform).AddComponent<Image>();
        Text title = Label("TxtTitle", info.transform, "");
        Text desc = Label("TxtDesc", info.transform, "");
        Text price = Label("TxtPrice", info.transform, "");
        // This button gets no click handler and no label. Instead it gets two child labels, for
        // the can-buy and cannot-buy states.
        Button purchase = MakeButton("BtnPurchase", info.transform, null, null);
        GameObject canPurchase = Label("CanPurchase", purchase.transform, "购买").gameObject;
        GameObject canNotPurchase = Label("CanNotPurchase", purchase.transform, "金钱不足").gameObject;
        // AlreadyHas hangs off the info area, not off the purchase button.
        GameObject alreadyHas = Label("AlreadyHas", info.transform, "已拥有").gameObject;
        // There is one tab per EItemDefine value, named Tab plus the value's name. Each tab has
        // its own icon, price, border and owned mark, but every tab points at the one info area,
        // purchase button and state labels built above.
        foreach (GameShop.EItemDefine item in System.Enum.GetValues(typeof(GameShop.EItemDefine)))
        {
            GameObject tabGO = UI("Tab" + item, tabs);
            ShopItemTabButton tab = tabGO.AddComponent<ShopItemTabButton>();
            tabGO.AddComponent<Button>().onClick.AddListener(tab.Select);
            tab.ItemName = item;
            tab.TabImgIcon = UI("Icon", tabGO.transform).AddComponent<Image>();
            tab.TabTxtPrice = Label("Price", tabGO.transform, "");
            tab.OnSelectBorder = UI("Selected", tabGO.transform).AddComponent<Image>();
            tab.DispAlreadyHad = Label("Owned", tabGO.transform, "已拥有").gameObject;
            tab.GOInfoDispArea = info;
            tab.ImgIcon = icon;
            tab.TxtTitle = title;
            tab.TxtDesc = desc;
            tab.TxtPrice = price;
            tab.BtnPurchase = purchase;
            tab.GOCanPurchase = canPurchase;
            tab.GOCanNotPurchase = canNotPurchase;
            tab.GOAlreadyHas = alreadyHas;
        }
        MakeButton("BtnLeaveAndFight", shop.transform, shop.LeaveAndFight, "出发");
        return shop;
    }

    static void MakeStory(Transform c)
    {
        StoryDirector story = Panel<UIPanel>("UIPanelStory", c).gameObject.AddComponent<StoryDirector>();
        // The array has eight slots indexed by story number, but the loop fills only 3, 5 and 7
        // (idx = 3 + 2 * s for s = 0, 1 and 2). The other five stay null.
        story.StoryScenes = new StoryUIThings[8];
        string[][] lines =
        {
            new string[] { "护士：它又变强了，还带着护盾！", "医生：找到护盾的空隙再开火。" },
            new string[] { "病人：救救我……", "护士：小心，它已经疯了！", "医生：别让它从背后偷袭。" },
            new string[] { "医生：这是最后一战。", "护士：不要逃，我们一起上！" }
        };
        for (int s = 0; s < lines.Length; s++)
        {
            int idx = 3 + 2 * s;
            StoryUIThings scene = UI("Story" + idx, story.transform).AddComponent<StoryUIThings>();
            scene.gameObject.SetActive(false);
            story.StoryScenes[idx] = scene;
            for (int i = 0; i < lines[s].Length; i++)
            {
                // Each line is its own Text child, named Step0, Step1 and so on, with an Arrow
                // marker under it.
                Text step = Label("Step" + i, scene.transform, lines[s][i]);
                UI("Arrow", step.transform).AddComponent<UIConversationEndTip>();
            }
        }
        // With a null label the next button has no text; its click calls
        // StoryDirector.PlayNextStep.
        MakeButton("BtnStoryNext", story.transform, story.PlayNextStep, null);
    }

    /// <summary>
    /// SetParent keeps the world position, but localPosition is set right after it, so x and y
    /// always end up as offsets from the parent, with z at 0.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x = 0f, float y = 0f)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    static GameObject UI(string name, Transform parent)
    {
        // The object is created with a RectTransform from the start, and its position is left as
        // created.
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent);
        return go;
    }

    static T Panel<T>(string name, Transform canvas) where T : UIPanel
    {
        GameObject go = UI(name, canvas);
        // The object is deactivated before the component is added, so the panel's Awake waits
        // until the panel is first shown.
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text label = UI(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button MakeButton(string name, Transform parent, UnityAction click, string label)
    {
        Button button = UI(name, parent).AddComponent<Button>();
        // A null click adds no listener, and a null label adds no Text. An empty string still adds
        // a Text child, with no text in it.
        if (click != null)
        {
            button.onClick.AddListener(click);
        }
        if (label != null)
        {
            Label("Label", button.transform, label);
        }
        return button;
    }
}
