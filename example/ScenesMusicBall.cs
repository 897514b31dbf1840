/*
 * The music ball game's scenes: its hall (power, notes, rules, settings, ball skins), the song
 * select with three pages of five songs, and the game, where the ball falls onto block 1 and then
 * lands on the blocks that the level places 75 apart.
 */
using UnityEngine;
using UnityEngine.UI;
using MusicBall;

public static partial class Scenes
{
    /// <summary>The notes, power and power timer that the hall and the select scene show.</summary>
    static (Text notes, Text power, GameObject time, Button addNote, Button addPower, GameObject tip) Counters(GameObject canvas)
    {
        // Each call makes a fresh set of six objects on the given canvas, in the order the tuple
        // names them; the time counter is returned as its GameObject and the two add buttons as
        // their Button components.
        return (Build.Text("NoteText", canvas), Build.Text("PowerText", canvas), Build.Text("TimeText", canvas).gameObject,
            Build.Button("AddNote", canvas).GetComponent<Button>(), Build.Button("AddPower", canvas).GetComponent<Button>(),
            Build.Obj("AddPowerTip", canvas, true, typeof(Animator)));
    }

    static void MusicHall()
    {
        Build.Sdk();
        // Background music and effects each get an AudioSource child with no clip, so show prints
        // the object name, Music or Effect, when one plays.
        audioManage audio = Build.Add<audioManage>("Audio");
        audio.bgAudioSource = Build.Add<AudioSource>("Music", audio.gameObject);
        audio.audioSourceEffect = Build.Add<AudioSource>("Effect", audio.gameObject);
        Build.Add<LoadMusicInfo>("LoadMusicInfo");
        GameObject canvas = Build.Obj("Canvas");
        MusicBall.HallSceneManage hall = Build.Add<MusicBall.HallSceneManage>("HallManage");
        (hall.noteNumberText, hall.powerNumberText, hall.textTime, hall.AddNote, hall.AddPower, hall.addPower_tip) = Counters(canvas);
        hall.addNote_unable = Sprite("addNote_unable");
        hall.addPower_unable = Sprite("addPower_unable");
        // Counters builds these buttons without listeners, so each scene wires them to its own
        // manager.
        hall.AddNote.onClick.AddListener(hall.addNoteLayer);
        hall.AddPower.onClick.AddListener(hall.addPowerLayer);
        Build.Button("StartBtn", canvas, hall.gotoSelectScene);
        Build.Button("WanfaBtn", canvas, hall.addWanfaLayer);
        Build.Button("SettingBtn", canvas, hall.addSettingLayer);
        Build.Button("SkinBtn", canvas, hall.addSkinLayer);

        (hall.AddPowerLayer, hall.AddNoteLayer) = PowerAndNoteLayers(canvas, hall.getPower, hall.getNote);
        hall.GameWanfaLayer = Build.Obj("WanfaLayer", canvas, false);
        // The lambda reads hall.GameWanfaLayer when clicked, so it hides the layer assigned on the
        // line above.
        Build.Button("WanfaClose", hall.GameWanfaLayer, () => hall.GameWanfaLayer.SetActive(false));

        MusicBall.SettingManage setting = Build.Add<MusicBall.SettingManage>("SettingLayer", canvas, false);
        hall.SettingLayer = setting.gameObject;
        // Music and effect each have an on and an off button, given to the settings script without
        // listeners.
        setting.audio_On = Build.Button("MusicOn", setting.gameObject).GetComponent<Button>();
        setting.audio_Off = Build.Button("MusicOff", setting.gameObject).GetComponent<Button>();
        setting.effect_On = Build.Button("EffectOn", setting.gameObject).GetComponent<Button>();
        setting.effect_Off = Build.Button("EffectOff", setting.gameObject).GetComponent<Button>();
        Build.Button("SettingClose", setting.gameObject, setting.hideSelf);

        SkinManage skin = Build.Add<SkinManage>("SkinLayer", canvas, false);
        hall.SkinLayer = skin.gameObject;
        // Seven skin models, all inactive at first; model i costs PRICE[i], so models 0 and 2 are
        // free and model 6 costs 100.
        skin.model = new GameObject[7];
        for (int i = 0; i < 7; i++) skin.model[i] = Build.Obj("Model_" + i, skin.gameObject, false);
        skin.PRICE = new[] { 0, 20, 0, 40, 60, 80, 100 };
        // The skin layer shares the hall's note counter text rather than a copy of it.
        skin.noteNumberText = hall.noteNumberText;
        skin.lessNote_tip = Build.Text("SkinTip", skin.gameObject);
        skin.lessNote_tip.gameObject.AddComponent<Animator>();
        skin.current_price = Build.Text("SkinPrice", skin.gameObject);
        skin.free_price = Build.Add<Image>("SkinFree", skin.gameObject);
        skin.own_skin = Build.Add<Image>("SkinOwned", skin.gameObject);
        skin.Image_note = Build.Add<Image>("SkinNoteIcon", skin.gameObject);
        skin.leftMoveBtn = Build.Button("SkinLeft", skin.gameObject, skin.leftMove);
        skin.rightMoveBtn = Build.Button("SkinRight", skin.gameObject, skin.rightMove);
        skin.buyBtn = Build.Button("SkinBuy", skin.gameObject, skin.buySkin).GetComponent<Button>();
        skin.useBtn = Build.Button("SkinUse", skin.gameObject, skin.useSkin).GetComponent<Button>();
        // The using button gets no listener; only buy and use are wired here.
        skin.usingBtn = Build.Button("SkinUsing", skin.gameObject).GetComponent<Button>();
        Build.Button("SkinClose", skin.gameObject, skin.hideSelf);
    }

