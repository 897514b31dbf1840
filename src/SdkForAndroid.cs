/*
 * Android implementation of SdkBase that forwards each request by name to a Java method on the
 * current Unity activity. Every override logs a tagged line and then goes through Call, which
 * turns a failed Java call into a warning so the game keeps running.
 */
using UnityEngine;
public class SdkForAndroid : SdkBase
{
    AndroidJavaClass jc;
    AndroidJavaObject jo;
    public SdkForAndroid()
    {
        // Fetches the running activity once, from UnityPlayer's static currentActivity field, and
        // keeps it for all later calls.
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    /// <summary>
    /// Invokes the Java instance method named funcName with args on the activity. If the activity
    /// is null the call is skipped silently, and any exception is caught and its message logged as
    /// a warning.
    /// </summary>
    void Call(string funcName, params object[] args)
    {
        try
        {
            if (jo != null)
            {
                jo.Call(funcName, args);
            }
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e.Message);
        }
    }

    public override void showBannerStatic()
    {
        Debug.Log("norroro SdkForAndroid showBannerStatic()");
        Call("showBannerStatic");
    }
    public override void showInsertStatic()
    {
        Debug.Log("norroro SdkForAndroid showInsertStatic()");
        Call("showInsertStatic");
    }

    public override void showNativeStatic()
    {
        Debug.Log("norroro SdkForAndroid showNativeStatic()");
        Call("showNativeStatic");
    }

    public override void showNativeHallStatic()
    {
        Debug.Log("norroro SdkForAndroid showNativeHallStatic()");
        Call("showNativeHallStatic");
    }

    public override void showVideoStatic()
    {
        Debug.Log("norroro SdkForAndroid showVideoStatic()");
        Call("showVideoStatic");
    }

    public override void closeBannerStatic()
    {
        Debug.Log("norroro SdkForAndroid closeBannerStatic()");
        Call("closeBannerStatic");
    }

    public override void onPressBack()
    {
        Debug.Log("norroro SdkForAndroid onPressBack()");
        Call("onPressBack");
    }

    public override void getModuleFlag()
    {
        Debug.Log("norroro SdkForAndroid getModuleFlag()");
        Call("getModuleFlag");
    }

    public override void sendEvent(string eventMsg)
    {
        Debug.Log("norroro SdkForAndroid sendEvent()");
        Call("sendEvent", eventMsg);
    }


    public override void payPlatform(string orderID, string pName, string param, int money, int flag)
    {
        Debug.Log("norroro SdkForAndroid payPlatform()");
        Call("payPlatform");
    }

    public override void login()
    {
        Debug.Log("norroro SdkForAndroid login()");
        Call("login");
    }

    public override void doShake()
    {
        Debug.Log("norroro SdkForAndroid doShake()");
        // The Java method reached here is named doVibrate, not doShake.
        Call("doVibrate");
    }
}
