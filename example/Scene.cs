// The start's scene: builds in code the objects, components and serialized values that Unity would
// load from the game's scene and prefabs. Art is blank placeholders.
using System;
using System.Collections.Generic;
using UnityEngine;
using LeTai.Asset.TranslucentImage;

/// <summary>
/// Builds in two passes. First the prefabs are made while Host.MakingPrefabs is set and are handed
/// to the object pool and the environment lists. Then the live scene is made between
/// Host.BeginScene and Host.EndScene. The "InitData" scene is only registered under its name here,
/// and BuildInitData makes it.
/// </summary>
public static class Scene
{
    // The UI root maps pixels to world units: 1280 screen pixels span the UI camera's 2 units.
    const float Pixel = 2f / 1280f;
    // Edge of one 3x3 pad tile in pixels (ControllManager lays the tiles out with this size).
    const float Tile = 164f;
    // The 3D lanes sit away from the UI, which is at the world origin, so that missile rays and
    // cube triggers never meet UI colliders. Lane i is row i / 8, column i % 8.
    const float LaneX = 100f, LaneY = 100f, LaneGap = 2f, TargetZ = 300f;

    public static void Build()
    {
        // Every object created until the flag is cleared below is one of the prefabs that the pool
        // entries and environment lists point at, not a live scene object.
        Host.MakingPrefabs = true;
        List<GameObject> planets = new List<GameObject>();
        // One name list per store page, filled in the same order as planets. So a planet's index
        // in planets is page * 9 + (number - 1); for example, FOOD_Planet3 sits at 9 + 2 = 11.
        List<string>[] planetNames = { new List<string>(), new List<string>(), new List<string>() };
        string[] pages = { "SOLAR", "FOOD", "HERO" };
        for (int p = 0; p < 3; p++)
        {
            for (int i = 1; i <= 9; i++)
            {
                planetNames[p].Add(pages[p] + "_Planet" + i);
                planets.Add(Planet(planetNames[p][i - 1]));
            }
        }
        // Each comet name is used as a prefab name, and so as its pool name, and is also given to
        // the environment as a skin name; each comet gets a pool of 7.
        List<string> comets = new List<string> { "Comet_Blue", "Comet_Red", "Comet_White" };
        // The same prefab is pooled once (2 copies) and later given to the environment as both
        // deco bullets.
        GameObject decoBullet = Prefab("Bullet_Deco", typeof(MeshRenderer), typeof(Bullet_Deco));
        // Each pool entry is keyed by its prefab's name, so the pools here are known as
        // "GuidePlane_UI", "EnemyCube", "Bullet_Sphere", "FragmentCube" and so on.
        List<PooledObject> pools = new List<PooledObject>();
        Pool(pools, GuidePlanePrefab(), 5);
        Pool(pools, EnemyCubePrefab(), 60);
        Pool(pools, MissilePrefab(), 20);
        Pool(pools, FragmentCubePrefab(), 100);
        Pool(pools, MissileFragmentPrefab(), 60);
        Pool(pools, ScoreUIPrefab("AcGemUI"), 3);
        Pool(pools, ScoreUIPrefab("MultiScoreUI"), 5);
        Pool(pools, Prefab("CreaterPlanet", typeof(PlanetCreate)), 1);
        Pool(pools, decoBullet, 2);
        foreach (string comet in comets)
        {
            Pool(pools, CometPrefab(comet), 7);
        }
        // Clearing the flag before BeginScene keeps the prefabs out of the scene that follows.
        Host.MakingPrefabs = false;

        Host.BeginScene();

        // Camera and managers that carry serialized values.
        GameObject cameraPos = Obj("CameraPos", null);
        // The main camera is a child of CameraPos, and UIManager gets that holder below, so moving
        // the holder moves the camera. The "MainCamera" tag is what Unity's Camera.main looks up.
        GameObject mainCameraObj = Obj("MainCamera", cameraPos.transform);
        mainCameraObj.tag = "MainCamera";
        Camera mainCamera = mainCameraObj.AddComponent<Camera>();
        mainCameraObj.AddComponent<GameCamera>();

        InGameManager game = Add<InGameManager>("InGameManager", null);
        // The game starts on the 3x3 grid. Report prints this enum's integer value as the grid's
        // edge, and the pad below is centred for three columns.
        game._CurBundleType = BUNDLE_TYPE.T3X3;
        game._mainCamera = mainCamera;
        game._MainblurInfo = mainCameraObj.AddComponent<TranslucentImageSource>();
        game._EnemySpeed = 10f;             // the first speed band; SetInitEnemySpeed sets it again
        game._EnemySpwanDistance = 150f;    // the next wave appears once the last one is this near
        game._EnemyDashOnDistance = 100f;   // a new lock-on wave at least this far dashes
        game._EnemeyDashDistance = 90f;     // the dash ends once the lock-on wave is this near
        game._EnemeyDashMultiValue = 4f;    // so a wave takes 9 s at the starting speed from there
        game._MIssileSpeed = 240f;          // 8 units a frame: less than the 10-unit hit ray
        game._MissileLifeTime = 5f;
        game._ExplosionCubeSize = 0.5f;
        game._ExplosionCubesInRow = 2;
        game._ExplosionForce = 300f;
        game._ExplosionRadius = 5f;
        game._ExplosionUpward = 0.5f;
        game._ExplotionVanishSpeed = 2f;
        game._FExplosionCubeSize = 0.25f;
        game._FExplosionCubesInRow = 2;
        game._FExplosionForce = 200f;
        game._FExplosionRadius = 3f;
        game._FExplosionUpward = 0.3f;
        game._FExplotionVanishSpeed = 1f;
        game._ShakeAmount = 0.7f;
        game._ShakeReduceAmount = 1f;
        game._ShakeDuration = 1f;
        game._UIShakeAmount = 10f;
        game._UIShakeReduceAmount = 1f;
        game._UIShakeDuration = 0.5f;
        // Camera rest positions by grid index (bundle size - 2; index 0 unused): in front of the
        // middle of the active N x N lanes, farther back for a bigger grid.
        for (int index = 0; index <= 5; index++)
        {
            // Index 0 borrows the 3x3 layout: index 0 and 1 both give size 3, and index 5 gives
            // size 7.
            int size = Math.Max(index, 1) + 2;
            float middle = (size - 1) * LaneGap * 0.5f;
            // Lanes run right in x and down in y, so the middle is added to x and taken from y.
            // For size 3, middle is 2, and the camera rests at (102, 98, -15) in front of lanes x
            // 100..104 and y 100..96. For size 7 it rests at z -27.
            game._ListCameraPos.Add(new Vector3(LaneX + middle, LaneY - middle, -6f - 3f * size));
            // With zero rotation the camera looks along +z, down the lanes toward the targets at z
            // 300.
            game._ListCameraRot.Add(Vector3.zero);
        }

        // Launcher lanes (tagged, trigger boxes the enemy cubes run into) and the far target lanes.
        GameObject launcher = Obj("Launcher", null);
        GameObject targets = Obj("Targets", null);
        game._LauncherObject = launcher;
        // All 64 lanes of the largest 8x8 grid are built. For example, lane 10 is row 1, column 2,
        // at (104, 98, 0).
        for (int i = 0; i < 64; i++)
        {
            Vector3 lane = new Vector3(LaneX + LaneGap * (i % 8), LaneY - LaneGap * (i / 8), 0f);
            GameObject cube = Obj("Launcher_" + i, launcher.transform, lane.x, lane.y);
            cube.tag = "Launcher";
            // Layer 2 is Unity's built-in Ignore Raycast layer, so missile rays pass through the
            // launcher boxes.
            cube.layer = 2;
            cube.AddComponent<MeshRenderer>();
            // The launchers are triggers, so enemy cubes reaching them raise trigger events rather
            // than being blocked.
            cube.AddComponent<BoxCollider>().isTrigger = true;
            game._LancherCubeTransList.Add(cube.transform);
            // Each target sits straight ahead of the launcher with the same index, at z 300. The
            // two lists share one index per lane.
            game._TargetCubeTransList.Add(Obj("Target_" + i, targets.transform, lane.x, lane.y, TargetZ).transform);
        }
        game._enemySpawner = Add<EnemySpawner>("EnemySpawner", null);

        EnvironmentManager environment = Add<EnvironmentManager>("EnvironmentManager", null);
        environment.cometSkinNameList = comets;
        environment.planetPrefabList = planets;
        environment._solarNameList = planetNames[0];
        environment._foodNameList = planetNames[1];
        environment._heroNameList = planetNames[2];
        environment._decoBullet1 = decoBullet;
        environment._decoBullet2 = decoBullet;
        // The pool gets the entries built during the prefab pass. It holds no other prefabs.
        Add<ObjectPool>("ObjectPool", null).objectpool = pools;

        // InitData is stored as a builder that Host can run when that scene name is loaded;
        // nothing of it is built here.
        Host.Scenes["InitData"] = BuildInitData;
        Add<AndroidEscape>("AndroidEscape", null);
        Add<IAPManager>("IAPManager", null);
        // Kept so that the game-center bar button can send its message to this object instead of
        // to UIManager.
        GPGSManager gpgs = Add<GPGSManager>("GPGSManager", null);

        // Background scenery.
        Thorthunder thunder = Add<Thorthunder>("Thunder", null, 300f, 200f, 1200f);
        // The two bolt particle systems are children of the thunder, so they sit at its far
        // position.
        thunder.temp_ps = Add<ParticleSystem>("Bolt1", thunder.transform);
        thunder.temp_ps2 = Add<ParticleSystem>("Bolt2", thunder.transform);
        // Far scenery, placed well beyond the lanes (z 1100) and away from the UI at the origin.
        GameObject ringPlanet = Obj("RingPlanet", null, -200f, 150f, 1100f);
        ringPlanet.AddComponent<MeshRenderer>();
        // The moon starts 60 units from the ring planet and is told to turn around that planet.
        RotateAround moon = Add<RotateAround>("Moon", ringPlanet.transform, 60f);
        moon.obj = ringPlanet.transform;
        moon.gameObject.AddComponent<MeshRenderer>();

        // UI camera and root.
        GameObject uiCameraObj = Obj("UICamera", null);
        // At orthographic size 1 the camera shows y -1..1. On a 720 x 1280 screen the half-width
        // is 720 / 1280 = 0.5625, which is the range Commands.Tap and Commands.Touch assume.
        Camera uiCamera = uiCameraObj.AddComponent<Camera>();
        uiCamera.orthographic = true;
        uiCamera.orthographicSize = 1f;
        uiCameraObj.AddComponent<UICamera>();
        game._UIblurInfo = uiCameraObj.AddComponent<TranslucentImageSource>();
        GameObject root = Obj("UI Root", null);
        // The scale is 2 / 1280 = 0.0015625. Every local position given in pixels under the root
        // becomes world units: 560 px is 0.875 and 290 px is about 0.453.
        root.transform.localScale = Vector3.one * Pixel;
        Transform top = root.transform;

        UIManager ui = Add<UIManager>("UIManager", null);
        ui._CameraPosObject = cameraPos.transform;

        // Main menu: title and scores spring in from above, buttons from below.
        GameObject move = Obj("MoveUI", top);
        // MainUI sits inside MoveUI, which UIManager receives as _MoveUITrnaform, so moving that
        // holder carries the whole menu.
        GameObject main = Obj("MainUI", move.transform);
        ui._MoveUITrnaform = move.transform;
        ui._MainUI = main;
        ui._MainMenuUI = main.transform;
        Transform menu = main.transform;
        // TitleBlock rests in at 420 px (0.66 world) and starts out at 1400 px (2.19 world). Until
        // it springs in, Commands.Tap reports it as not on the screen.
        ui._titleBlock = Spring("TitleBlock", menu, V(0, 420), V(0, 1400));
        ui._titleOn = Spring("TitleOn", menu, V(0, 330), V(-1000, 330));
        ui._titleMark = Spring("TitleMark", menu, V(0, 250), V(1000, 250));
        ui._currencyAmount = Spring("Currency", menu, V(-200, 560), V(-200, 1000));
        ui._currencyTxt = Label("CurrencyText", ui._currencyAmount.transform);
        ui._bestScore = Spring("BestScore", menu, V(0, 150), V(0, 1200));
        ui._MainBestScore = Label("BestScoreText", ui._bestScore.transform);
        ui._startBtn = Spring("StartBtn", menu, V(0, -250), V(0, -1500));
        // Releasing the start button sends "ChangeGamePage" to the UIManager object.
        Button(ui._startBtn.gameObject, ui.gameObject, "ChangeGamePage");
        ui._startBtnTxt = Label("StartText", ui._startBtn.transform);
        ui._startBtnTxt.gameObject.AddComponent<TextAlpha>();
        ui._RewardADsBtn = Spring("RewardADsBtn", menu, V(250, -100), V(1000, -100));
        Button(ui._RewardADsBtn.gameObject, ui.gameObject, "ShowRewardedADs");
        // The bottom bar sits 560 px below the menu's origin, at -0.875 world.
        GameObject bar = Obj("Buttons", menu, 0f, -560f);
        ui._ButtonObject = bar.transform;
        // Each bar button also returns its holder through out, straight into the matching
        // UIManager field.
        ui._skinBtn = BarButton(bar, "Skin", "SkinBtn", ui.gameObject, "ChangeSkinPage", out ui._Skin);
        ui._optionBtn = BarButton(bar, "Option", "OptionBtn", ui.gameObject, "ShowPopupOption", out ui._Option);
        ui._rankBtn = BarButton(bar, "Rank", "RankBtn", ui.gameObject, "ShowRank", out ui._Rank);
        ui._achievementBtn = BarButton(bar, "Achievement", "AchievementBtn", ui.gameObject, "ShowAchievement", out ui._Achievement);
        ui._noADsBtn = BarButton(bar, "NoADs", "NoADsBtn", ui.gameObject, "TestInAppGem", out ui._noADs);
        ui._NoAdslabel = Label("NoADsText", ui._noADsBtn.transform);
        ui._restoreBtn = BarButton(bar, "Restore", "RestoreBtn", ui.gameObject, "RestorePurchases", out ui._Restore);
        // Unlike the other bar buttons, this one messages the GPGSManager object.
        ui._gamecenterBtn = BarButton(bar, "Gamecenter", "GamecenterBtn", gpgs.gameObject, "GameCenterLogin", out ui._Gamecenter);
        // Inactive objects aren't found by GameObject.Find, so "tap GamecenterBtn" answers that no
        // active object has that name.
        ui._gamecenterBtn.gameObject.SetActive(false);
        // The "new" mark sits at the skin button's top right (40, 40 px) and starts hidden.
        ui._skinNewChecker = Obj("NewMark", ui._skinBtn.transform, 40f, 40f);
        ui._skinNewChecker.SetActive(false);

        // In game: pause button and score.
        GameObject gameUI = Obj("GameUI", top);
        ui._InGameUI = gameUI;
        // Out at 500 px (0.78 world) the pause button is past the 0.5625 screen edge. In at 290 px
        // (0.45) it can be tapped.
        ui._pauseBtn = Spring("PauseBtn", gameUI.transform, V(290, 560), V(500, 560));
        Button(ui._pauseBtn.gameObject, ui.gameObject, "ShowPopupPause");
        ui._scoreUI = Spring("ScoreUI", gameUI.transform, V(0, 480), V(0, 900));
        // The score pulses from scale 1 to 1.2 and back over 0.3 s. The tween starts disabled, so
        // it runs only once something enables it.
        ui._ScoreUIts = ui._scoreUI.gameObject.AddComponent<TweenScale>();
        ui._ScoreUIts.from = Vector3.one;
        ui._ScoreUIts.to = Vector3.one * 1.2f;
        ui._ScoreUIts.style = UITweener.Style.PingPong;
        ui._ScoreUIts.duration = 0.3f;
        ui._ScoreUIts.enabled = false;
        ui._InGameScore = Label("Score", ui._scoreUI.transform);

        // The pad: tile 0 sits at the panel origin; the 3x3 grid is centred at world (0, -0.56).
        ControllManager controll = Add<ControllManager>("ControllManager", null);
        GameObject pad = Obj("PlayPad", top);
        ui._PlayPadObject = pad.transform;
        // The controller offset centres three columns on x 0: tile 0 at -164 px, tile 1 at 0, tile
        // 2 at 164 px. The y offset is -0.56 / Pixel + 164 = -194.4 px, so rows fall at -194.4,
        // -358.4 and -522.4 px. The middle row is at world -0.56.
        GameObject controller = Obj("Controller", pad.transform, -Tile, -0.56f / Pixel + Tile);
        controll._ControllerUI = controller.transform;
        for (int i = 0; i < 64; i++)
        {
            // All 64 tiles are laid out like the lanes, column i % 8 and row i / 8, so a tile's
            // index matches its lane's index. Commands.Drag takes its step from tile 1 minus tile
            // 0: 164 px, or 0.25625 world.
            GameObject tile = Obj("Tile" + i, controller.transform, Tile * (i % 8), -Tile * (i / 8));
            UISprite sprite = tile.AddComponent<UISprite>();
            sprite.spriteName = "btn_pad_blue";
            sprite.width = sprite.height = (int)Tile;
            // Colliders cover 85 % of a tile (139.4 px). That leaves a 24.6 px strip between
            // neighbours, centred half a tile step from each tile centre; Commands.Drag passes
            // through that point when going between tiles.
            tile.AddComponent<BoxCollider>().size = new Vector3(Tile * 0.85f, Tile * 0.85f, 0f);
            Add<UISprite>("Press", tile.transform).spriteName = "btn_pad_patt_blue";
            ControllRect rect = tile.AddComponent<ControllRect>();
            // Both enums are cast from the same index. Report prints (int)_IndexNum as the gem
            // tile number.
            rect._IndexNum = (INDEX_NUM)i;
            rect._Type = (CUBE_TYPE)i;
            controll._ListControllRect.Add(rect);
            controll._ListAnimateOrder.Add(tile);
        }

        // Two finger pointers (tagged "JoyStick") moved by DualController; shown only in game.
        GameObject pointers = Obj("PointerUI", top);
        ui._PointerUI = pointers;
        DualController dual = pointers.AddComponent<DualController>();
        // Each pointer's transform fills both the Pointer_ field and the _Trans field, and its
        // collider and sprite come back through out.
        dual.Pointer_one = dual._oneTrans = Pointer("Pointer1", pointers.transform, out dual._oneBoxCollider, out dual._oneUISprite);
        dual.Pointer_two = dual._twoTrans = Pointer("Pointer2", pointers.transform, out dual._twoBoxCollider, out dual._twoUISprite);
        // The pointers start inactive; the existing comment says they are shown only in game.
        pointers.SetActive(false);

        // Skin store: three pages of nine items, faded in by panel alpha.
        GameObject skin = Obj("SkinUI", top);
        ui._SkinUI = skin;
        PlanetStore store = skin.AddComponent<PlanetStore>();
        GameObject scroll = Obj("ScrollView", skin.transform);
        // Both store panels start at alpha 0. Commands.Tap walks a button's parents and refuses
        // any object under a panel at alpha 0, so store buttons can't be pressed until the panels
        // fade in.
        ui._ScrollViewPanel = scroll.AddComponent<UIPanel>();
        ui._ScrollViewPanel.alpha = 0f;
        GameObject grid = Obj("Grid", scroll.transform);
        // Report reads the centred child of this component to tell which store page is shown.
        store._centerChild = grid.AddComponent<UICenterOnChild>();
        GameObject buttons = Obj("BtnPanel", skin.transform);
        ui._BtnPanel = buttons.AddComponent<UIPanel>();
        ui._BtnPanel.alpha = 0f;
        ui._BackBtn = Spring("BackBtn", buttons.transform, V(-290, 560), V(-500, 560));
        Button(ui._BackBtn.gameObject, ui.gameObject, "ChangeMainPage");
        // Next and Prev message the SkinUI object, which carries the PlanetStore.
        Btn("NextBtn", buttons.transform, 310f, 0f, skin, "NextPage");
        Btn("PrevBtn", buttons.transform, -310f, 0f, skin, "PrePage");
        // The page title sits at 450 px inside the button panel, so it fades with the buttons.
        store._PageName = Label("PageName", buttons.transform, 0f, 450f);
        // Solar items unlock by accumulated score (prices add up: 300, 600, 1000, ... 5000);
        // the other pages unlock as a whole by accumulated score and sell items for cash.
        Page(store, grid, PLANET_PAGE.SOLAR, true, 0, new[] { 0, 300, 300, 400, 500, 500, 1000, 1000, 1000 });
        // The lock scores 3000 and 10000 become each page's _MaxLockScore, and the solar page gets
        // 0.
        Page(store, grid, PLANET_PAGE.FOOD, false, 3000, new[] { 10, 20, 30, 40, 50, 60, 70, 80, 90 });
        Page(store, grid, PLANET_PAGE.HERO, false, 10000, new[] { 20, 40, 60, 80, 100, 120, 140, 160, 180 });

        // Popups: exit, pause and options share one panel run by PopupManager.
        GameObject popup = Obj("PopupUI", top);
        // The popup panel gets no alpha here, so it doesn't block taps the way the store panels
        // do; the popup root is made inactive at the end instead.
        popup.AddComponent<UIPanel>();
        PopupManager popups = popup.AddComponent<PopupManager>();
        ui._PopupUIObject = popup;
        GameObject exit = Obj("ExitPopup", popup.transform);
        exit.AddComponent<ExitPopup>();
        // The same exit object is stored in both PopupManager and UIManager.
        popups._ExitPopup = ui._ExitPopup = exit;
        popups._ExitPopupLogTxt = Label("ExitText", exit.transform, 0f, 100f);
        // The yes button messages the exit popup itself ("OnExit"). The no button goes back
        // through PopupManager ("CancelPopup"). Each button's label is a child named "Text".
        popups._ExitYesTxt = Label("Text", Btn("ExitYes", exit.transform, -150f, -100f, exit, "OnExit").transform);
        popups._ExitNoTxt = Label("Text", Btn("ExitNo", exit.transform, 150f, -100f, popup, "CancelPopup").transform);
        GameObject pause = Obj("PausePopup", popup.transform);
        popups._PausePopup = pause;
        ui._pauseTitleTxt = Label("PauseTitle", pause.transform, 0f, 200f);
        // Resume messages InGameManager's "PlayGame". The main-menu button only sends
        // "CancelPopup" to the popup manager.
        ui._resumeBtnTxt = Label("Text", Btn("ResumeBtn", pause.transform, 0f, 0f, game.gameObject, "PlayGame").transform);
        ui._mainMenuBtnTxt = Label("Text", Btn("MainMenuBtn", pause.transform, 0f, -150f, popup, "CancelPopup").transform);
        ui._PauseText = Obj("PauseText", pause.transform, 0f, 350f);
        // The PauseTextAlpha component drives a UnityEngine.UI.Text on its own object, not an NGUI
        // label.
        ui._PauseText.AddComponent<PauseTextAlpha>().text = ui._PauseText.AddComponent<UnityEngine.UI.Text>();
        GameObject option = Obj("OptionPopup", popup.transform);
        popups._OptionPopup = option;
        popups._OptionSoundTxt = Label("SoundText", option.transform, -150f, 150f);
        // PopupManager keeps only the sound button's sprite.
        popups._soundBtn = Btn("SoundBtn", option.transform, 150f, 150f, popup, "SetSound").GetComponent<UISprite>();
        popups._OptionLanguageTxt = Label("LanguageText", option.transform, 0f, 50f);
        // The order of this list is ENG, then KOR; each button also carries its language in a
        // LanguageBtn component.
        popups._ListlanguageBtn = new List<UISprite>
        {
            LanguageButton("LangENG", option.transform, -100f, LANGUAGE.ENG, popup),
            LanguageButton("LangKOR", option.transform, 100f, LANGUAGE.KOR, popup)
        };
        popups._CancelBtnTrans = Btn("CancelBtn", option.transform, 0f, -250f, popup, "CancelPopup").transform;
        // While the popup root is inactive, none of its buttons can be found by Commands.Tap.
        popup.SetActive(false);

        // Notice (toast), blur screen, loading sprite and the test-mode labels.
        GameObject notice = Obj("Notice", top);
        notice.AddComponent<UIPanel>();
        notice.AddComponent<ToastPopup>();
        // Report prints this label's text under "notice" as long as the notice object is active.
        ui._ToastLogTxt = Label("NoticeText", notice.transform);
        ui._NoticePopupObj = notice;
        notice.SetActive(false);
        ui._PauseBlurScreen = Obj("PauseBlur", top);
        ui._PauseBlurScreen.SetActive(false);
        // Report shows the screen as LOADING whenever this sprite's object is active.
        ui._LoadingSprite = Add<UISprite>("Loading", top).gameObject;
        ui._TestModeObj = Obj("TestMode", top);
        // The test-mode labels all hang under one object, so showing or hiding TestMode covers all
        // three.
        game._temp_spd = Label("Speed", ui._TestModeObj.transform);
        game._temp_spd2 = Label("Speed2", ui._TestModeObj.transform);
        ui._TempAccScore = Label("AccScore", ui._TestModeObj.transform);
        // The three page roots, in this order: main menu, in game, store.
        ui.UIPages = new List<GameObject> { main, gameUI, skin };

        Host.EndScene();
    }

