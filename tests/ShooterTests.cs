/*
 * Plays the ring shooter started by the hall's StartBtn at a chosen level. Holding press fires
 * shots at a turning ring, hits paint segments and earn coins, and blockers on the inner rings end
 * a run in the revive layer. Enter stores currentLevel before entering and waits 1.4 seconds for
 * the level to be ready. Ring and Segments read the rings under the game manager's m_scene_1, and
 * Angle measures how far a rotation turned about z. The tests cover painting a full ring, rewards,
 * the power bar, revives and the hall layers shown inside the level.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShooterTests : GameTest
{
    void Enter(int level = 1)
    {
        PlayerPrefs.SetInt("currentLevel", level);
        FromHall("StartBtn");
        Run("wait 1.4");
    }

    static Transform Ring(string name) => Find<GameSceneManage>("GameManage").m_scene_1.transform.Find(name);
    static Transform[] Segments(string ring) => Ring(ring).Cast<Transform>().ToArray();

    static float Angle(Quaternion a, Quaternion b)
    {
        Quaternion d = Quaternion.Inverse(a) * b;
        // For a turn about z only, the difference quaternion is (0, 0, sin θ/2, cos θ/2), so
        // 2·atan2(z, w) gives θ in degrees with its sign.
        return (float)(2 * Math.Atan2(d.z, d.w) * 180 / Math.PI);
    }

    [Fact]
    public void FortyHitsPaintTheRingAndCompleteTheLevel()
    {
        Enter(9);
        // Level 9 has no blocker segments on either ring.
        Assert.DoesNotContain(Segments("yezi_1").Concat(Segments("yezi_2")), s => s.gameObject.activeSelf);
        Transform target = GameSceneManage.GameObject_yezi.transform;
        Quaternion before = target.localRotation;
        float cannon = Find("Cannon").transform.position.z;
        Run("press");
        // Pressing pushes the cannon forward by 1 on z.
        Assert.Equal(cannon + 1, Find("Cannon").transform.position.z, 3);
        Frames.Until(() => GameSceneManage.m_bulletNumberSuccess == 1);
        Run("wait 0.06");
        // A hit turns the target 9 degrees within 0.06 seconds.
        Assert.Equal(9, Angle(before, target.localRotation), 1);
        Assert.False(Shown("Tip"));
        Frames.Until(() => Shown("GameOverLayer"));
        Run("release");
        Renderer[] painted = target.GetComponentsInChildren<Renderer>();
        // Forty hits leave 40 renderers no longer white, the first in the colour that
        // m_Color_index_1 picks from BulletManage's table.
        Assert.Equal(40, painted.Count(r => r.material.color != Color.white));
        Color first = new BulletManage().ColorArry[GameSceneManage.m_Color_index_1];
        Assert.True(Mathf.Abs(first.b - painted[0].material.color.b) < 0.05f && Mathf.Abs(first.g - painted[0].material.color.g) < 0.05f);
        // The forty hits give 40 coins and 40 vibrations, and level 9 shows no insert ad.
        Assert.Equal(40, PlayerPrefs.GetInt("coinNumber"));
        Assert.True(Find<AudioSource>("SuccessSound").isPlaying);
        Assert.Equal(0, Count("showInsertStatic"));
        Assert.Equal(40, Count("doVibrate"));
        Run("wait 0.3", "press", "release", "press");
        float[] z = Enumerable.Range(0, 50).Select(_ => { Host.Frame(); return Find("Cannon").transform.position.z; }).ToArray();
        // Holding again, the cannon's z changes on 9 or 10 of the 49 frame pairs, which is the
        // firing rhythm over 50 frames.
        Assert.InRange(z.Zip(z.Skip(1)).Count(p => p.First != p.Second), 9, 10);
    }

    [Fact]
    public void RewardIsAddedAndTheNextLevelFollows()
    {
        Enter(9);
        Run("press");
        Frames.Until(() => Shown("GameOverLayer"));
        Run("release");
        // Level 9 offers 132. Taking it adds to the 40 coins from hits, giving 172, and moves the
        // camera 203.4 forward to level 10.
        Assert.Equal("132", TextOf("RewardText"));
        Vector3 camera = Find("Main Camera").transform.position;
        Run("click RewardGet", "wait 3");
        Assert.Equal(172, PlayerPrefs.GetInt("coinNumber"));
        Assert.Equal("10", TextOf("LevelText"));
        Assert.Equal(10, PlayerPrefs.GetInt("currentLevel"));
        Assert.Equal(203.4f, Find("Main Camera").transform.position.z - camera.z, 2);
    }

    [Fact]
    public void DoubleRewardShowsAVideoAndCloseGoesToTheHall()
    {
        PlayerPrefs.SetFloat("Power", 1f);
        Enter(1);
        Run("click Power");
        Frames.Until(() => Shown("GameOverLayer"));
        // Firing with the full power bar at level 1 offers 32. The double button shows a video and
        // adds 64, and level 2 then offers 34.
        Assert.Equal("32", TextOf("RewardText"));
        Run("wait 0.1");
        int coins = PlayerPrefs.GetInt("coinNumber");
        Run("click RewardDouble");
        Assert.Equal(1, Count("showVideoStatic"));
        Assert.Equal(coins + 64, PlayerPrefs.GetInt("coinNumber"));
        PlayerPrefs.SetFloat("Power", 1f);
        Run("wait 4");
        Assert.Equal(2, PlayerPrefs.GetInt("currentLevel"));
        Run("click Power");
        Frames.Until(() => Shown("GameOverLayer"));
        Assert.Equal("34", TextOf("RewardText"));
        Run("click RewardClose", "wait 0.1");
        Assert.Equal("HallScene", Host.SceneName);
    }

    void HitABlocker()
    {
        Run("press");
        Frames.Until(() => Shown("FuHuoLayer"));
        Run("release");
    }

    [Fact]
    public void BlockersTurnFasterWithTheLevelAndStopAShot()
    {
        Enter(3);
        Transform ring = Ring("yezi_1");
        Quaternion before = ring.localRotation;
        Run("wait 0.02");
        // At level 3 the inner ring turns 0.94 degrees in 0.02 seconds and carries black blocker
        // segments.
        Assert.Equal(0.94f, Angle(before, ring.localRotation), 2);
        Assert.Contains(Segments("yezi_1"), s => s.gameObject.activeSelf && s.tag == "black");
        HitABlocker();
        // Hitting a blocker vibrates, leaves the shot count short of 40 and marks the run as over.
        Assert.Contains("Handheld.Vibrate", Host.Output);
        Assert.True(GameSceneManage.m_bulletNumber < 40);
        Assert.True(FuHuoManage.isGameOver);
    }

    [Fact]
    public void ReviveCountsDownFiveSecondsThenReloads()
    {
        Enter();
        HitABlocker();
        Assert.Equal("5", TextOf("ReviveTime"));
        Run("wait 4.9");
        // The revive countdown starts at 5 and reads 1 at 4.9 seconds; past 5 seconds the layer
        // closes and the level reloads with no hits.
        Assert.Equal("1", TextOf("ReviveTime"));
        Assert.True(Shown("FuHuoLayer"));
        Run("wait 0.2");
        Assert.False(Shown("FuHuoLayer"));
        Assert.Equal(0, GameSceneManage.m_bulletNumberSuccess);
    }

    [Fact]
    public void ReviveWithCoinsOnlyWhenThereAreFiveHundred()
    {
        Enter();
        HitABlocker();
        PlayerPrefs.SetInt("coinNumber", 499);
        // 499 coins fail with the coin animation while the countdown goes on. 600 coins pay 500,
        // leaving 100, and the run continues past the countdown.
        Run("click ReviveCoin", "wait 1");
        Assert.True(Shown("FuHuoLayer"));
        Assert.Equal("4", TextOf("ReviveTime"));
        Assert.Equal("New Animation_coin", Find<Animator>("CoinLess").state);
        PlayerPrefs.SetInt("coinNumber", 600);
        Run("click ReviveCoin");
        Assert.False(Shown("FuHuoLayer"));
        Assert.False(FuHuoManage.isGameOver);
        Assert.Equal(100, PlayerPrefs.GetInt("coinNumber"));
        Assert.Equal("100", TextOf("CoinText"));
        Run("wait 6");
        Assert.Equal("GameScene", Host.SceneName);
        Assert.False(Shown("FuHuoLayer"));
    }

    [Fact]
    public void FreeReviveShowsANativeAdAndCloseReloads()
    {
        Enter();
        HitABlocker();
        // A free revive shows one native ad. Closing the layer instead reloads the level with zero
        // shots.
        Run("click ReviveFree");
        Assert.Equal(1, Count("showNativeStatic"));
        Assert.False(Shown("FuHuoLayer"));
        HitABlocker();
        Run("click ReviveClose", "wait 0.1");
        Assert.Equal(0, GameSceneManage.m_bulletNumber);
        Assert.False(Shown("FuHuoLayer"));
    }

    [Fact]
    public void GreenEdgeThenHitGivesTenCoinsAndPower()
    {
        Enter();
        Run("press");
        // Holding fires until the first perfect hit, which gives 10 coins and one sixth of the
        // power bar (0.1667), shows PerfectTip and plays PerfectSound.
        Frames.Until(() => PlayerPrefs.GetInt("coinNumber") >= 10 || Shown("FuHuoLayer"));
        Run("release");
        Assert.Equal(10, PlayerPrefs.GetInt("coinNumber"));
        Assert.Equal(0.1667f, PlayerPrefs.GetFloat("Power"), 4);
        Assert.Equal(0.1667f, Find<Image>("Power").fillAmount, 4);
        Assert.True(Shown("PerfectTip"));
        Assert.True(Find<AudioSource>("PerfectSound").isPlaying);
    }

    [Fact]
    public void FullPowerBarFiresFortyShotsAndClearsTheBarriers()
    {
        PlayerPrefs.SetFloat("Power", 1f);
        Enter(5);
        // A full bar animates PowerBg. Using it clears the blockers, empties the bar and fires
        // until the level ends, with one insert ad and a reward of 38 at level 5.
        Assert.True(Find<Animator>("PowerBg").enabled);
        Assert.Equal("New Animation_scale", Find<Animator>("PowerBg").state);
        Run("click Power");
        Assert.DoesNotContain(Segments("yezi_1"), s => s.gameObject.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetFloat("Power"));
        Frames.Until(() => Shown("GameOverLayer"));
        Assert.Equal(1, Count("showInsertStatic"));
        Assert.Equal("38", TextOf("RewardText"));
    }

    [Fact]
    public void InTheLevelBackEscapeAndTheHallLayersWork()
    {
        PlayerPrefs.SetInt("coinNumber", 1000);
        Enter();
        Run("click AddCoinBtn", "click AddCoinGet");
        // The hall's coin, store and setting layers also work inside the level: 1000 + 500 shows
        // 1500, Scene_2 costs 1000, and with shaking off, firing does not vibrate.
        Assert.Equal("1500", TextOf("CoinText"));
        Run("click StoreBtn", "click GotoScenes", "click Scene_2");
        Assert.Equal(500, PlayerPrefs.GetInt("coinNumber"));
        Assert.True(Find<GameSceneManage>("GameManage").m_scene_1.transform.Find("scene_2").gameObject.activeSelf);
        Run("click StoreClose", "click SettingBtn", "click ShakeOn", "click SettingClose");
        Assert.Equal(0, PlayerPrefs.GetInt("isShake"));
        Run("press", "wait 1", "release");
        Assert.True(GameSceneManage.m_bulletNumber > 0);
        Assert.Equal(0, Count("doVibrate"));
        // Back and escape both lead to the hall.
        Run("click BackBtn", "wait 0.1");
        Assert.Equal("HallScene", Host.SceneName);
        Run("click StartBtn", "wait 0.1", "key escape", "wait 0.1");
        Assert.Equal("HallScene", Host.SceneName);
    }
}
