/*
 * Static helpers that convert between DateTime and a count of seconds measured from the Unix epoch
 * taken in local time, plus a once-per-day check stored in PlayerPrefs under the key TodayDate.
 * Both conversions use the same local epoch, so on one machine they round-trip to whole seconds.
 */
using System;
using UnityEngine;

public class DateManager
{
    /// <summary>
    /// 根据时间戳获取DateTime事件
    /// </summary>
    /// <param name="timeStamp"></param>
    /// <returns></returns>
    public static DateTime ConvertLongToDateTime(long timeStamp)
    {
        DateTime dateTimeStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // Appending seven zeros multiplies the seconds by 10,000,000, which turns them into ticks;
        // for example, 60 becomes 600000000 ticks, which is one minute.
        long lTime = long.Parse(timeStamp + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        return dateTimeStart.Add(toNow);
    }

    /// <summary>
    /// 根据DateTime获取时间搓(单位:秒)
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public static long ConvertDateTimeToLong(DateTime time)
    {
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // The cast truncates fractional seconds toward zero.
        long timeStamp = (long)(time - dtStart).TotalSeconds;
        return timeStamp;
    }

    /// <summary>
    /// 判断是否是今天
    /// flase:不是今天,或者今天还没有存储过
    /// true:今天已经存储过DateTime
    /// </summary>
    /// <returns></returns>
    public static bool IsToday(bool isXieru)
    {
        if (!PlayerPrefs.HasKey("TodayDate"))
        {
            // Month and day are not zero-padded, so year Y, month 3, day 5 is stored as Y-3-5.
            string NowData = string.Format("{0}-{1}-{2}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            Debug.Log(NowData);
            if (isXieru)
            {
                PlayerPrefs.SetString("TodayDate", NowData);
            }
            // With isXieru false, nothing is stored, so repeated calls keep returning false until
            // a call with true writes the date.
            return false;
        }
        string nowData = string.Format("{0}-{1}-{2}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        string lastData = PlayerPrefs.GetString("TodayDate");

        if (nowData.Equals(lastData))
        {
            return true;
        }
        else
        {
            // A different stored date means a new day; the new date is written only when isXieru
            // is true.
            if (isXieru)
            {
                PlayerPrefs.SetString("TodayDate", nowData);
            }
            return false;
        }
    }
}
