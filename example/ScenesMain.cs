/*
 * The stacking game's scene: the stack (tagged CubeList) is the base, 3 by 3 and one unit high,
 * with the placed cubes as its children; the player's block starts one layer above it.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void MainScene()
    {
        Build.Sdk();
        GameObject camera = Build.Obj("Main Camera", null, true, typeof(Camera)).At(-10, 10, -10);
        camera.tag = "MainCamera";
        // For an orthographic camera, Unity takes this value as half the view's height, here 6
        // world units.
        camera.GetComponent<Camera>().orthographicSize = 6;
        // The stack has a MeshRenderer because show reads its material's texture as the skin;
        // ColorManager and the unlock panel also hold it.
        GameObject cubes = Build.Obj("Cubes", null, true, typeof(MeshRenderer), typeof(Cubes));
        cubes.tag = "CubeList";
        cubes.transform.localScale = new Vector3(3, 1, 3);
        // Waste's child count is what show prints as pieces falling, and the player's waste field
        // points here.
        GameObject waste = Build.Obj("Waste", null, true, typeof(Waste));
        GameObject prefabs = Build.Obj("Prefabs", null, false);
        // x = -4 puts the block 4 units off the stack's centre: its 3-wide footprint spans -5.5 to
        // -2.5 on x, clear of the base's -1.5 to 1.5.
        GameObject player = Build.Obj("Player", null, true, typeof(MeshRenderer)).At(-4, 1, 0);
        // show finds the block by this tag.
        player.tag = "Player";
        player.transform.localScale = new Vector3(3, 1, 3);
        Player move = player.AddComponent<Player>();
        move.waste = waste;
        // The perfect sprite is a template under the inactive Prefabs object.
        move.perfectSprite = Build.Obj("PerfectSprite", prefabs, true, typeof(SpriteRenderer), typeof(PerfectSpriteManager));
        camera.AddComponent<CameraManager>().Player = player;

        UIManager ui = Build.Add<UIManager>("UIManager");
        Build.Add<GameStatusManager>("GameStatus").player = player;
        Build.Add<TimeManager>("TimeManager");
        ColorManager color = Build.Add<ColorManager>("ColorManager");
        color.player = player;
        color.cubes = cubes;

        GameObject canvas = Build.Obj("Canvas");
        MenuUI menu = Build.Add<MenuUI>("MenuUI", canvas);
        ui.StartUI = menu.gameObject;
        menu.historyScoreText = Build.Text("BestText", menu.gameObject);
        menu.returnStepNumber = Build.Text("ReturnStepText", menu.gameObject);
        // PlayButton sits on a plain object without a Button, so the click command can reach it
        // only if the script itself handles pointer clicks.
        PlayButton play = Build.Add<PlayButton>("PlayButton", menu.gameObject);
        play.Player = player;
        play.Panel = menu.gameObject;
        play.Cube = cubes;
        // Menu buttons are wired straight to MenuUI's public methods, as a scene file's OnClick
        // list would wire them.
        Build.Button("SkinBtn", menu.gameObject, menu.OnSkinClick);
        Build.Button("ReturnSkillBtn", menu.gameObject, menu.OnReturnSkillClick);
        menu.ReturnStepSkillPanel = Build.Obj("ReturnStepPanel", menu.gameObject, false);
        menu.returnStepNumberPropmtText = Build.Text("ReturnStepPrompt", menu.ReturnStepSkillPanel);
        Build.Button("ReturnClose", menu.ReturnStepSkillPanel, menu.OnReturnCloseClick);
        // The audio on and off buttons get no listener here; only their Button components are
        // handed over.
        AudioBtnManager audio = Build.Add<AudioBtnManager>("AudioBtns", menu.gameObject);
        audio.audio_On = Build.Button("AudioOn", audio.gameObject).GetComponent<Button>();
        audio.audio_Off = Build.Button("AudioOff", audio.gameObject).GetComponent<Button>();
        menu.SkinPanel = SkinPanel(menu, cubes);

        GameUI game = Build.Add<GameUI>("GameUI", canvas, false);
        ui.GameUI = game.gameObject;
        game.scoreText = Build.Text("ScoreText", game.gameObject).gameObject;
        // The return-step button lies under an inactive holder, so it stays out of click and show
        // until the holder is activated.
        GameObject holder = Build.Obj("ReturnStepHolder", game.gameObject, false);
        GameObject returnButton = Build.Button("ReturnStepBtn", holder, game.OnReturnStepButtonClick);
        game.returnStepNumberText = Build.Text("ReturnStepCount", returnButton);
        game.ADReturnStepPanel = Build.Obj("ADReturnPanel", game.gameObject);
        Build.Button("ADReturnWatch", game.ADReturnStepPanel, game.OnADReturnClick);
        Build.Button("ADReturnClose", game.ADReturnStepPanel, game.OnADCloseClick);

        GameOverUI over = Build.Add<GameOverUI>("GameOverUI", canvas, false);
        ui.GameOverUI = over.gameObject;
        over.scoreText = Build.Text("FinalScore", over.gameObject).gameObject;
        over.highestScoreText = Build.Text("FinalBest", over.gameObject).gameObject;
        Build.Button("RetryBtn", over.gameObject, over.OnRetryClick);
        Build.Button("BackBtn", over.gameObject, over.OnBackClick);
        ADUIManager ad = over.gameObject.AddComponent<ADUIManager>();
        ad.ADButtonOne = Build.Button("ADButtonOne", over.gameObject, ad.OnADButtonOneClick);
        // Adding a RectTransform replaces the plain Transform; the first ad button is placed 260
        // units left of its anchor, and the second starts inactive.
        ad.ADButtonOne.AddComponent<RectTransform>().anchoredPosition3D = new Vector3(-260, 0, 0);
        ad.ADButtonTwo = Build.Button("ADButtonTwo", over.gameObject, ad.OnADButtonTwoClick, false);
        ad.ADButtonTwo.AddComponent<RectTransform>();
        // The chained assignment gives both ad buttons the ADButton tag.
        ad.ADButtonOne.tag = ad.ADButtonTwo.tag = "ADButton";

        ui.fade = Build.Add<Image>("Fade", canvas);
    }

    /// <summary>The skin panel: nine tiles (IDs 0 to 8) and the unlock panel they fill.</summary>
    static GameObject SkinPanel(MenuUI menu, GameObject cubes)
    {
        SkinManager skins = Build.Add<SkinManager>("SkinPanel", menu.gameObject, false);
        Build.Button("SkinClose", skins.gameObject, menu.OnCloseSkinClick);
        skins.UnlockSkinNumber = Build.Text("UnlockCount", skins.gameObject);
        // Visible treats an object under a CanvasGroup whose blocksRaycasts is false as hidden, so
        // that flag on these two groups decides which buttons click and show can reach.
        skins.SkinItemsPanel = Build.Add<CanvasGroup>("SkinItems", skins.gameObject);
        skins.itemsContent = Build.Obj("Items", skins.SkinItemsPanel.gameObject);
        skins.SkinUnlockPanel = Build.Add<CanvasGroup>("SkinUnlock", skins.gameObject);
        SkinUnlockPanel unlock = skins.SkinUnlockPanel.gameObject.AddComponent<SkinUnlockPanel>();
        unlock.condition = Build.Add<Image>("Condition", unlock.gameObject);
        unlock.condition.gameObject.AddComponent<RectTransform>();
        unlock.skinImage = Build.Add<Image>("SkinImage", unlock.gameObject);
        unlock.UseButton = Build.Button("UseBtn", unlock.gameObject, unlock.OnUseClick).GetComponent<Button>();
        Build.Button("OKBtn", unlock.gameObject, unlock.OnOKClick);
        unlock.Cubes = cubes;
        // Tile IDs run from 0 to 8, with one Skin_ID object each under Items.
        for (int id = 0; id < 9; id++)
        {
            SkinItem item = Build.Add<SkinItem>("Skin_" + id, skins.itemsContent);
            item.gameObject.AddComponent<Image>();
            item.ID = id;
            item.skinBG = skins.SkinItemsPanel;
            item.SkinUnlockPanel = skins.SkinUnlockPanel;
            item.skinUnlockPanel = unlock;
            // IDs 1, 7 and 8 unlock by score; every other ID takes the OTHER condition.
            item.conditionType = id == 1 || id == 7 || id == 8 ? SkinItem.SkinConditionType.SCORE : SkinItem.SkinConditionType.OTHER;
            item.skinImage = Sprite("skin_" + id);
            // Skin 0 has no unlock condition sprite, and every tile shares the same condition_2_ad
            // sprite.
            item.unlockCondition = id == 0 ? null : Sprite("condition_" + id);
            item.ID2UnlockCondition = Sprite("condition_2_ad");
            item.t_Toggle = Build.Add<Toggle>("Toggle_" + id, item.gameObject);
        }
        return skins.gameObject;
    }
}
