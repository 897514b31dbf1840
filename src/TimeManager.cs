/*
 * Tracks login days and the daily ad-button flag in PlayerPrefs. Each time the component is
 * enabled, TimeOperation compares today's date number with the stored one. On a different date it
 * adds a login day, grants three return steps through ScoreManager and turns the button flag back
 * on, then OnEnable sends the flag to SDK_Manager. When KeyWord.instance.isShowOrNot is "2", the
 * stored flag is bypassed and that value is sent instead. KeyWord.instance and
 * SDK_Manager.instance must already be assigned when this component is enabled.
 */
using System;
using UnityEngine;

public class TimeManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; the last instance to wake replaces any earlier one.
    /// </summary>
    public static TimeManager instance;

    #region PlayerPrefsKey
    private string dateTimeDataPlayerPrefsKey = "DATETIMEDATA";//存储时间数据的令牌
    private string continueLoginDaysPlayerPrefsKey = "CONTINUELOGINDAYS";//存储连续登录时长的令牌
    private string isShowADButtonPlayerPrefsKey = "ISSHOWADBUTTON";//存储ADButton展示的令牌

    #endregion

    //时间数据
    private int dateTimeData;

    //连续登陆时长
    private int continueLoginDays;

    /// <summary>
    /// 是否展示看信插屏广告
    /// 1：展示；0：不展示
    /// </summary>
    private int isShowADButton;

    private void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
    }
    private void OnEnable()
    {
        TimeOperation();
        if(KeyWord.instance.isShowOrNot != "2") {
            // The int flag is sent as its decimal string, so 0 becomes "0".
            SDK_Manager.instance.IsShowADButton(isShowADButton.ToString());
        }
        else
        {
            SDK_Manager.instance.IsShowADButton(KeyWord.instance.isShowOrNot);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    #region DateTimeData
    /// <summary>
    /// 保存时间数据
    /// </summary>
    private void SaveDateTimeData()
    {
        PlayerPrefs.SetInt(dateTimeDataPlayerPrefsKey, dateTimeData);
    }

    /// <summary>
    /// 加载时间数据
    /// </summary>
    private void LoadDateTimeData()
    {
        if (PlayerPrefs.HasKey(dateTimeDataPlayerPrefsKey))
        {
            dateTimeData = PlayerPrefs.GetInt(dateTimeDataPlayerPrefsKey);
        }
        else
        {
            // A missing date is saved as 0 right away, and TimeOperation treats 0 as a new day.
            dateTimeData = 0;
            SaveDateTimeData();
        }
    }
    #endregion

    #region ContinueLoginDays
    /// <summary>
    /// 保存连续登陆时长
    /// </summary>
    private void SaveContinueLoginDays()
    {
        PlayerPrefs.SetInt(continueLoginDaysPlayerPrefsKey, continueLoginDays);
    }

        /// <summary>
    /// 加载连续登陆时长
    /// </summary>
    private void LoadContinueLoginDays()
    {
        if (PlayerPrefs.HasKey(continueLoginDaysPlayerPrefsKey))
        {
            continueLoginDays = PlayerPrefs.GetInt(continueLoginDaysPlayerPrefsKey);
        }
        else
        {
            continueLoginDays = 0;
            SaveContinueLoginDays();
        }
    }
    #endregion

    #region ADButtonIsShow
    /// <summary>
    /// 加载是否展示看信按钮
    /// </summary>
    private void LoadADButtonIsShow()
    {
        if(PlayerPrefs.HasKey(isShowADButtonPlayerPrefsKey))
        {
            isShowADButton = PlayerPrefs.GetInt(isShowADButtonPlayerPrefsKey);
        }
        else
        {
            // Defaults to showing the button; unlike the other loaders, this default is not
            // written back until SaveADButtonIsShow runs.
            isShowADButton = 1;
        }
    }

    /// <summary>
    /// 保存是否展示看信按钮
    /// </summary>
    private void SaveADButtonIsShow()
    {
        PlayerPrefs.SetInt(isShowADButtonPlayerPrefsKey,isShowADButton);
    }

    /// <summary>
    /// 设置是否展示看信按钮
    /// 这个方法要在游玩看信插屏视频后调用
    /// 现在是点击观看就不展示看信按钮
    /// </summary>
    /// <param name="value"></param>
    public void SetIsShowADButton(int value)
    {
        isShowADButton = value;
        SaveADButtonIsShow();
        SDK_Manager.instance.IsShowADButton(value.ToString());
    }
    #endregion

    /// <summary>
    /// 获取连续登陆时长
    /// </summary>
    /// <returns></returns>
    public int GetContinueLoginDays()
    {
        return continueLoginDays;
    }

    /// <summary>
    /// 判断隔了多少天
    /// </summary>
    private void TimeOperation()
    {
        //获取今天的日期时间数据
        //将日期简化为数字，用8位数字表示年月日
        int nowDateTimeData = DateTime.Now.Year * 10000 + DateTime.Now.Month * 100 + DateTime.Now.Day;

        LoadDateTimeData();
        LoadContinueLoginDays ();

        // When isShowOrNot is "2", the flag is never loaded and stays 0, but OnEnable does not use
        // it in that case.
        if (KeyWord.instance.isShowOrNot != "2")
            LoadADButtonIsShow();

        //数据溢出或者第一次游玩或者玩游戏好几天没玩了
        if (dateTimeData != nowDateTimeData || dateTimeData == 0)
        {
            //连续登陆时长加一
            continueLoginDays++;
            //当是下一天的时候时，看信按钮变为展示，div:isShowOrNot=2的时候不需要进行这个判断
            if(KeyWord.instance.isShowOrNot != "2")
            {
                isShowADButton = 1;
                SaveADButtonIsShow();
            }
            ScoreManager.Instance.IncreaseReturnStep(3);
            dateTimeData = nowDateTimeData;
            SaveDateTimeData();
            SaveContinueLoginDays();
        }
    }
}