    /// <summary>
    /// Shared by hall and select: the buy buttons call the given scene-manager callbacks, the close
    /// buttons call each layer's own hideSelf, and the power layer comes first in the result.
    /// </summary>
    static (GameObject, GameObject) PowerAndNoteLayers(GameObject canvas, UnityEngine.Events.UnityAction getPower, UnityEngine.Events.UnityAction getNote)
    {
        AddPowerManage power = Build.Add<AddPowerManage>("AddPowerLayer", canvas, false);
        Build.Button("BuyPower", power.gameObject, getPower);
        Build.Button("AddPowerClose", power.gameObject, power.hideSelf);
        AddNoteManage note = Build.Add<AddNoteManage>("AddNoteLayer", canvas, false);
        Build.Button("GetNote", note.gameObject, getNote);
        Build.Button("AddNoteClose", note.gameObject, note.hideSelf);
        return (power.gameObject, note.gameObject);
    }

    static void MusicSelect()
    {
        Build.Sdk();
        GameObject canvas = Build.Obj("Canvas");
        SelectScenManage select = Build.Add<SelectScenManage>("SelectManage");
        (select.noteNumberText, select.powerNumberText, select.textTime, select.AddNote, select.AddPower, select.addPower_tip) = Counters(canvas);
        select.addNote_unable = Sprite("addNote_unable");
        select.addPower_unable = Sprite("addPower_unable");
        select.AddNote.onClick.AddListener(select.addNoteLayer);
        select.AddPower.onClick.AddListener(select.addPowerLayer);
        (select.AddPowerLayer, select.AddNoteLayer) = PowerAndNoteLayers(canvas, select.getPower, select.getNote);
        select.gameMode_number = Build.Add<Image>("ModeNumber", canvas);
        select.gameMode_title = Build.Add<Image>("ModeTitle", canvas);
        select.number_1 = Sprite("number_1");
        select.number_2 = Sprite("number_2");
        select.number_3 = Sprite("number_3");
        select.title_1 = Sprite("title_1");
        select.title_2 = Sprite("title_2");
        select.title_3 = Sprite("title_3");
        select.leftMoveBtn = Build.Button("ModeLeft", canvas, select.movetoLeft);
        select.rightMoveBtn = Build.Button("ModeRight", canvas, select.movetoRight);
        Build.Button("BackBtn", canvas, select.gotoHallScene);
        select.lessNote_tip = Build.Text("Tip", canvas).gameObject;
        select.lessNote_tip.AddComponent<Animator>();
        // There is one price per song index from 0 to 14, read page by page: the first song of
        // each page (indexes 0, 5 and 10) and index 1 cost 0, and index 7, Song_8, costs 30.
        select.PRICE = new[] { 0, 0, 10, 20, 30, 0, 20, 30, 40, 50, 0, 30, 40, 50, 60 };

        // Three pages of five songs each, and every page has its own Content object, which the
        // select script receives.
        GameObject[] pages = new GameObject[3];
        select.content = new GameObject[3];
        for (int page = 0; page < 3; page++)
        {
            pages[page] = Build.Obj("Page_" + (page + 1), canvas);
            select.content[page] = Build.Obj("Content_" + (page + 1), pages[page]);
            for (int i = 0; i < 5; i++)
            {
                // Songs are numbered across pages: on page 1 (the second), i = 2 gives song 7 and
                // the objects Song_8, Play_8 and so on.
                int song = page * 5 + i;
                string n = (song + 1).ToString();
                // song is declared inside the loop, so each lambda captures its own copy;
                // capturing page or i would see their values after the loops end.
                GameObject button = Build.Button("Song_" + n, select.content[page], () => select.startGame(song));
                // Play_n is a child of Song_n and calls gotoGameScene, while the parent calls
                // startGame, both with the same index.
                Build.Button("Play_" + n, button, () => select.gotoGameScene(song));
                Build.Text("Title_" + n, button).text = "song" + n;
                Build.Add<Image>("Cover_" + n, button);
                Build.Add<Image>("Frame_" + n, button);
                for (int star = 1; star <= 3; star++) Build.Add<Image>("Star" + star + "_" + n, button);
                // Buy_n calls buyMusic with the index and holds the Price_n text.
                GameObject buy = Build.Button("Buy_" + n, button, () => select.buyMusic(song));
                Build.Text("Price_" + n, buy);
            }
        }
        (select.scrollView_1, select.scrollView_2, select.scrollView_3) = (pages[0], pages[1], pages[2]);
    }

