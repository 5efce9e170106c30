// The host example's six scenes, built as their scene files would hold them: the scripts' objects, the
// fields their inspectors set, and their prefabs. Art is blank placeholders (see Build.cs).
using UnityEngine;
using UnityEngine.UI;
using static Build;

static class Scenes
{
    /// <summary>
    /// Each builder is registered under its scene index, 0 to 5.
    /// </summary>
    public static void Register()
    {
        EngineHost.RegisterScene(0, Loading);
        EngineHost.RegisterScene(1, Plaza);
        EngineHost.RegisterScene(2, LevelPlay);
        EngineHost.RegisterScene(3, LevelSelect);
        EngineHost.RegisterScene(4, DailyChallenge);
        EngineHost.RegisterScene(5, Guide);
    }

    /// <summary>
    /// A root object named Canvas; no components are added to it here, and each scene hangs its
    /// objects under it.
    /// </summary>
    static GameObject Canvas() => Obj("Canvas");

    // ---- 0: loading screen -------------------------------------------------------------------------------
    static void Loading()
    {
        GameObject canvas = Canvas();
        // Every builder assigns its explicit fields first and calls Fill last, because Fill keeps
        // fields that are already set and gives only the rest placeholders.
        var scene = Script<LoadingScene>(Obj("LoadingScene", canvas));
        scene.scrollview = Img("Scrollview", scene.gameObject, -600);
        scene.progressBar = Img("ProgressBar", scene.gameObject);
        Fill(scene);
    }

    // ---- 1: plaza ----------------------------------------------------------------------------------------
    static void Plaza()
    {
        GameObject canvas = Canvas();
        var plaza = Script<PlazaScene>(Obj("PlazaScene", canvas));
        // The hint panel is a sibling of the plaza script's object, directly under the canvas.
        plaza.hintBoxPanel = Obj("HintBoxPanel", canvas);
        plaza.hintBoxPrefab = HintBoxPrefab();
        plaza.signUpBoxPrefab = Prefab("SignUpBox", go =>
        {
            var box = Script<SignUpBox>(go);
            // Seven day buttons, each with hidden Check and Star children, are built before Fill
            // so the array is non-empty and Fill keeps it.
            var days = new GameObject[7];
            for (int i = 0; i < 7; i++)
            {
                days[i] = Img("dayBtns[" + i + "]", go);
                Img("Check", days[i]).SetActive(false);
                Img("Star", days[i]).SetActive(false);
            }
            Set(box, "dayBtns", days);
            Fill(box);
        });
        plaza.settingBoxPrefab = SettingBoxPrefab();
        plaza.rouletteBoxPrefab = Prefab("RouletteDrawBox", go => Fill(Script<RouletteDrawBox>(go)));
        plaza.mallBoxPrefab = MallBoxPrefab();
        plaza.achievementBoxPrefab = Prefab("AchievementBox", go =>
        {
            var box = Script<AchievementBox>(go);
            // The AchievementBtn prefab is built inside the box's setup and is set through
            // reflection, as the inspector would set it.
            Set(box, "achievementBtnPrefab", Prefab("AchievementBtn", b => Fill(Script<AchievementBtn>(b))));
            Fill(box);
        });
        plaza.announceBoxPrefab = Prefab("AnnouncementBox", go =>
        {
            var box = Script<AnnouncementBox>(go);
            // Two content panels; the take button and its label are children of the second panel.
            box.contentPanels = new[] { Img("contentPanels[0]", go), Img("contentPanels[1]", go) };
            box.takeBtn = Img("TakeBtn", box.contentPanels[1]);
            box.haveTakeLabel = Img("HaveTakeLabel", box.contentPanels[1]);
            Fill(box);
        });
        Fill(plaza);
    }

    /// <summary>
    /// These are methods, so each call builds a new prefab: the plaza and level-play scenes each
    /// get their own hint box, setting box and mall prefabs.
    /// </summary>
    static GameObject HintBoxPrefab() => Prefab("HintBox", go => Fill(Script<HintBox>(go)));

    static GameObject SettingBoxPrefab() => Prefab("SettingBox", go => Fill(Script<SettingBox>(go)));

    static GameObject MallBoxPrefab() => Prefab("MallBox", go =>
    {
        var mall = Script<MallBox>(go);
        var goods = new GameObject[4];
        // Four goods items, each an Image carrying a filled MallBtn; the array stores their
        // GameObjects.
        for (int i = 0; i < 4; i++) goods[i] = Fill(Script<MallBtn>(Img("goodsItems[" + i + "]", go))).gameObject;
        Set(mall, "goodsItems", goods);
        Fill(mall);
    });

