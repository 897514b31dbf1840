/*
 * Survives scene loads, waits one frame and then half a second, and on Android calls HideSplash on
 * the current Unity activity; on every platform it then destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HideSlaphForAndroid : MonoBehaviour
{

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        yield return 0;
        Invoke("OnFinish", 0.5f);
    }

    void OnFinish()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("HideSplash");
                }
            }
        }
        Destroy(gameObject);
    }
}
