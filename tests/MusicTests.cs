/*
 * Exercises the music-ball mode reached by GameBtn_1: power that refills over time, daily notes,
 * the hall layers, audio settings, skins, the song select pages and full songs. StartSong marks a
 * song owned, fills power and clicks through the select pages to the song's Play button. Steer
 * then plays by dragging the ball over each next block until a condition holds. Ball, Blocks and
 * NextBlock search the host's active objects by their BallManage and BlockManage components. Power
 * is always set together with GetPowerTime, a timestamp in seconds built by Now, so the refill can
 * be traced.
 */
using System;
using System.Linq;
using MusicBall;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MusicTests : GameTest
{
    /// <summary>
    /// Builds a DateManager timestamp from the given number of seconds ago, returned as a string;
    /// callers parse it back to store GetPowerTime.
    /// </summary>
    static string Now(int secondsAgo) => ((int)DateManager.ConvertDateTimeToLong(DateTime.Now) - secondsAgo).ToString();

    void EnterHall() => FromHall("GameBtn_1");

    [Fact]
    public void PowerComesBackOneEveryFiveMinutesUpToForty()
    {
        PlayerPrefs.SetInt("powerNumber", 10);
        // 700 seconds since the last refill hold two whole 300-second periods, so power 10 shows
        // as 12.
        PlayerPrefs.SetInt("GetPowerTime", int.Parse(Now(700)));
        EnterHall();
        Run("click StartBtn", "wait 0.1");
        Assert.Equal("12", TextOf("PowerText"));
        StartSong(0);
        // The refill is worked out again on the way back through escape and BackBtn, each time
        // showing 12.
        PlayerPrefs.SetInt("powerNumber", 10);
        PlayerPrefs.SetInt("GetPowerTime", int.Parse(Now(700)));
        Run("key escape", "wait 0.1");
        Assert.Equal("12", TextOf("PowerText"));
        Run("click BackBtn", "wait 0.1");
        Assert.Equal("12", TextOf("PowerText"));
        PlayerPrefs.SetInt("powerNumber", 10);
        // 599 seconds give one period, so power is 11 with one second left, shown as "00:01".
        // After 1.1 seconds the second point is added and the timer restarts at "05:00".
        PlayerPrefs.SetInt("GetPowerTime", int.Parse(Now(599)));
        EnterHall();
        Assert.Equal("11", TextOf("PowerText"));
        Assert.Equal("00:01", TextOf("TimeText"));
        Run("wait 1.1");
        Assert.Equal(12, PlayerPrefs.GetInt("powerNumber"));
        Assert.Equal("05:00", TextOf("TimeText"));
        PlayerPrefs.SetInt("powerNumber", 39);
        // One period from 39 reaches the cap of 40, where the timer hides and AddPower is
        // disabled.
        PlayerPrefs.SetInt("GetPowerTime", int.Parse(Now(300)));
        EnterHall();
        Assert.Equal("40", TextOf("PowerText"));
        Assert.False(Shown("TimeText"));
        Assert.False(Find<Button>("AddPower").interactable);
    }

    [Fact]
    public void NotesOnceADayAndPowerForNotes()
    {
        PlayerPrefs.SetInt("noteNumber", 29);
        EnterHall();
        Run("click AddNote", "click GetNote");
        // The daily note gift adds 20, taking 29 to 49, shows the native hall ad once and disables
        // AddNote.
        Assert.Equal(49, PlayerPrefs.GetInt("noteNumber"));
        Assert.Equal("49", TextOf("NoteText"));
        Assert.Equal(1, Count("showNativeHallStatic"));
        Assert.False(Find<Button>("AddNote").interactable);
        PlayerPrefs.SetInt("powerNumber", 5);
        PlayerPrefs.SetInt("GetPowerTime", int.Parse(Now(0)));
        EnterHall();
        Run("click AddPower", "click BuyPower");
        // With 5 notes, buying power fails with the tip animation and changes nothing. With 60
        // notes it fills power to 40 and leaves 20 notes.
        Assert.Equal("Tips", Find<Animator>("AddPowerTip").state);
        Assert.Equal(5, PlayerPrefs.GetInt("powerNumber"));
        Assert.Equal("5", TextOf("PowerText"));
        PlayerPrefs.SetInt("noteNumber", 60);
        Run("click BuyPower");
        Assert.Equal(40, PlayerPrefs.GetInt("powerNumber"));
        Assert.Equal("40", TextOf("PowerText"));
        Assert.Equal(20, PlayerPrefs.GetInt("noteNumber"));
        Run("click AddPowerClose");
        Assert.False(Shown("AddPowerLayer"));
    }

    [Fact]
    public void HallPlaysTheLastSongOpensItsLayersAndEscapeLeaves()
    {
        PlayerPrefs.SetInt("LastMusicIndex", 2);
        EnterHall();
        AudioSource music = audioManage.instance.bgAudioSource;
        // LastMusicIndex 2 makes the hall play "song3".
        Assert.True(music.isPlaying);
        Assert.Equal("song3", music.clip.name);
        foreach (string layer in new[] { "Wanfa", "Setting", "Skin" })
        {
            Run("click " + layer + "Btn");
            Assert.True(Shown(layer + "Layer"));
            Run("click " + layer + "Close");
            Assert.False(Shown(layer + "Layer"));
        }
        Run("key escape", "wait 0.1");
        // Leaving the music hall stops its background music.
        Assert.False(music.isPlaying);
        Assert.Equal("HallScene", Host.SceneName);
    }

    [Fact]
    public void MusicAndEffectSettingsSetTheVolumesAndAreStored()
    {
        EnterHall();
        Run("click SettingBtn", "click MusicOff", "click EffectOff");
        // Switching each one off sets its source volume to 0 and stores 0; turning music back on
        // restores 1.
        Assert.Equal(0, audioManage.instance.bgAudioSource.volume);
        Assert.Equal(0, audioManage.instance.audioSourceEffect.volume);
        Assert.Equal(0, PlayerPrefs.GetInt("GameMusic"));
        Assert.Equal(0, PlayerPrefs.GetInt("GameEffect"));
        Assert.True(Shown("MusicOn"));
        Run("click MusicOn");
        Assert.Equal(1, audioManage.instance.bgAudioSource.volume);
        Assert.Equal(1, PlayerPrefs.GetInt("GameMusic"));
    }

    [Fact]
    public void SkinsAreBrowsedBoughtAndUsedInTheGame()
    {
        PlayerPrefs.SetInt("noteNumber", 30);
        EnterHall();
        Run("click SkinBtn");
        Assert.True(Shown("SkinUsing"));
        Assert.False(Shown("SkinLeft"));
        Run("click SkinRight");
        // The first skin is in use and has no left arrow. The second costs 20, so buying it takes
        // 30 notes down to 10.
        Assert.Equal("20", TextOf("SkinPrice"));
        Run("click SkinBuy");
        Assert.Equal(10, PlayerPrefs.GetInt("noteNumber"));
        Assert.Equal("10", TextOf("NoteText"));
        Assert.True(Shown("SkinUse"));
        Run("click SkinRight");
        Assert.True(Shown("SkinFree"));
        // The skin after that shows SkinFree. One further step, SkinBuy with only 10 notes shows
        // the tip and buySkin_3 stays 0.
        Run("click SkinRight", "click SkinBuy");
        Assert.Equal("Tips", Find<Animator>("SkinTip").state);
        Assert.Equal(0, PlayerPrefs.GetInt("buySkin_3"));
        Run("click SkinLeft", "click SkinLeft", "click SkinUse");
        // Two steps back from index 3, using the skin stores skin_index 1, the second skin just
        // bought.
        Assert.Equal(1, PlayerPrefs.GetInt("skin_index"));
        Run("click SkinRight", "click SkinRight", "click SkinRight", "click SkinRight", "click SkinRight");
        // Five steps from index 1 reach the last skin, Model_6, where the right arrow hides.
        Assert.False(Shown("SkinRight"));
        Assert.True(Shown("Model_6"));
        StartSong(0);
        // In the song, the ball for skin_index 1 is shown instead of ball 0.
        Assert.True(Shown("Ball_1"));
        Assert.False(Shown("Ball_0"));
    }

    void EnterSelect()
    {
        EnterHall();
        Run("click StartBtn", "wait 0.1");
    }

    [Fact]
    public void SongSelectShowsPagesPricesStarsAndBuys()
    {
        PlayerPrefs.SetInt("noteNumber", 15);
        PlayerPrefs.SetInt("get_music_star_index_0", 2);
        EnterSelect();
        Assert.True(Shown("Page_1"));
        Assert.False(Shown("ModeLeft"));
        Assert.True(Shown("Play_1"));
        Assert.True(Shown("Buy_3"));
        Assert.Equal("10", TextOf("Price_3"));
        Assert.True(Shown("Star2_1"));
        Assert.False(Shown("Star3_1"));
        Run("click Buy_3");
        Assert.Equal(5, PlayerPrefs.GetInt("noteNumber"));
        Assert.True(Shown("Play_3"));
        Run("click Buy_4");
        Assert.Equal("音符值不足", TextOf("Tip"));
        Run("click ModeRight", "click ModeRight");
        Assert.True(Shown("Page_3"));
        Assert.False(Shown("ModeRight"));
        Assert.Equal("title_3", Find<Image>("ModeTitle").sprite.name);
        Run("click ModeLeft");
        Assert.True(Shown("Page_2"));
        Run("click BackBtn", "wait 0.1");
        Assert.Equal("HallScene_MusicBall", Host.SceneName);
        Run("click StartBtn", "wait 0.1", "key escape", "wait 0.1");
        Assert.Equal("HallScene_MusicBall", Host.SceneName);
    }

    [Fact]
    public void StartNeedsTheSongAndThreePower()
    {
        PlayerPrefs.SetInt("powerNumber", 2);
        PlayerPrefs.SetInt("GetPowerTime", int.Parse(Now(0)));
        EnterSelect();
        Run("click Song_1");
        Assert.Equal("耐力值不足", TextOf("Tip"));
        Run("click Song_4");
        Assert.Equal("请先购买歌曲", TextOf("Tip"));
        PlayerPrefs.SetInt("powerNumber", 40);
        Run("click ModeRight", "click Play_6", "wait 0.1");
        Assert.Equal("GameScene_MusicBall", Host.SceneName);
        Assert.Equal(37, PlayerPrefs.GetInt("powerNumber"));
        Assert.Equal(Now(0), PlayerPrefs.GetInt("GetPowerTime").ToString());
        Assert.Equal(1, PlayerPrefs.GetInt("SelectMusic"));
        Assert.Equal(2, MusicBall.GameSceneManage.gameMode);
    }

    /// <summary>From the music hall through the select scene into a song, owned and with power.</summary>
    void StartSong(int song)
    {
        // Owning the song and having 40 power rule out both the purchase tip and the power tip.
        PlayerPrefs.SetInt("get_music_index_" + song, 1);
        PlayerPrefs.SetInt("powerNumber", 40);
        if (Host.SceneName != "HallScene_MusicBall") EnterHall();
        Run("click StartBtn", "wait 0.1");
        // Songs sit five to a page: song 14 needs two ModeRight clicks and song 0 needs none.
        for (int page = 0; page < song / 5; page++) Run("click ModeRight");
        Run("click Play_" + (song + 1), "wait 1.5");
    }

    static GameObject Ball => Host.Objects.First(o => o.activeInHierarchy && o.GetComponent<BallManage>() != null);

    static Transform[] Blocks => Host.Objects.Where(o => o.activeInHierarchy && o.GetComponent<BlockManage>() != null).Select(o => o.transform).ToArray();

    static BlockManage NextBlock => Host.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<BlockManage>())
        .Where(b => b != null && b.index > BallManage.blockIndex).OrderBy(b => b.index).FirstOrDefault();

    /// <summary>Holds the touch and drags so that the ball is over the next block, plus an offset.</summary>
    static void Steer(Func<bool> until, float offset = 0)
    {
        // x is the total drag since the press; pending is the ball shift asked for in the previous
        // step, which has not been applied yet.
        float x = 0, pending = 0;
        Run("move 0 0", "press");
        // Stops after 5000 iterations even if the condition never holds.
        for (int i = 0; i < 5000 && !until(); i++)
        {
            // A drag moves the ball 0.24 of its length at the next physics step.
            BlockManage next = NextBlock;
            // The wanted shift is the next block's x plus offset minus the ball's x, less the
            // shift still pending, clamped to ±6. For example, a gap of 1.2 adds 1.2 / 0.24 = 5 to
            // the drag.
            pending = next == null ? 0 : Mathf.Clamp(next.transform.position.x + offset - Ball.transform.position.x - pending, -6, 6);
            x += pending / 0.24f;
            Host.Move(x, 0);
        }
        Run("release");
    }

    [Fact]
    public void SongPlaysToItsEndInTimeWithStarsAndNotes()
    {
        PlayerPrefs.SetInt("noteNumber", 5);
        EnterHall();
        StartSong(0);
        // The song starts at score 2 with the music stopped. Reaching block 2 while 6 to the side
        // starts song1 and raises the score to 3.
        Assert.Equal(2, MusicBall.GameSceneManage.score);
        Assert.False(audioManage.instance.bgAudioSource.isPlaying);
        Steer(() => BallManage.blockIndex == 2, 6);
        Assert.True(audioManage.instance.bgAudioSource.isPlaying);
        Assert.Equal("song1", audioManage.instance.bgAudioSource.clip.name);
        Assert.Equal(3, MusicBall.GameSceneManage.score);
        float start = Time.time;
        Steer(() => BallManage.blockIndex == 6);
        // Four blocks half a second apart take about 2 seconds, and the four centered landings
        // take the score from 3 to 11.
        Assert.InRange(Time.time - start, 4 * 0.5f - 0.1f, 4 * 0.5f + 0.02f);
        Assert.Equal(11, MusicBall.GameSceneManage.score);
        Assert.False(Shown("Star_1"));
        Steer(() => BallManage.blockIndex >= 8);
        Assert.True(Shown("Star_1"));
        Steer(() => Shown("GameOverLayer"));
        // The song ends at block 24 with all three stars. The 15 notes earned raise 5 to 20, and
        // the song's star record becomes 3.
        Assert.Equal(24, BallManage.blockIndex);
        Assert.True(Shown("Star_3"));
        Assert.True(Shown("OverStar_3"));
        Assert.Equal("15", TextOf("FinalNotes"));
        Assert.Equal(MusicBall.GameSceneManage.score.ToString(), TextOf("FinalScore"));
        Assert.Equal(20, PlayerPrefs.GetInt("noteNumber"));
        Assert.Equal(3, PlayerPrefs.GetInt("get_music_star_index_0"));
        Assert.Equal(1, Count("showInsertStatic"));
    }

    [Fact]
    public void LongSongsChangeBackgroundAndLightWithDistance()
    {
        EnterHall();
        StartSong(14);
        // Song 14 is on the third page and plays in mode 3 with background bg_3_1. Its blocks move
        // sideways on their own, and past z 3100 the background becomes bg_3_2 and the light is
        // tinted.
        Assert.Equal(3, MusicBall.GameSceneManage.gameMode);
        Assert.Equal("bg_3_1", Find<Image>("Background").sprite.name);
        float[] before = Blocks.Select(b => b.position.x).ToArray();
        Run("wait 0.1");
        Assert.Contains(Blocks.Select((b, i) => b.position.x - before[i]), dx => dx != 0);
        Steer(() => Ball.transform.position.z > 3100);
        Assert.Equal("bg_3_2", Find<Image>("Background").sprite.name);
        Assert.NotEqual(Color.white, Find<Light>("Light").color);
    }

    void Fall()
    {
        Run("press", "release");
        // An immediate press and release makes the ball fall; 60 is the limit passed to
        // Frames.Until while waiting for either layer.
        Frames.Until(() => Shown("FuHuoLayer") || Shown("GameOverLayer"), 60);
    }

    [Fact]
    public void FallOpensReviveThreeTimesThenGameOver()
    {
        PlayerPrefs.SetInt("noteNumber", 20);
        EnterHall();
        StartSong(1);
        Fall();
        Assert.True(Shown("FuHuoLayer"));
        BlockManage next = NextBlock;
        // 20 notes are not enough for a notes revive, which shows the tip; with 30, reviving
        // leaves 10.
        Run("click ReviveNotes");
        Assert.Equal("Tips", Find<Animator>("Tip").state);
        PlayerPrefs.SetInt("noteNumber", 30);
        Run("click ReviveNotes", "wait 1");
        Assert.Equal(10, PlayerPrefs.GetInt("noteNumber"));
        Assert.False(Shown("FuHuoLayer"));
        // Reviving puts the ball on the next block, centered at x 0, with that block held still
        // and set as the current block.
        Assert.Equal(0, next.transform.position.x);
        Assert.Equal(next.transform.position.z, Ball.transform.position.z);
        Assert.True(next.isNotMove);
        Assert.Equal(next.index, BallManage.blockIndex);
        Fall();
        Run("click ReviveFree");
        Assert.Equal(1, Count("showNativeStatic"));
        Fall();
        Run("click ReviveFree");
        Fall();
        // After three revives in one run (notes, free, free), the fourth fall goes straight to
        // game over. Again then resets the score to 0.
        Assert.False(Shown("FuHuoLayer"));
        Assert.True(Shown("GameOverLayer"));
        Run("click Again", "wait 0.1");
        Assert.Equal(0, MusicBall.GameSceneManage.score);
        Fall();
        Run("click ReviveFree");
        Fall();
        // Closing the revive layer ends the run. After Again the revive count starts over, so the
        // third fall offers revive again.
        Run("click ReviveClose");
        Assert.True(Shown("GameOverLayer"));
        Run("click Again", "wait 0.1");
        Fall();
        Run("click ReviveFree");
        Fall();
        Run("click ReviveFree");
        Fall();
        Assert.True(Shown("FuHuoLayer"));
        Run("click ReviveClose");
        Run("click Back", "wait 0.1");
        Assert.Equal("SelectScene_MusicBall", Host.SceneName);
        // Back returns to song select with a single audioManage object still alive.
        Assert.Equal(1, Host.Objects.Count(o => o.GetComponent<audioManage>() != null));
    }
}
