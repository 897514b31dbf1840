/*
 * Drives the hall scene through the test host. Each test seeds PlayerPrefs, loads a scene, plays
 * scripted steps with Run (click, key, wait) and then checks stored values, UI text, visibility
 * and how often each SDK call name was counted. The tests cover the splash hand-off, daily coins,
 * the shake setting, the store, the game buttons, the SDK wrappers and the banner around
 * GameScene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HallTests : GameTest
{
    [Fact]
    public void SplashOpensTheHallWithSavedCoinsAndMusic()
    {
        // The 250 coins and the music-off setting must survive the splash: the hall shows "250",
        // and with isMusic 0 the listener volume is 0 even though HallMusic plays.
        PlayerPrefs.SetInt("coinNumber", 250);
        PlayerPrefs.SetInt("isMusic", 0);
        Load("SplashScene");
        Run("wait 1");
        Assert.Equal("HallScene", Host.SceneName);
        // HideSplash is requested twice during the splash-to-hall hand-off.
        Assert.Equal(2, Count("HideSplash"));
        Assert.Equal("250", TextOf("CoinText"));
        Assert.True(Find<AudioSource>("HallMusic").isPlaying);
        Assert.Equal(0, AudioListener.volume);
        // A first start sets isFirst and marks pillar 1 and scene 1 as bought.
        Assert.Equal(new[] { 1, 1, 1 }, new[] { "isFirst", "isBuyPillar_1", "isBuyScene_1" }.Select(k => PlayerPrefs.GetInt(k)));
        Assert.False(Shown("Holder"));
        Run("key escape");
        Assert.Equal(1, Count("onPressBack"));
    }

    [Fact]
    public void DailyCoinsAreTakenOnceADay()
    {
        Load("HallScene");
        // Closing the layer without taking the coins leaves the button in place; only AddCoinGet
        // uses up the day.
        Run("click AddCoinBtn", "click AddCoinClose");
        Assert.False(Shown("AddCoinLayer"));
        Assert.True(Shown("AddCoinBtn"));
        Run("click AddCoinBtn", "click AddCoinGet");
        // With no coins stored beforehand, the reward brings the total to 500 and shows the native
        // hall ad once.
        Assert.Equal(500, PlayerPrefs.GetInt("coinNumber"));
        Assert.Equal("500", TextOf("CoinText"));
        Assert.Equal(1, Count("showNativeHallStatic"));
        // Taking the reward stores today's date, so IsToday(false) reads true and a reloaded hall
        // keeps the button hidden.
        Assert.True(DateManager.IsToday(false));
        Assert.False(Shown("AddCoinLayer"));
        Assert.False(Shown("AddCoinBtn"));
        Load("HallScene");
        Assert.False(Shown("AddCoinBtn"));
    }

    [Fact]
    public void ShakeSettingIsStoredAndVibratesWhenSwitchedOn()
    {
        Load("HallScene");
        // ShakeOn is the button shown while shaking is on. Clicking it turns shaking off (isShake
        // 0) without vibrating, and ShakeOff turns it back on with one vibration.
        Run("click SettingBtn", "click ShakeOn");
        Assert.Equal(0, PlayerPrefs.GetInt("isShake"));
        Assert.Equal(0, Count("doVibrate"));
        Run("click ShakeOff");
        Assert.Equal(1, PlayerPrefs.GetInt("isShake"));
        Assert.Equal(1, Count("doVibrate"));
        Assert.True(Shown("ShakeOn"));
        Run("click SettingClose");
        Assert.False(Shown("SettingLayer"));
    }

    /// <summary>
    /// True when the named child mark of a store item is active, such as Image_price on an unbought
    /// item or Image_select on the chosen one.
    /// </summary>
    static bool Mark(string item, string mark) => Find(item).transform.Find(mark).gameObject.activeSelf;

    [Fact]
    public void StoreBuysWhatTheCoinsCoverAndSelectsIt()
    {
        PlayerPrefs.SetInt("coinNumber", 2000);
        Load("HallScene");
        Run("click StoreBtn");
        Assert.True(Shown("RedPoint"));
        // Pillar_2 costs 500 of the 2000 coins and is selected at once. isSelectPillar holds the
        // zero-based choice, so Pillar_1 gives 0 and costs nothing because it is already owned.
        Run("click Pillar_2");
        Assert.Equal(1500, PlayerPrefs.GetInt("coinNumber"));
        Assert.Equal(1, PlayerPrefs.GetInt("isSelectPillar"));
        Assert.False(Mark("Pillar_2", "Image_price"));
        Assert.True(Mark("Pillar_2", "Image_select"));
        Assert.False(Mark("Pillar_1", "Image_select"));
        Run("click Pillar_1");
        Assert.Equal(0, PlayerPrefs.GetInt("isSelectPillar"));
        Assert.Equal(1500, PlayerPrefs.GetInt("coinNumber"));
        // Scene_2 costs 1000, leaving 500, and switches both the background sprite and the music
        // to HallMusic2. Scene_3 cannot then be bought with 500 and stays unowned.
        Run("click GotoScenes", "click Scene_2");
        Assert.Equal(500, PlayerPrefs.GetInt("coinNumber"));
        Assert.Equal("500", TextOf("CoinText"));
        Assert.Equal("scene_2", Find<Image>("Background").sprite.name);
        Assert.True(Find<AudioSource>("HallMusic2").isPlaying);
        Assert.False(Find<AudioSource>("HallMusic").isPlaying);
        Run("click Scene_3");
        Assert.Equal(500, PlayerPrefs.GetInt("coinNumber"));
        Assert.Equal(0, PlayerPrefs.GetInt("isBuyScene_3"));
        Assert.False(Shown("RedPoint"));
        Run("click StoreClose");
        Assert.False(Shown("StoreLayer"));
    }

    [Theory]
    [InlineData("StartBtn", "GameScene")]
    [InlineData("GameBtn_1", "HallScene_MusicBall")]
    [InlineData("GameBtn_2", "MainScene")]
    public void HallButtonsOpenTheGames(string button, string scene)
    {
        FromHall(button);
        Assert.Equal(scene, Host.SceneName);
    }

    [Fact]
    public void SdkRequestsReachTheActivity()
    {
        Load("SplashScene");
        SDK_Manager sdk = SDK_Manager.instance;
        // Each wrapper forwards exactly one call, in the order made, after the HideSplash sent by
        // the splash.
        sdk.ShowBanner(); sdk.CloseBanner(); sdk.ShowInsert(); sdk.ShowNative(); sdk.ShowNativeHall();
        sdk.ShowVideoStatic(); sdk.OnPressBack(); sdk.Login(); sdk.GetModuleFlag(); sdk.DoShake();
        Assert.Equal(new[] { "HideSplash", "showBannerStatic", "closeBannerStatic", "showInsertStatic", "showNativeStatic",
            "showNativeHallStatic", "showVideoStatic", "onPressBack", "login", "getModuleFlag", "doVibrate" }, AndroidJavaObject.Calls);
        // The string flags are read with surrounding spaces allowed, and IsShowADButton with no
        // argument sets IsShow back to true.
        sdk.IsShowADButton("0");
        sdk.IsADButton(" 1 ");
        Assert.False(sdk.IsShow);
        Assert.True(sdk.IsVideoBtn);
        sdk.IsShowADButton();
        Assert.True(sdk.IsShow);
    }

    [Fact]
    public void AdManagerShowsTheBannerOnStartAndClosesItWhenTheSceneGoes()
    {
        // Once GameScene has started, two banner requests have been counted; escape then sends
        // onPressBack and returns to the hall.
        FromHall("StartBtn");
        Assert.Equal(2, Count("showBannerStatic"));
        Run("key escape", "wait 0.1");
        Assert.Equal("HallScene", Host.SceneName);
        Assert.Equal(1, Count("onPressBack"));
        // The hall closes it on each start, ADManager when GameScene goes.
        Assert.Equal(3, Count("closeBannerStatic"));
    }
}
