/*
 * Default SDK back end whose virtual methods only write a log line, so on platforms other than
 * Android, ad, back-button, payment, login and shake calls have no visible effect. SDK_Manager
 * uses it directly off Android and stores SdkForAndroid in the same SdkBase field on Android.
 */
using UnityEngine;

/// <summary>
/// SDK基类
/// </summary>
public class SdkBase
{
    #region 无安卓下的情况
    /// <summary>
    ///显示banner广告
    /// </summary>
    public virtual void showBannerStatic()
    {
        Debug.Log("sdklog SdkBase showBannerStatic()");
    }
    public virtual void showInsertStatic()
    {
        Debug.Log("sdklog SdkBase showInsertStatic()");
    }

    public virtual void showNativeStatic()
    {
        Debug.Log("sdklog SdkBase showNativeStatic()");
    }

    public virtual void showNativeHallStatic()
    {
        Debug.Log("sdklog SdkBase showNativeHallStatic()");
    }

    public virtual void showVideoStatic()
    {
        Debug.Log("sdklog SdkBase showVideoStatic()");
    }

    /// <summary>
    ///关闭banner广告
    /// </summary>
    public virtual void closeBannerStatic()
    {
        Debug.Log("sdklog SdkBase closeBannerStatic()");
    }

    public virtual void onPressBack()
    {
        Debug.Log("sdklog SdkBase onPressBack()");
    }

    public virtual void getModuleFlag()
    {
        Debug.Log("sdklog SdkBase getModuleFlag()");
    }

    /// <summary>
    /// This message lacks the sdklog prefix, so a log filter on that prefix misses it.
    /// </summary>
    public virtual void sendEvent(string eventMsg)
    {
        Debug.Log("SdkBase sendEvent()");
    }

    /// <summary>
    /// The order and payment arguments are ignored here.
    /// </summary>
    public virtual void payPlatform(string orderID, string pName, string param, int money, int flag)
    {
        Debug.Log("sdklog SdkBase payPlatform()");
    }

    public virtual void login()
    {
        Debug.Log("sdklog SdkBase login()");
    }

    public virtual void doShake()
    {
        Debug.Log("sdklog SdkBase doShake()");
    }

    #endregion
}