    static void MusicGame()
    {
        Build.Sdk();
        // The camera rig carries the MainCamera tag and is the object every ball gets as
        // carema_model.
        GameObject rig = Build.Obj("CameraRig", null, true, typeof(Camera)).At(0, 40, -50);
        rig.tag = "MainCamera";
        GameObject prefabs = Build.Obj("Prefabs", null, false);
        GameObject canvas = Build.Obj("Canvas");
        MusicBall.GameSceneManage game = Build.Add<MusicBall.GameSceneManage>("GameManage");
        // Block and tree templates live under the inactive Prefabs object.
        game.Block_1 = Block(prefabs, "Block_1");
        game.Block_2 = Block(prefabs, "Block_2");
        game.Block_3 = Block(prefabs, "Block_3");
        game.Tree_1 = Build.Obj("Tree_1", prefabs);
        game.Tree_2 = Build.Obj("Tree_2", prefabs);
        game.Tree_3 = Build.Obj("Tree_3", prefabs);
        game.bg = Build.Add<Image>("Background", canvas).gameObject;
        // Nine background sprites, bg_1_1 to bg_3_3, serve the one background Image.
        game.bg_1_1 = Sprite("bg_1_1"); game.bg_1_2 = Sprite("bg_1_2"); game.bg_1_3 = Sprite("bg_1_3");
        game.bg_2_1 = Sprite("bg_2_1"); game.bg_2_2 = Sprite("bg_2_2"); game.bg_2_3 = Sprite("bg_2_3");
        game.bg_3_1 = Sprite("bg_3_1"); game.bg_3_2 = Sprite("bg_3_2"); game.bg_3_3 = Sprite("bg_3_3");
        game.light = Build.Obj("Light", null, true, typeof(Light));
        game.image_shou = Build.Obj("HandTip", canvas, true, typeof(Animator));
        game.image_huadong = Build.Obj("SlideTip", canvas);
        game.lessNote_tip = Build.Obj("Tip", canvas, true, typeof(Animator));
        Build.Button("BackBtn", canvas, game.gotoSelectScene);

        Text score = Build.Text("Score", canvas);
        // The three stars start hidden and are shared by every ball.
        GameObject[] stars = { Build.Obj("Star_1", canvas, false), Build.Obj("Star_2", canvas, false), Build.Obj("Star_3", canvas, false) };
        // There are seven balls, the same count as the hall's skin models; each starts inactive at
        // (0, 20, 100) with its own Rigidbody.
        game.ballArray = new GameObject[7];
        for (int i = 0; i < 7; i++)
        {
            GameObject ball = Build.Obj("Ball_" + i, null, false, typeof(MeshRenderer), typeof(Rigidbody)).At(0, 20, 100);
            // The ball's sphere collider has radius 4, twice the half-height of a block's box.
            ball.AddComponent<SphereCollider>().radius = 4;
            BallManage manage = ball.AddComponent<BallManage>();
            manage.carema_model = rig;
            // Every ball gets the same score text.
            manage.score = score;
            (manage.star_1, manage.star_2, manage.star_3) = (stars[0], stars[1], stars[2]);
            game.ballArray[i] = ball;
        }

        // The revive and game over layers start hidden, and their buttons call the game manager
        // directly.
        game.fuhuoLayer = Build.Obj("FuHuoLayer", canvas, false);
        Build.Button("ReviveNotes", game.fuhuoLayer, game.noteFuHuoLayer);
        Build.Button("ReviveFree", game.fuhuoLayer, game.freeFuHuoLayer);
        Build.Button("ReviveClose", game.fuhuoLayer, game.closeFuHuoLayer);
        game.gameoverLayer = Build.Obj("GameOverLayer", canvas, false);
        game.star_1 = Build.Add<Image>("OverStar_1", game.gameoverLayer);
        game.star_2 = Build.Add<Image>("OverStar_2", game.gameoverLayer);
        game.star_3 = Build.Add<Image>("OverStar_3", game.gameoverLayer);
        game.score_text = Build.Text("FinalScore", game.gameoverLayer);
        game.note_number = Build.Text("FinalNotes", game.gameoverLayer);
        Build.Button("Again", game.gameoverLayer, game.playAgainst);
        Build.Button("Back", game.gameoverLayer, game.gotoSelectScene);
    }

    /// <summary>A block: 16 wide and deep, 4 high, with its landing effect as a child.</summary>
    static GameObject Block(GameObject prefabs, string name)
    {
        GameObject block = Build.Obj(name, prefabs, true, typeof(MeshRenderer));
        // The trigger box is centred on the block's origin, 16 by 16 across and 4 high, so it
        // reaches 8 to each side and 2 up and down.
        Collide(block, Vector3.zero, new Vector3(16, 4, 16));
        // The effect starts inactive and is a SpriteRenderer; BlockManage holds it as effectImage.
        block.AddComponent<BlockManage>().effectImage = Build.Obj("Effect", block, false, typeof(SpriteRenderer));
        return block;
    }
}
