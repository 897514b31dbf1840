/*
 * Forwards banner, native, interstitial and back-button requests to the SDK_Manager singleton so
 * that UI events can call them. When IsAutoManageBanner is set, the banner is shown when this
 * component starts and closed when it is destroyed, which ties the banner's lifetime to this
 * object.
 */
using UnityEngine;

public class ADManager : MonoBehaviour
{
    [Header("是否自动管理Banner")]
    public bool IsAutoManageBanner = false;
	// Use this for initialization
	void Start ()
    {
        // SDK_Manager.instance must already be assigned by its Awake, or this call throws a
        // NullReferenceException.
        if (IsAutoManageBanner)
        {
            SDK_Manager.instance.ShowBanner();
        }
	}

    private void OnDestroy()
    {
        if (IsAutoManageBanner)
        {
            SDK_Manager.instance.CloseBanner();
        }
    }

    public void ShowBanner()
    {
        SDK_Manager.instance.ShowBanner();
    }
    public void CloseBanner()
    {
        SDK_Manager.instance.CloseBanner();
    }

    public void ShowNative()
    {
        SDK_Manager.instance.ShowNative();
    }
    public void ShowNativeHall()
    {
        SDK_Manager.instance.ShowNativeHall();
    }

    public void ShowInsert()
    {
        SDK_Manager.instance.ShowInsert();
    }

    /// <summary>
    /// 手机自带的退出
    /// </summary>
    public void OnPressBack()
    {
        SDK_Manager.instance.OnPressBack();
    }
}
