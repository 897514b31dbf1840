/*
 * Checks DateManager's timestamp conversion and day check, and ScoreManager's stored counters, by
 * calling them directly.
 */
using System;
using UnityEngine;
using Xunit;

public class RulesTests : GameTest
{
    [Fact]
    public void DateManagerConvertsTimestampsBothWays()
    {
        DateTime time = new DateTime(2026, 3, 4, 5, 6, 7);
        long stamp = DateManager.ConvertDateTimeToLong(time);
        Assert.Equal(time, DateManager.ConvertLongToDateTime(stamp));
        // A converted timestamp turns back into the same time, and times one day apart differ by
        // 86400 seconds.
        Assert.Equal(86400, DateManager.ConvertDateTimeToLong(time.AddDays(1)) - stamp);
    }

    [Fact]
    public void IsTodayWritesTodayOnlyWhenAsked()
    {
        // IsToday(false) only compares and writes nothing. IsToday(true) returns false on a new
        // day and stores today, so the next check is true. A different stored date reads false and
        // is left in place.
        Assert.False(DateManager.IsToday(false));
        Assert.False(PlayerPrefs.HasKey("TodayDate"));
        Assert.False(DateManager.IsToday(true));
        Assert.True(DateManager.IsToday(false));
        PlayerPrefs.SetString("TodayDate", "2000-1-1");
        Assert.False(DateManager.IsToday(false));
        Assert.Equal("2000-1-1", PlayerPrefs.GetString("TodayDate"));
    }

    [Fact]
    public void ScoreManagerStoresBestScoreGamesAndReturnSteps()
    {
        PlayerPrefs.SetInt("HIGHESTSCORE", 12);
        ScoreManager.Instance.score = 10;
        // A score of 10 under a best of 12 leaves the best alone, while 15 replaces it; 3 steps
        // less 1 leaves 2.
        ScoreManager.Instance.SetHighestScore();
        Assert.Equal(12, ScoreManager.Instance.GetHighestScore());
        ScoreManager.Instance.score = 15;
        ScoreManager.Instance.SetHighestScore();
        ScoreManager.Instance.IncreaseGameNumber();
        ScoreManager.Instance.IncreaseReturnStep(3);
        ScoreManager.Instance.ReduceReturnStep();
        Assert.Equal(15, PlayerPrefs.GetInt("HIGHESTSCORE"));
        Assert.Equal(1, PlayerPrefs.GetInt("GAMENUMBER"));
        Assert.Equal(2, PlayerPrefs.GetInt("RETURNSTEP"));
    }
}
