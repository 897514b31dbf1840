/*
 * Holds the counters that the UI scripts share, as a lazily created singleton. The first read of
 * Instance creates it and loads the high score, the game count and the return-step count from
 * PlayerPrefs, each defaulting to 0 when its key is missing. Each public setter writes its value
 * back to PlayerPrefs at once, while score and stepNumber live only in memory.
 */
using UnityEngine;

public class ScoreManager
{
    /// <summary>
    /// A plain class rather than a MonoBehaviour, so the static reference keeps it alive across
    /// scene loads.
    /// </summary>
    private static ScoreManager instance;
    /// <summary>
    /// Score of the current run; it is neither persisted nor reset in this class.
    /// </summary>
    public int score;
    public int stepNumber;

    #region keys

    //保存游戏局数的键值
    private string gameNumberKeys = "GAMENUMBER";
    //保存历史最高分的键值
    private string highestScoreKeys = "HIGHESTSCORE";
    //回退技能键值
    private string returnStepKeys = "RETURNSTEP";

    #endregion

    #region variable

    //局数
    private int gameNumber;
    //最高分
    private int highestScore;
    //回退技能
    private int returnStep;
    #endregion

    //获取当前实例对象
    public static ScoreManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ScoreManager();
                instance.LoadHighestScore();
                instance.LoadGameNumber();
                instance.LoadReturnStep();
            }
            return instance;
        }
    }

    #region HighestScore

    /// <summary>
    /// 加载高分
    /// </summary>
    private void LoadHighestScore()
    {
        if (PlayerPrefs.HasKey(highestScoreKeys))
        {
            highestScore = PlayerPrefs.GetInt(highestScoreKeys);
        }
        else
        {
            highestScore = 0;
        }
    }

    /// <summary>
    /// 保存高分
    /// </summary>
    private void SaveHighestScore()
    {
        PlayerPrefs.SetInt(highestScoreKeys, highestScore);
    }

    /// <summary>
    /// 调用保存高分方法
    /// </summary>
    public void SetHighestScore()
    {
        // Only a strictly higher score is saved; with a stored 120 and a score of 120, nothing is
        // written.
        if (score > highestScore)
        {
            highestScore = score;
            SaveHighestScore();
        }
    }

    /// <summary>
    /// 获取最高分
    /// </summary>
    /// <returns></returns>
    public int GetHighestScore()
    {
        return highestScore;
    }


    #endregion

    #region GameNumber
    /// <summary>
    /// 加载游戏局数
    /// </summary>
    private void LoadGameNumber()
    {
        if (PlayerPrefs.HasKey(gameNumberKeys))
        {
            gameNumber = PlayerPrefs.GetInt(gameNumberKeys);
        }
        else
        {
            gameNumber = 0;
        }
    }

    /// <summary>
    /// 保存游戏局数
    /// </summary>
    private void SaveGameNumber()
    {
        PlayerPrefs.SetInt(gameNumberKeys, gameNumber);
    }

    /// <summary>
    /// 增加局数
    /// </summary>
    public void IncreaseGameNumber()
    {
        gameNumber += 1;
        SaveGameNumber();
    }

    /// <summary>
    /// 获取局数
    /// </summary>
    /// <returns></returns>
    public int GetGameNumber()
    {
        return gameNumber;
    }

    #endregion

    #region ReturnStep

    /// <summary>
    /// 加载回退技能
    /// </summary>
    private void LoadReturnStep()
    {
        if (PlayerPrefs.HasKey(returnStepKeys))
        {
            returnStep = PlayerPrefs.GetInt(returnStepKeys);
        }
        else
        {
            returnStep = 0;
        }
    }

    /// <summary>
    /// 保存回退技能
    /// </summary>
    private void SaveReturnStep()
    {
        PlayerPrefs.SetInt(returnStepKeys, returnStep);
    }

    /// <summary>
    /// 增加回退技能
    /// </summary>
    public void IncreaseReturnStep(int value = 1)
    {
        // value defaults to 1; ADUIManager passes 2 after an ad and TimeManager passes 3 on a new
        // day.
        returnStep += value;
        SaveReturnStep();
    }

    public void ReduceReturnStep(int value = 1)
    {
        // No lower bound is applied here; GameUI calls this only after GetReturnStep() has
        // returned more than zero.
        returnStep -= value;
        SaveReturnStep();
    }
    /// <summary>
    /// 获取回退技能
    /// </summary>
    /// <returns></returns>
    public int GetReturnStep()
    {
        return returnStep;
    }

    #endregion
}