    // The "InitData" scene that the game loads on top at start-up: the sound manager that
    // survives scene loads.
    public static void BuildInitData()
    {
        // Built as a scene of its own, so this manager is separate from the main scene's objects.
        Host.BeginScene();
        SoundManager sound = Add<SoundManager>("SoundManager", null);
        // Each clip array is indexed by its enum's integer values; see Clips.
        sound._BGMClip = Clips(typeof(BGMCLIP));
        sound._UnityClip = Clips(typeof(UNITYCLIP));
        sound._CommonEffClip = Clips(typeof(COMMONCLIP));
        Host.EndScene();
    }

    static Vector3 V(float x, float y)
    {
        return new Vector3(x, y, 0f);
    }

    static GameObject Obj(string name, Transform parent, float x = 0f, float y = 0f, float z = 0f)
    {
        // The name matters: Commands.Tap finds objects by it, and the store reads some children by
        // position.
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // Setting transform.parent keeps the world transform. That is why the local position,
            // rotation and scale are set afterwards: x, y, z are read in the parent's space
            // (pixels under the UI root), and the child takes on the root's pixel scale.
            go.transform.parent = parent;
        }
        go.transform.localPosition = new Vector3(x, y, z);
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        return go;
    }

    static T Add<T>(string name, Transform parent, float x = 0f, float y = 0f, float z = 0f) where T : Component
    {
        // Creates the object at the given local position and adds one component of type T, which
        // is what is returned.
        return Obj(name, parent, x, y, z).AddComponent<T>();
    }

    static UILabel Label(string name, Transform parent, float x = 0f, float y = 0f)
    {
        return Add<UILabel>(name, parent, x, y);
    }

    // A panel that SpringPosition moves between its in and out places; it starts out.
    static SpringUI Spring(string name, Transform parent, Vector3 inPosition, Vector3 outPosition)
    {
        // The panel is created at its out position, and SpringPosition starts disabled, so it
        // stays out until something springs it in.
        GameObject go = Obj(name, parent, outPosition.x, outPosition.y);
        go.AddComponent<SpringPosition>().enabled = false;
        SpringUI spring = go.AddComponent<SpringUI>();
        spring.InPosition = inPosition;
        spring.OutPosition = outPosition;
        return spring;
    }

    // Makes go an NGUI button whose release sends function (with arg, if any) to target.
    static UIButtonClick Button(GameObject go, GameObject target, string function, GameObject arg = null)
    {
        // A 120 x 120 px collider is 0.1875 world units across; z size 1 gives the flat UI
        // collider some depth.
        go.AddComponent<BoxCollider>().size = new Vector3(120f, 120f, 1f);
        // An existing sprite is reused so the button's texture field points at the sprite the
        // object already shows.
        UISprite sprite = go.GetComponent<UISprite>();
        if (sprite == null)
        {
            sprite = go.AddComponent<UISprite>();
        }
        UIButtonClick button = go.AddComponent<UIButtonClick>();
        button._target = target;
        button._functionName = function;
        // arg is null by default; the language and store buttons pass one.
        button._GameObjectArg = arg;
        button._ButtonTex = sprite;
        return button;
    }

    static GameObject Btn(string name, Transform parent, float x, float y, GameObject target, string function, GameObject arg = null)
    {
        GameObject go = Obj(name, parent, x, y);
        Button(go, target, function, arg);
        return go;
    }

    // A bottom-bar button: a holder that UIManager places, with the springing button inside.
    static SpringUI BarButton(GameObject bar, string holder, string name, GameObject target, string function, out Transform holderTransform)
    {
        // The holder is created at the bar's origin. The button springs from 400 px below the
        // holder (for a holder at the bar origin, -960 px or -1.5 world, off screen) up to the
        // holder's own position.
        holderTransform = Obj(holder, bar.transform).transform;
        SpringUI spring = Spring(name, holderTransform, V(0, 0), V(0, -400));
        Button(spring.gameObject, target, function);
        return spring;
    }

    static UISprite LanguageButton(string name, Transform parent, float x, LANGUAGE language, GameObject popup)
    {
        GameObject go = Btn(name, parent, x, -50f, popup, "SetLanguage");
        // The argument is set after creation to the button itself, so "SetLanguage" receives the
        // pressed button and, through it, its LanguageBtn.
        go.GetComponent<UIButtonClick>()._GameObjectArg = go;
        go.AddComponent<LanguageBtn>().language = language;
        return go.GetComponent<UISprite>();
    }

    static Transform Pointer(string name, Transform parent, out BoxCollider box, out UISprite sprite)
    {
        GameObject go = Obj(name, parent);
        // The "JoyStick" tag lets trigger code tell a finger pointer apart from other colliders.
        go.tag = "JoyStick";
        box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        // The 400 px depth makes the box reach through the flat layer of tile colliders.
        box.size = new Vector3(8f, 8f, 400f);     // fits in the gap between two tiles
        // Collider and sprite both start off, so a pointer neither triggers nor shows until
        // DualController enables it.
        box.enabled = false;
        sprite = go.AddComponent<UISprite>();
        sprite.enabled = false;
        return go.transform;
    }

    // One store page in the child layout SkinItem reads: item / 0 button, 1 info (0 name, 1 price,
    // 2 buy popup with the buy button and its label, 3 gauge on the solar page).
    static void Page(PlanetStore store, GameObject grid, PLANET_PAGE kind, bool solar, int lockScore, int[] prices)
    {
        string name = kind.ToString();
        // Pages sit 720 px apart by the enum's integer value: one screen width (2 x 0.5625 world),
        // so centring one page shows only that page.
        GameObject page = Obj(name, grid.transform, 720f * (int)kind, 0f);
        SkinPage skinPage = page.AddComponent<SkinPage>();
        skinPage._page = kind;
        skinPage._IsSolarPage = solar;
        skinPage._MaxLockScore = lockScore;
        // Both names keep a {0} placeholder for a number to be formatted in.
        skinPage._lockTexName = name.ToLower() + "_lock_{0}";
        skinPage._unLockTexName = name.ToLower() + "_{0}";
        // The lock block (gauge and score) sits below the items and starts hidden.
        skinPage._LockObject = Obj("Lock", page.transform, 0f, -420f);
        skinPage._lockGauge = Add<UISprite>("LockGauge", skinPage._LockObject.transform);
        skinPage._lockScore = Label("LockScore", skinPage._LockObject.transform);
        skinPage._LockObject.SetActive(false);
        // The select button passes its page object as the argument to the store's
        // "SelectSkinPage".
        skinPage._SelectBtn = Btn(name + "_Select", page.transform, 0f, -520f, store.gameObject, "SelectSkinPage", page);
        for (int i = 0; i < 9; i++)
        {
            // The items form a 3 x 3 grid: columns at -200, 0 and 200 px, rows at 300, 50 and -200
            // px. For example, item 4 (i = 4) is at (0, 50).
            GameObject item = Obj(name + "_" + (i + 1), page.transform, 200f * (i % 3 - 1), 300f - 250f * (i / 3));
            // Each item button messages its own item object, which carries the SkinItem.
            GameObject button = Btn(name + "_Item" + (i + 1), item.transform, 0f, 0f, item, "ShowBuyItemPopup");
            button.AddComponent<TweenScale>().enabled = false;
            skinPage._sprite.Add(button.GetComponent<UISprite>());
            GameObject info = Obj("Info", item.transform, 0f, -90f);
            skinPage._skinNameList.Add(Label("Name", info.transform));
            // The price label is not stored anywhere; it is found by its place among Info's
            // children.
            Label("Price", info.transform);
            GameObject buy = Obj("BuyPopup", info.transform);
            buy.AddComponent<TweenScale>().enabled = false;
            // The buy button also messages the item, here with "ClickBuyItem"; its label is a
            // child named "Text".
            Label("Text", Btn(name + "_Buy" + (i + 1), buy.transform, 0f, 0f, item, "ClickBuyItem").transform);
            if (solar)
            {
                GameObject gauge = Obj("Gauge", info.transform, 0f, -30f);
                Add<UISprite>("GaugeBack", gauge.transform);
                Add<UISprite>("GaugeFill", gauge.transform);
            }
            SkinItem skinItem = item.AddComponent<SkinItem>();
            // Report prints this value for each item the user doesn't own yet.
            skinItem._Currency = prices[i];
            skinPage._skinItemList.Add(skinItem);
        }
        // The two store lists gain one entry per page, in the order the pages are built.
        store._ListPage.Add(page.transform);
        store._skinPageList.Add(skinPage);
    }

    // Placeholder clips for every value of a clip enum, indexed by the value.
    static AudioClip[] Clips(Type clipEnum)
    {
        // The array length is the largest enum value plus one, so any value can be used as an
        // index. For values 0, 1 and 3 it has four slots, and slot 2 stays null.
        Array values = Enum.GetValues(clipEnum);
        int count = 0;
        foreach (object value in values)
        {
            count = Math.Max(count, Convert.ToInt32(value) + 1);
        }
        AudioClip[] clips = new AudioClip[count];
        foreach (object value in values)
        {
            // Each clip is one sample, mono, 44100 Hz, named after its enum value; Report prints
            // that name for the playing BGM.
            clips[Convert.ToInt32(value)] = AudioClip.Create(value.ToString(), 1, 1, 44100, false);
        }
        return clips;
    }

    static Material Blank(string name)
    {
        // A blank material on Unity's Standard shader, named so the cube's normal and destroyed
        // looks can be told apart.
        return new Material(Shader.Find("Standard")) { name = name };
    }

    // ----- prefabs (built while Host.MakingPrefabs is set) -----

    static GameObject Prefab(string name, params Type[] components)
    {
        // The GameObject constructor adds one component of each type listed.
        return new GameObject(name, components);
    }

    static void Pool(List<PooledObject> pools, GameObject prefab, int count)
    {
        pools.Add(new PooledObject { poolItemName = prefab.name, prefab = prefab, poolCount = count });
    }

    static GameObject GuidePlanePrefab()
    {
        GameObject go = Prefab("GuidePlane_UI");
        GuidePlane plane = go.AddComponent<GuidePlane>();
        plane._PlaneObj = Obj("Plane", go.transform);
        plane._PlaneObj.AddComponent<MeshRenderer>();
        plane._headTex = new Texture2D(1, 1) { name = "head" };
        plane._normalTex = new Texture2D(1, 1) { name = "normal" };
        // The plane's texture fields get blank 1 x 1 textures, named so head and normal can be
        // told apart.
        plane._SpawnDepth = 200f;           // a new wave appears 200 units before the launcher
        return go;
    }

    static GameObject EnemyCubePrefab()
    {
        GameObject go = Prefab("EnemyCube", typeof(MeshRenderer), typeof(BoxCollider), typeof(Explosion));
        // The "EnemyCube" tag is set on the prefab, so every pooled copy carries it.
        go.tag = "EnemyCube";
        EnemyCube cube = go.AddComponent<EnemyCube>();
        cube._OriMaterial = Blank("Cube");
        cube._DestroyedMaterial = Blank("CubeDestroyed");
        return go;
    }

    static GameObject MissilePrefab()
    {
        GameObject go = Prefab("Bullet_Sphere", typeof(MeshRenderer));
        Missile missile = go.AddComponent<Missile>();
        // The missile and its box each have their own renderer, and both trails start hidden.
        missile._missileRenderer = go.GetComponent<MeshRenderer>();
        missile._boxRenderer = Add<MeshRenderer>("Box", go.transform);
        missile._Trail_EffectA = Obj("TrailA", go.transform);
        missile._Trail_EffectB = Obj("TrailB", go.transform);
        missile._Trail_EffectA.SetActive(false);
        missile._Trail_EffectB.SetActive(false);
        return go;
    }

    // Fragments are tagged for the explosion query and kept out of missile rays (layer 2).
    static GameObject Fragment(string name)
    {
        GameObject go = Prefab(name, typeof(MeshRenderer), typeof(Rigidbody), typeof(BoxCollider));
        // The tag is the prefab's own name, so FragmentCube pieces and MissileFragment pieces are
        // queried separately.
        go.tag = name;
        go.layer = 2;
        return go;
    }

    static GameObject FragmentCubePrefab()
    {
        GameObject go = Fragment("FragmentCube");
        FragmentCube fragment = go.AddComponent<FragmentCube>();
        fragment._Trans = go.transform;
        fragment._meshRenderer = go.GetComponent<MeshRenderer>();
        // Both renderer fields point at the same MeshRenderer.
        fragment._renderer = fragment._meshRenderer;
        fragment._rigidBody = go.GetComponent<Rigidbody>();
        return go;
    }

    static GameObject MissileFragmentPrefab()
    {
        GameObject go = Fragment("MissileFragment");
        MissileFragment fragment = go.AddComponent<MissileFragment>();
        fragment._Trans = go.transform;
        fragment._renderer = go.GetComponent<MeshRenderer>();
        fragment._rigidBody = go.GetComponent<Rigidbody>();
        return go;
    }

    // The floating "x2" / gem label: rises and fades, then returns itself to the pool.
    static GameObject ScoreUIPrefab(string name)
    {
        GameObject go = Prefab(name, typeof(UILabel), typeof(TweenPosition), typeof(TweenAlpha), typeof(TweenScale));
        MultiScoreUI score = go.AddComponent<MultiScoreUI>();
        score.scoreMulti = go.GetComponent<UILabel>();
        score.tp = go.GetComponent<TweenPosition>();
        score.ta = go.GetComponent<TweenAlpha>();
        score.ts = go.GetComponent<TweenScale>();
        score._Trans = go.transform;
        score.tp.from = Vector3.zero;
        // Over 0.6 s the label rises 80 px, fades from 1 to 0 and grows to 1.5 times its size.
        // When the fade finishes, "DeleteObject" is called on the MultiScoreUI.
        score.tp.to = new Vector3(0f, 80f, 0f);
        score.ta.from = 1f;
        score.ta.to = 0f;
        score.ts.from = Vector3.one;
        score.ts.to = Vector3.one * 1.5f;
        score.tp.duration = score.ta.duration = score.ts.duration = 0.6f;
        score.ta.onFinished.Add(new EventDelegate(score, "DeleteObject"));
        return go;
    }

    static GameObject CometPrefab(string name)
    {
        GameObject go = Prefab(name);
        EnvironmentComet comet = go.AddComponent<EnvironmentComet>();
        // The comet's renderer sits on a Core child rather than on the root.
        comet._CoreTrans = Obj("Core", go.transform).transform;
        comet._Renderer = comet._CoreTrans.gameObject.AddComponent<MeshRenderer>();
        return go;
    }

    static GameObject Planet(string name)
    {
        GameObject go = Prefab(name, typeof(TweenScale));
        TweenScale grow = go.GetComponent<TweenScale>();
        grow.from = Vector3.zero;
        // Each planet grows from nothing to ten times its size over one second. Report lists the
        // DecoPlanet objects by name.
        grow.to = Vector3.one * 10f;
        grow.duration = 1f;
        GameObject body = Obj("Body", go.transform);
        body.AddComponent<MeshRenderer>();
        go.AddComponent<DecoPlanet>()._IsRotation = true;
        return go;
    }
}
