/*
 * Plays the stacking game reached by GameBtn_2: its menus, stacking, return steps, game over, the
 * ad button, daily login rewards and skins. Drop waits until the moving player is within 1 of the
 * line x + z = 0 and then taps, which lands it on the stack. GameOver stacks two blocks and then
 * taps while the player is more than 3.9 off that line, so the third block misses. Stored keys
 * such as HIGHESTSCORE, RETURNSTEP, DATETIMEDATA and USESKIN are set before Enter to steer what
 * the menu reads.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainSceneTests : GameTest
{
    /// <summary>
    /// Packs the date as year * 10000 + month * 100 + day, the form compared against DATETIMEDATA.
    /// </summary>
    static int Today => DateTime.Now.Year * 10000 + DateTime.Now.Month * 100 + DateTime.Now.Day;
    Transform player => Find("Player").transform;

    void Enter() => FromHall("GameBtn_2");

    void Drop()
    {
        Frames.Until(() => Mathf.Abs(player.position.x + player.position.z) < 1f);
        Run("press", "release");
    }

    [Fact]
    public void MenuShowsScoresPanelsSoundSkinAndLeavesOnEscape()
    {
        PlayerPrefs.SetInt("HIGHESTSCORE", 42);
        PlayerPrefs.SetInt("RETURNSTEP", 5);
        PlayerPrefs.SetInt("USESKIN", 3);
        PlayerPrefs.SetInt("isMusic", 0);
        Enter();
        Assert.Equal("42", TextOf("BestText"));
        // With no DATETIMEDATA stored, the menu counts the start as a new day and adds three steps
        // to the stored 5, giving 8.
        Assert.Equal("8", TextOf("ReturnStepText"));
        // USESKIN 3 puts the texture named "3" on the cube stack.
        Assert.Equal("3", Find<Renderer>("Cubes").material.mainTexture.name);
        Assert.Equal(0, AudioListener.volume);
        // AudioOff is the button shown while sound is off. Clicking it restores volume 1 and
        // stores isMusic 1.
        Run("click AudioOff");
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal(1, PlayerPrefs.GetInt("isMusic"));
        Assert.True(Shown("AudioOn"));
        Run("click ReturnSkillBtn");
        Assert.Equal("8", TextOf("ReturnStepPrompt"));
        Run("click ReturnClose", "click SkinBtn");
        Assert.False(Shown("ReturnStepPanel"));
        Assert.True(Shown("SkinPanel"));
        Run("click SkinClose", "key escape", "wait 0.1");
        Assert.Equal("HallScene", Host.SceneName);
    }

    [Fact]
    public void PlayFadesInShowsTheBannerAndStacksWithChangingColours()
    {
        Enter();
        Run("click PlayButton");
        Assert.Equal(1, Count("showBannerStatic"));
        Assert.True(Shown("GameUI"));
        Assert.False(Shown("MenuUI"));
        Assert.True(Shown("Fade"));
        float cameraY = Find("Main Camera").transform.position.y;
        Color background = Find<Camera>("Main Camera").backgroundColor;
        for (int i = 0; i < 3; i++) Drop();
        Run("wait 1");
        Assert.False(Shown("Fade"));
        Assert.Equal(3, Find("Cubes").transform.childCount);
        Color top = Find("Cubes").transform.GetChild(2).GetComponent<Renderer>().material.color;
        Assert.NotEqual(top, Find<Renderer>("Player").material.color);
        Assert.NotEqual(background, Find<Camera>("Main Camera").backgroundColor);
        // After three drops, the top cube's colour differs from the next player block, the
        // background colour has changed and the camera has risen by more than 2.
        Assert.True(Find("Main Camera").transform.position.y > cameraY + 2);
    }

    [Fact]
    public void ReturnStepsAreTwoAGameAndAnAdStandsInWhenNoneAreLeft()
    {
        // Storing today's date skips the new-day bonus, so RETURNSTEP stays 0 and the return
        // button falls back to the ad panel, which pauses the game.
        PlayerPrefs.SetInt("DATETIMEDATA", Today);
        PlayerPrefs.SetInt("RETURNSTEP", 0);
        Enter();
        Run("click PlayButton");
        Drop();
        Run("click ReturnStepBtn");
        Assert.True(Shown("ADReturnPanel"));
        Assert.Equal(GameStatusManager.GameState.PAUSE, GameStatusManager.Instance.gameState);
        Run("click ADReturnClose");
        Assert.Equal(GameStatusManager.GameState.GAME, GameStatusManager.Instance.gameState);
        // Closing the panel resumes the game without undoing anything; watching the native ad
        // removes the one placed cube.
        Assert.Equal(1, Find("Cubes").transform.childCount);
        Run("click ReturnStepBtn", "click ADReturnWatch");
        Assert.Equal(1, Count("showNativeStatic"));
        Assert.Equal(0, Find("Cubes").transform.childCount);
        Assert.False(Shown("ADReturnPanel"));
        ScoreManager.Instance.IncreaseReturnStep(5);
        Drop();
        Run("click ReturnStepBtn");
        // After the ad return plus one paid step, 5 - 1 leaves 4 and the return holder hides,
        // because a game allows two returns.
        Assert.Equal(4, ScoreManager.Instance.GetReturnStep());
        Assert.False(Shown("ReturnStepHolder"));
    }

    void GameOver()
    {
        Run("click PlayButton");
        Drop();
        Drop();
        // Waits until the player is more than 3.9 off the stack line, so the third tap misses.
        Frames.Until(() => Mathf.Abs(player.position.x + player.position.z) > 3.9f);
        Run("press", "release");
        Frames.Until(() => Shown("GameOverUI"));
        Run("wait 0.1");
    }

    [Fact]
    public void GameOverZoomsOutStoresTheBestAndOffersRetryAndBack()
    {
        Enter();
        GameOver();
        // The game-over camera zooms out past its normal size of 6; Retry clears the stack and
        // sets it back to 6.
        Assert.True(Find<Camera>("Main Camera").orthographicSize > 6);
        // Two placed cubes give a score of 2, which becomes the best. The first finished game
        // stores GAMENUMBER 1 and shows one insert ad.
        Assert.Equal("2", TextOf("FinalScore"));
        Assert.Equal("2", TextOf("FinalBest"));
        Assert.Equal(2, PlayerPrefs.GetInt("HIGHESTSCORE"));
        Assert.Equal(1, PlayerPrefs.GetInt("GAMENUMBER"));
        Assert.Equal(1, Count("showInsertStatic"));
        Run("click RetryBtn");
        Assert.Equal(0, Find("Cubes").transform.childCount);
        Assert.Equal(6, Find<Camera>("Main Camera").orthographicSize);
        Assert.True(Shown("GameUI"));
        GameOver();
        Run("click BackBtn");
        Assert.True(Shown("MenuUI"));
        Assert.False(Shown("Player"));
        // Once when the hall started, once for Back.
        Assert.Equal(2, Count("closeBannerStatic"));
    }

    [Fact]
    public void AdButtonGrowsGivesTwoStepsAndHidesForTheDay()
    {
        Enter();
        GameOver();
        // ADButtonOne grows into ADButtonTwo after a wait, and a tap elsewhere followed by another
        // wait shrinks it back.
        Run("click ADButtonOne", "wait 4");
        Assert.True(Shown("ADButtonTwo"));
        Run("press", "release", "wait 4");
        Assert.True(Shown("ADButtonOne"));
        Assert.False(Shown("ADButtonTwo"));
        int steps = ScoreManager.Instance.GetReturnStep();
        Run("click ADButtonOne", "wait 4", "click ADButtonTwo");
        Assert.Equal(1, Count("showNativeHallStatic"));
        // Clicking ADButtonTwo shows the native hall ad, adds two steps and stores ISSHOWADBUTTON
        // 0, so the button is gone after the wait and in the next game too.
        Assert.Equal(steps + 2, ScoreManager.Instance.GetReturnStep());
        Assert.Equal(0, PlayerPrefs.GetInt("ISSHOWADBUTTON"));
        Run("wait 4");
        Assert.False(Shown("ADButtonOne"));
        Enter();
        GameOver();
        Assert.False(Shown("ADButtonOne"));
    }

    [Fact]
    public void ANewDayAddsALoginDayThreeStepsAndTheAdButton()
    {
        PlayerPrefs.SetInt("DATETIMEDATA", Today - 1);
        PlayerPrefs.SetInt("CONTINUELOGINDAYS", 2);
        PlayerPrefs.SetInt("ISSHOWADBUTTON", 0);
        Enter();
        // A date one day old raises the login days from 2 to 3, grants three steps from 0 and
        // turns the ad button back on. Entering again on the same day changes neither count.
        Assert.Equal(3, PlayerPrefs.GetInt("CONTINUELOGINDAYS"));
        Assert.Equal(3, PlayerPrefs.GetInt("RETURNSTEP"));
        Assert.Equal(1, PlayerPrefs.GetInt("ISSHOWADBUTTON"));
        Assert.True(SDK_Manager.instance.IsShow);
        Enter();
        Assert.Equal(3, PlayerPrefs.GetInt("CONTINUELOGINDAYS"));
        Assert.Equal(3, PlayerPrefs.GetInt("RETURNSTEP"));
    }

    [Fact]
    public void SkinsUnlockByScoreGamesDaysAndAdAndAreUsedOnTheStack()
    {
        PlayerPrefs.SetInt("HIGHESTSCORE", 150);
        PlayerPrefs.SetInt("GAMENUMBER", 20);
        PlayerPrefs.SetInt("CONTINUELOGINDAYS", 2);
        Enter();
        Run("click SkinBtn");
        // A best of 150, 20 games and 2 login days unlock 5 skins. Skin_8 is still locked, so it
        // opens the unlock view with UseBtn disabled.
        Assert.Equal("5", TextOf("UnlockCount"));
        Run("click Skin_8");
        Assert.Equal(1, Find<CanvasGroup>("SkinUnlock").alpha);
        Assert.Equal("skin_8", Find<Image>("SkinImage").sprite.name);
        Assert.False(Find<Button>("UseBtn").interactable);
        Run("click OKBtn");
        Assert.Equal(1, Find<CanvasGroup>("SkinItems").alpha);
        Assert.Equal(0, Find<CanvasGroup>("SkinUnlock").alpha);
        Run("click Skin_7", "click UseBtn");
        Assert.Equal(7, PlayerPrefs.GetInt("USESKIN"));
        Assert.True(Find<Toggle>("Toggle_7").isOn);
        Run("click Skin_2", "click UseBtn");
        // Using Skin_2 goes through the native hall ad, which unlocks it and raises the count to
        // 6; closing the panel then puts texture "2" on the stack.
        Assert.Equal(1, Count("showNativeHallStatic"));
        Assert.Equal(2, PlayerPrefs.GetInt("USESKIN"));
        Assert.Equal("6", TextOf("UnlockCount"));
        Run("click SkinClose");
        Assert.Equal("2", Find<Renderer>("Cubes").material.mainTexture.name);
    }
}