    // ---- 2: level play -----------------------------------------------------------------------------------
    static void LevelPlay()
    {
        GameObject canvas = Canvas();
        // The controller, map and scene scripts sit on sibling objects under the canvas.
        var controller = Script<GameController>(Obj("GameController", canvas));
        var map = Script<LoadingMap>(Obj("LoadingMap", canvas));
        var scene = Script<GameScene>(Obj("GameScene", canvas));

        GameObject ballHolder = Obj("BallHolder", canvas);
        // The same obstacle holder object is given to both the controller and the map.
        GameObject obstacleHolder = Obj("ObstacleHolder", canvas);
        GameObject hintBoxHolder = Obj("HintBoxHolder", canvas);
        GameObject pan = Pan("OperatorPan", canvas);
        StrengthBar strength = Strength(canvas);

        controller.ballPrefab = BallPrefab();
        controller.bombPrefab = Prefab("Bomb", go =>
        {
            AddBody(go, false);
            var bomb = Script<Bomb>(go);
            // The burst prefab is built inside the bomb's setup and carries only an Image.
            bomb.bombBrustPrefab = Prefab("BombBrust", b => b.AddComponent<Image>());
        });
        controller.dotPrefab = Prefab("Dot", go => go.AddComponent<Image>());
        controller.ballHolder = ballHolder;
        controller.obstacleHolder = obstacleHolder;
        controller.hintBoxHolder = hintBoxHolder;
        controller.operatorPan = pan;
        // Hero placed at (-480, -120) on the canvas.
        controller.hero = Img("Hero", canvas, -480, -120);
        controller.strengthBar = strength.gameObject;
        controller.settlementBoxPrefab = Prefab("GameSettlementBox", go => Fill(Script<GameSettlementBox>(go)));
        controller.lossBoxPrefab = Prefab("LossBox", go => Fill(Script<LossBox>(go)));

        map.obstacleHolder = obstacleHolder;
        map.lanKuangPrefab = Prefab("LanKuang", go =>
        {
            // The hoop prefab is tagged LanKuang and gets a trigger sphere; balls and bombs use
            // non-trigger spheres.
            go.tag = "LanKuang";
            AddBody(go, true);
        });
        map.obstaclePrefabs = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // Obstacle0 and Obstacle1 are built the same way: tag Obstacle, Image, BoxCollider and
            // a filled ObstacleBox. The index is used only in the name.
            map.obstaclePrefabs[i] = Prefab("Obstacle" + i, go =>
            {
                go.tag = "Obstacle";
                go.AddComponent<Image>();
                go.AddComponent<BoxCollider>();
                Fill(Script<ObstacleBox>(go));
            });
        }
        map.fallingObstaclePrefab = Prefab("FallingObstacle", go =>
        {
            go.AddComponent<Image>();
            go.AddComponent<Rigidbody>();
            Fill(Script<FallingObstacle>(go));
        });
        // One AniBall prefab is shared by both hoop animation prefabs through the closure.
        GameObject aniBall = Prefab("AniBall", go => go.AddComponent<Image>());
        map.lanKuangAniPrefabs = new GameObject[2];
        for (int i = 0; i < 2; i++)
            map.lanKuangAniPrefabs[i] = Prefab("LankuangAni", go => Script<LankuangAni>(go).ballPrefab = aniBall);
        Fill(map);

        // Level play's own hint, setting and mall prefabs, separate from those built for the
        // plaza.
        scene.hintBoxPrefab = HintBoxPrefab();
        scene.hintBoxPanel = Obj("HintBoxPanel", canvas);
        scene.settingBoxPrefab = SettingBoxPrefab();
        scene.mallPrefab = MallBoxPrefab();
        Fill(scene);

        var animation = Script<AnimationController>(Obj("AnimationController", canvas));
        // AnimationController and OperatorFollow both receive the canvas root's transform cast to
        // RectTransform.
        animation.UGUICanvase = (RectTransform)canvas.transform;
        animation.eraserAni = Img("EraserAni", animation.gameObject);
        animation.eraserAni.SetActive(false);
        animation.launchAni = Img("LaunchAni", animation.gameObject);
        // LaunchAni is added to the launch object; both animation objects start hidden.
        Script<LaunchAni>(animation.launchAni);
        animation.launchAni.SetActive(false);
        Fill(animation);

