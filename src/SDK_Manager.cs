/*
 * Persistent singleton that picks an SDK back end by platform, SdkForAndroid on Android and
 * SdkBase elsewhere, and forwards ad, back-button, login, shake and module requests to it. It also
 * holds the IsShow and IsVideoBtn flags, which are set from string arguments where "1" means true.
 * Other components reach it through the static instance, so its Awake must run before they call
 * it.
 */
using UnityEngine;

/// <summary>
/// SDK管理
/// </summary>
public class SDK_Manager : MonoBehaviour
{
	//单例
    public static SDK_Manager instance { get { return _instance; } set { _instance = value; } }
    static SDK_Manager _instance;

    //所有的广告类
    private SdkBase sdk;
	
	//所有的广告按钮类
    [Header("默认是否显示广告按钮")]
    public bool IsShow = false;
    [Header("默认显示视频广告按钮")]
    public bool IsVideoBtn = false;
    #region 回调方法或者是对外方法
    //初始化
    void Awake()
    {
        // The first instance registers itself and persists across scenes; any later copy is
        // destroyed immediately, so only one manager stays alive.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            DestroyImmediate(this.gameObject);
        }
        // Every forwarding method below dereferences sdk, so it depends on this assignment having
        // run.
        sdk = Application.platform == RuntimePlatform.Android ? new SdkForAndroid() : new SdkBase();
        ConfuseCode();
    }

    //是否震动
    public void DoShake()
    {
        sdk.doShake();
    }

    //显示banner广告接口
    public void ShowBanner()
    {
        sdk.showBannerStatic();
    }

    //显示插屏广告接口
    public void ShowInsert()
    {
        sdk.showInsertStatic();
    }

    //显示原生广告接口
    public void ShowNative()
    {
        sdk.showNativeStatic();
    }

    public void ShowNativeHall()
    {
        sdk.showNativeHallStatic();
    }



    //视频广告接口
    public void ShowVideoStatic()
    {
        sdk.showVideoStatic();
    }

    //关闭banner广告
    public void CloseBanner()
    {
        sdk.closeBannerStatic();
    }

    //退出game需要插屏
    public void OnPressBack()
    {
        sdk.onPressBack();
    }

    //获取平台模块
    public void GetModuleFlag()
    {
        sdk.getModuleFlag();
    }

    public void SendEvent()
    {
    }

    public void PayPlatform()
    {
    }

    //登录接口
    public void Login()
    {
        sdk.login();
    }

    public void IsShowADButton(string isOrNot = "1")
    {
        Debug.Log("sdklog isOrNot == " + isOrNot);
        // Matching is exact, so " 1" sets IsShow to false, whereas IsADButton below trims
        // whitespace first.
        if (isOrNot.Equals("1"))
        {
            IsShow = true;
        }
        else
        {
            IsShow = false;
        }
    }

    public void IsADButton(string isOrNot = "1")
    {
        if(isOrNot.Trim().Equals("1"))
        {
            IsVideoBtn = true;
        }
        else
        {
            IsVideoBtn = false;
        }
    }
    #endregion

    #region 垃圾代码
    /// <summary>
    /// 垃圾代码
    /// </summary>
    public void ConfuseCode()
    {
        // Sums 1 through num-1 for a random num from 10 to 99999 and logs the result; for example,
        // num 5 logs 1+2+3+4 = 10.
        int num = UnityEngine.Random.Range(10, 100000);
        int runtimes = 0;
        for (int i = 1; i < num; i++)
        {
            runtimes += i;
        }
        Debug.Log(runtimes);
    }
    #endregion
}
