/*
 * The engine's part for the scenes: each builder makes the objects, components and field values
 * that a scene's scripts read, and wires its buttons to the public methods the scripts offer, as
 * the scene files do in Unity. Templates live under an inactive "Prefabs" object, as prefabs do.
 * Build indexes: 0 splash, 1 HallScene, 2 GameScene, 3 HallScene_MusicBall,
 * 4 SelectScene_MusicBall, 5 GameScene_MusicBall, 6 MainScene.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Pairs each scene name with the builder that fills it; the calls run in the order of the
    /// build indexes listed above.
    /// </summary>
    public static void Register()
    {
        Host.AddScene("SplashScene", Splash);
        Host.AddScene("HallScene", Hall);
        Host.AddScene("GameScene", Game);
        Host.AddScene("HallScene_MusicBall", MusicHall);
        Host.AddScene("SelectScene_MusicBall", MusicSelect);
        Host.AddScene("GameScene_MusicBall", MusicGame);
        Host.AddScene("MainScene", MainScene);
    }

    static void Splash()
    {
        Build.Sdk();
        // The splash script's loadScene field is given the shooter's hall as its scene name.
        Build.Add<TryToHideSplash>("Splash").loadScene = "HallScene";
        Build.Add<HideSlaphForAndroid>("HideSplash");
    }

    /// <summary>
    /// A sprite that carries only a name; that name is what the show command prints for an Image
    /// that holds it.
    /// </summary>
    static Sprite Sprite(string name) => new Sprite { name = name };

    static AudioSource Sound(string name, GameObject parent = null)
    {
        AudioSource source = Build.Add<AudioSource>(name, parent);
        // The clip is named after the source so that show can print which music is playing.
        source.clip = new AudioClip { name = name };
        return source;
    }

    static void Hall()
    {
        Build.Sdk();
        AudioSource music = Sound("HallMusic"), music2 = Sound("HallMusic2");
        GameObject canvas = Build.Obj("Canvas");
        Image background = Build.Add<Image>("Background", canvas);
        Text coins = Build.Text("CoinText", canvas);
        GameObject addCoinBtn = Build.Button("AddCoinBtn", canvas);
        GameObject storeBtn = Build.Button("StoreBtn", canvas);
        GameObject redPoint = Build.Obj("RedPoint", storeBtn, true, typeof(Animator));

        // The store's look: a disabled GameSceneManage with the hall's background and music.
        GameSceneManage look = Build.Add<GameSceneManage>("SceneLook");
        // Disabled, so Unity never calls its Start or Update; it only holds the background,
        // sprites and music that the store's GameObject_Manage field points to.
        look.enabled = false;
        SceneLook(look, background, music, music2);

        HallSceneManage hall = Build.Add<HallSceneManage>("HallManage");
        (hall.AddCoinLayer, hall.SettingLayer, hall.StoreLayer) = HallLayers(canvas, coins, addCoinBtn, look, redPoint);
        hall.AddCoinBtn = addCoinBtn;
        hall.SettingBtn = Build.Button("SettingBtn", canvas);
        hall.StoreBtn = storeBtn;
        hall.StartBtn = Build.Button("StartBtn", canvas);
        hall.GameBtn_1 = Build.Button("GameBtn_1", canvas);
        hall.GameBtn_2 = Build.Button("GameBtn_2", canvas);
        hall.CoinNumberText = coins.gameObject;
        hall.audioSource = music;
        Build.Add<CleanData>("Holder");
    }

    /// <summary>
    /// Fills the look fields that both scenes share: the background object, four scene sprites
    /// scene_1 to scene_4, and two background music sources.
    /// </summary>
    static void SceneLook(GameSceneManage manage, Image background, AudioSource music, AudioSource music2)
    {
        manage.sceneBg = background.gameObject;
        manage.SceneSprite_1 = Sprite("scene_1");
        manage.SceneSprite_2 = Sprite("scene_2");
        manage.SceneSprite_3 = Sprite("scene_3");
        manage.SceneSprite_4 = Sprite("scene_4");
        manage.audioSource_bgm_1 = music;
        manage.audioSource_bgm_2 = music2;
    }

    /// <summary>The daily coins, settings and store layers, which the hall and the shooter share.</summary>
    static (GameObject, GameObject, GameObject) HallLayers(GameObject canvas, Text coins, GameObject addCoinBtn, GameSceneManage manage, GameObject redPoint)
    {
        // Each layer starts inactive, and its close and action buttons are its children, so they
        // are not activeInHierarchy and the click command cannot find them until the layer is
        // shown.
        LuckyAwardManage lucky = Build.Add<LuckyAwardManage>("AddCoinLayer", canvas, false);
        lucky.closeBtn = Build.Button("AddCoinClose", lucky.gameObject);
        lucky.getAwardBtn = Build.Button("AddCoinGet", lucky.gameObject);
        lucky.CoinNumberText = coins.gameObject;
        lucky.addCoinBtn = addCoinBtn;

        SettingManage setting = Build.Add<SettingManage>("SettingLayer", canvas, false);
        setting.closeBtn = Build.Button("SettingClose", setting.gameObject);
        setting.shakeOnBtn = Build.Button("ShakeOn", setting.gameObject);
        setting.shakeOffBtn = Build.Button("ShakeOff", setting.gameObject);

        // The store holds two sub-layers, pillars with six items and scenes with four, and each
        // sub-layer has a button that switches to the other.
        StoreManage store = Build.Add<StoreManage>("StoreLayer", canvas, false);
        store.closeBtn = Build.Button("StoreClose", store.gameObject);
        store.GameObject_pillar_Layer = Build.Obj("PillarLayer", store.gameObject);
        store.GameObject_goto_scene_Btn = Build.Button("GotoScenes", store.GameObject_pillar_Layer);
        store.GameObject_pillar_Btn_Arry = StoreItems("Pillar_", 6, store.GameObject_pillar_Layer);
        store.GameObject_scene_Layer = Build.Obj("SceneLayer", store.gameObject);
        store.GameObject_goto_pillar_Btn = Build.Button("GotoPillars", store.GameObject_scene_Layer);
        store.GameObject_scene_Btn_Arry = StoreItems("Scene_", 4, store.GameObject_scene_Layer);
        store.GameObject_Hall_coin_Text = coins.gameObject;
        // In the hall this is the disabled look holder; in the shooter it is the running
        // GameSceneManage itself.
        store.GameObject_Manage = manage;
        store.m_redPoint = redPoint;
        return (lucky.gameObject, setting.gameObject, store.gameObject);
    }

    /// <summary>
    /// Builds count item buttons, each with Image_price and Image_select children; while a child is
    /// active, show lists its name in brackets after the button.
    /// </summary>
    static GameObject[] StoreItems(string prefix, int count, GameObject parent)
    {
        GameObject[] items = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            // Numbers start at 1: with prefix Pillar_ and count 6, the loop names Pillar_1 to
            // Pillar_6.
            items[i] = Build.Button(prefix + (i + 1), parent);
            Build.Add<Image>("Image_price", items[i]);
            Build.Add<Image>("Image_select", items[i]);
        }
        return items;
    }

    static void Game()
    {
        Build.Sdk();
        ADManager ad = Build.Add<ADManager>("ADManager");
        ad.IsAutoManageBanner = true;
        ad.gameObject.AddComponent<AndroidBack>();
        // The camera at x 2 lines up with the cannon and with both barrier ring centres, which
        // also sit at x 2; along z the order is camera 90, cannon 112, then rings at 128.38 and
        // 135.38.
        GameObject camera = Build.Obj("Main Camera", null, true, typeof(Camera)).At(2, 10, 90);
        // The MainCamera tag is what Unity's Camera.main looks for.
        camera.tag = "MainCamera";
        GameObject models = Build.Obj("Models");
        GameObject particles = Build.Obj("Particle System", models, false, typeof(ParticleSystem));
        GameObject cannon = Build.Obj("Cannon", null, true, typeof(PaoTaiManage)).At(2, -3, 112);
        // Templates under this inactive parent are not active in the hierarchy, even those built
        // with active true, so they take no part in the scene; a copy made from one keeps its own
        // active flag.
        GameObject prefabs = Build.Obj("Prefabs", null, false);

        GameObject canvas = Build.Obj("Canvas");
        Image background = Build.Add<Image>("Background", canvas);
        Text coins = Build.Text("CoinText", canvas);
        GameObject addCoinBtn = Build.Button("AddCoinBtn", canvas);
        GameObject storeBtn = Build.Button("StoreBtn", canvas);
        GameObject redPoint = Build.Obj("RedPoint", storeBtn, true, typeof(Animator));
        // The circle tip starts hidden and is handed to the bullet template below.
        GameObject circle = Build.Obj("CircleTip", canvas, false, typeof(Animator));

        GameSceneManage game = Build.Add<GameSceneManage>("GameManage");
        SceneLook(game, background, Sound("Music1"), Sound("Music2"));
        (game.AddCoinLayer, game.SettingLayer, game.StoreLayer) = HallLayers(canvas, coins, addCoinBtn, game, redPoint);
        game.AddCoinBtn = addCoinBtn;
        game.SettingBtn = Build.Button("SettingBtn", canvas);
        game.StoreBtn = storeBtn;
        game.BackBtn = Build.Button("BackBtn", canvas);
        game.CoinNumberText = coins.gameObject;
        game.LevelNumberText = Build.Text("LevelText", canvas).gameObject;
        // The power bar is built as a button, so the click command can target it by the name
        // Power.
        game.m_progress = Build.Button("Power", canvas);
        game.m_PowerScaleBg = Build.Obj("PowerBg", canvas, true, typeof(Animator));
        game.m_tip = Build.Obj("Tip", canvas);
        game.m_perfectTip = Build.Obj("PerfectTip", canvas, false, typeof(Animator));
        game.m_redPoint = redPoint;
        game.ModelParentLayer = models;
        game.m_paotai = cannon;
        game.m_camera = camera;
        game.m_ParticleSystem = particles;
        game.audioSource_success = Sound("SuccessSound");
        game.audioSource_perfect = Sound("PerfectSound");
        game.audioSource_coin = Sound("CoinSound");
        game.SceneMode = SceneMode(prefabs);
        game.YeZiMode = TargetRing(prefabs);
        game.BulletMode = Bullet(prefabs, circle);

        // The reward and revive layers start hidden; both are given the same coin text object as
        // the top bar.
        GameOverManage over = Build.Add<GameOverManage>("GameOverLayer", canvas, false);
        game.GameOverLayer = over.gameObject;
        over.TextCoin_Hall = coins.gameObject;
        over.TextCoin = Build.Text("RewardText", over.gameObject).gameObject;
        over.CloseBtn = Build.Button("RewardClose", over.gameObject);
        over.GetBtn = Build.Button("RewardGet", over.gameObject);
        over.GetDoubelBtn = Build.Button("RewardDouble", over.gameObject);

        FuHuoManage revive = Build.Add<FuHuoManage>("FuHuoLayer", canvas, false);
        game.FuHuoLayer = revive.gameObject;
        revive.TextCoin_Hall = coins.gameObject;
        revive.TextTime = Build.Text("ReviveTime", revive.gameObject).gameObject;
        revive.CloseBtn = Build.Button("ReviveClose", revive.gameObject);
        revive.UseCoinBtn = Build.Button("ReviveCoin", revive.gameObject);
        revive.UseFreeBtn = Build.Button("ReviveFree", revive.gameObject);
        revive.m_coin_less = Build.Obj("CoinLess", revive.gameObject, false, typeof(Animator));
    }

    /// <summary>
    /// One level's scenery, placed as level 1's: backgrounds, pillars and the two barrier rings,
    /// whose rims the shots cross (yezi_1 nearer the cannon). Their segments turn about the ring's
    /// centre and start hidden; the code shows the blockers and their green edges.
    /// </summary>
    static GameObject SceneMode(GameObject prefabs)
    {
        // The scenery sits at (0, 23.8, 293.6), turned -25° about the x axis.
        GameObject scene = Build.Obj("SceneMode", prefabs).At(0, 23.8f, 293.6f);
        scene.transform.rotation = Quaternion.Euler(-25, 0, 0);
        // Backgrounds scene_1 to scene_4 and pillars zhuzi_1 to zhuzi_6 are empty named objects;
        // four and six match the store's scene and pillar item counts.
        for (int i = 1; i <= 4; i++) Build.Obj("scene_" + i, scene);
        for (int i = 1; i <= 6; i++) Build.Obj("zhuzi_" + i, scene);
        // At sets world positions, so these ring centres are world coordinates at build time and
        // do not take on SceneMode's offset or tilt; the tag passed is set on every segment of
        // that ring.
        BarrierRing(scene, "yezi_1", "black", new Vector3(2, -0.66f, 128.38f));
        BarrierRing(scene, "yezi_2", "grey", new Vector3(2, 5.32f, 135.38f));
        return scene;
    }

    static void BarrierRing(GameObject scene, string name, string tag, Vector3 centre)
    {
        GameObject ring = Build.Obj(name, scene).At(centre.x, centre.y, centre.z);
        for (int i = 0; i < 41; i++)
        {
            GameObject segment = Build.Obj(name + "_" + i, ring, false, typeof(MeshRenderer), typeof(CircleManage));
            segment.tag = tag;
            // Segments are spaced 360/41 degrees apart: i = 1 gives about 8.78° and i = 40 about
            // 351.22°, so the 41 steps close the circle without one landing on 360°.
            segment.transform.localRotation = Quaternion.Euler(0, 0, 360f * i / 41);
            // The box is offset 8 units along the segment's local y, so after the turn above, each
            // box sits on the rim 8 units from the ring's centre.
            Collide(segment, new Vector3(0, 8, 0), new Vector3(1.2f, 1.2f, 1.2f));
        }
    }

    /// <summary>The target ring: 40 segments of 9°, each with a coin; the top one meets the shots.</summary>
    static GameObject TargetRing(GameObject prefabs)
    {
        GameObject ring = Build.Obj("YeZiMode", prefabs);
        for (int i = 0; i < 40; i++)
        {
            GameObject segment = Build.Obj("segment_" + i, ring, true, typeof(MeshRenderer));
            // Segments start at 4° and step 9°: i = 0 gives 4° and i = 39 gives 355°, with 40 × 9°
            // covering the full turn.
            segment.transform.localRotation = Quaternion.Euler(0, 0, 4 + 9 * i);
            // Each box sits 5.4 units out along its segment's local y, so the boxes form a ring of
            // that radius around the parent's origin.
            Collide(segment, new Vector3(0, 5.4f, 0), new Vector3(0.7f, 3f, 2f));
            Build.Obj("jinbi", segment);
        }
        return ring;
    }

    static void Collide(GameObject go, Vector3 centre, Vector3 size)
    {
        // A trigger box reports overlaps without pushing bodies apart.
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = centre;
        box.size = size;
    }

    static GameObject Bullet(GameObject prefabs, GameObject circle)
    {
        GameObject bullet = Build.Obj("Bullet", prefabs, true, typeof(MeshRenderer), typeof(SphereCollider), typeof(Rigidbody), typeof(AudioSource));
        BulletManage manage = bullet.AddComponent<BulletManage>();
        // Because this points at the bullet's own AudioSource, a copy made with Instantiate refers
        // to the copy's source, while m_circle stays on the one scene object.
        manage.audioSource = bullet.GetComponent<AudioSource>();
        manage.m_circle = circle;
        return bullet;
    }
}