        Fill(Script<RefreshGameScenePic>(Obj("RefreshGameScenePic", canvas)));
        // The two item buttons differ only in name and itemType: 1 on EraserBtn, 2 on BombBtn.
        Script<ItemBtn>(Img("EraserBtn", canvas)).itemType = 1;
        Script<ItemBtn>(Img("BombBtn", canvas)).itemType = 2;
        // A tagged collider object at y = -375; the daily challenge scene builds the same one.
        Obj("Buttom", canvas, 0, -375, "Buttom").AddComponent<BoxCollider>();
    }

    /// <summary>The aiming pan: an OperatorFollow at the bottom left, screen point (167, 125).</summary>
    static GameObject Pan(string name, GameObject canvas)
    {
        // Placed at (-500, -250) on the canvas.
        GameObject pan = Img(name, canvas, -500, -250);
        var follow = Script<OperatorFollow>(pan);
        follow.UGUICanvase = (RectTransform)canvas.transform;
        Fill(follow);
        return pan;
    }

    /// <summary>
    /// Strength bar at x = -600; callers change flags such as isChallengeMode after Fill.
    /// </summary>
    static StrengthBar Strength(GameObject canvas) => Fill(Script<StrengthBar>(Obj("StrengthBar", canvas, -600, 0)));

    /// <summary>
    /// Image, Rigidbody and a sphere collider; trigger is true only for the hoop prefab.
    /// </summary>
    static void AddBody(GameObject go, bool trigger)
    {
        go.AddComponent<Image>();
        go.AddComponent<Rigidbody>();
        go.AddComponent<SphereCollider>().isTrigger = trigger;
    }

    static GameObject BallPrefab() => Prefab("Ball", go =>
    {
        AddBody(go, false);
        Fill(Script<Ball>(go));
    });

    // ---- 3: level select ---------------------------------------------------------------------------------
    static void LevelSelect()
    {
        GameObject canvas = Canvas();
        var scene = Script<MapSelectScene>(Obj("MapSelectScene", canvas));
        scene.mapPrefab = Prefab("MapBtn", go =>
        {
            var btn = Script<MapSelectedBtn>(go);
            // Play and unplay buttons are set before Fill; Fill then gives starObs three
            // placeholders, which start hidden.
            btn.unPlayBtn = Btn("UnPlayBtn", go);
            btn.playBtn = Btn("PlayBtn", go);
            Fill(btn);
            foreach (GameObject star in btn.starObs) star.SetActive(false);
        });
        scene.hintBoxPanel = Obj("HintBoxPanel", canvas);
        scene.getItemBoxPrefab = Prefab("GetItemBox", go => Fill(Script<GetItemBox>(go)));
        scene.hintBoxPrefab = HintBoxPrefab();
        scene.boxPrefab = Prefab("MapBox", go =>
        {
            // Fill returns the script, so its 15 starArray placeholders can be hidden right after.
            MapSelectedBox box = Fill(Script<MapSelectedBox>(go));
            foreach (GameObject star in box.starArray) star.SetActive(false);
        });
        Fill(scene);
    }

    // ---- 4: daily challenge ------------------------------------------------------------------------------
    static void DailyChallenge()
    {
        GameObject canvas = Canvas();
        var scene = Script<LaunchChallengeScene>(Obj("LaunchChallengeScene", canvas));
        // The animation objects are children of the scene script's object.
        GameObject go = scene.gameObject;
        scene.ballPrefab = Prefab("ChallengeBall", b =>
        {
            AddBody(b, false);
            Script<LaunchChallengeBall>(b);
        });
        StrengthBar strength = Strength(canvas);
        // Set after Fill, on the same strength bar the scene receives.
        strength.isChallengeMode = true;
        scene.strengthBar = strength.gameObject;
        // The breathe animation is the only one started active; Anim places it at the origin, so
        // it is moved to (300, -150) afterwards.
        scene.breatheAni = Anim("BreatheAni", go, true);
        scene.breatheAni.transform.localPosition = new Vector3(300, -150, 0);
        scene.jumpAni = Anim("JumpAni", go);
        scene.kouLanSuccessAni = Anim("KouLanSuccessAni", go);
        scene.kouLanFailAni = Anim("KouLanFailAni", go);
        scene.kouLanPrefectAni = Anim("KouLanPrefectAni", go);
        scene.awakenAni = Anim("AwakenAni", go);
        scene.prefectAni1 = Anim("PrefectAni1", go);
        scene.prefectAni2 = Anim("PrefectAni2", go);
        scene.launchAni = Anim("LaunchAni", go);
        scene.gamesettlementPrefab = Prefab("ChallengeGamesettlement", b => Fill(Script<ChallengeGamesettlement>(b)));
        Fill(scene);
        Obj("Buttom", canvas, 0, -375, "Buttom").AddComponent<BoxCollider>();
    }

    // ---- 5: guide ----------------------------------------------------------------------------------------
    static void Guide()
    {
        GameObject canvas = Canvas();
        var scene = Script<NewGuideScene>(Obj("NewGuideScene", canvas));
        scene.operationPan = Pan("OperationPan", canvas);
        scene.strengthBar = Strength(canvas).gameObject;
        scene.launchBtn = Btn("LaunchBtn", canvas);
        // The launch button's click is wired in code to the scene's OnLaunchBtn.
        scene.launchBtn.GetComponent<Button>().onClick.AddListener(scene.OnLaunchBtn);
        scene.ballPrefab = Prefab("GuideBall", b =>
        {
            AddBody(b, false);
            Script<GuidBall>(b);
        });
        // In the guide scene the hoop is a scene object at (0, 100) rather than a prefab: tagged
        // LanKuang, with an Image and a trigger sphere but no Rigidbody.
        scene.lanKuang = Img("LanKuang", canvas, 0, 100, "LanKuang");
        scene.lanKuang.AddComponent<SphereCollider>().isTrigger = true;
        Fill(scene);
    }
}
