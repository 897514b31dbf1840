/*
 * Starts loading the next scene and hides the Android splash as soon as this object wakes. The
 * target is loadScene when it is set, otherwise the build index after the current scene. When the
 * current scene is the last one, no load starts, but the splash is still hidden and the object
 * destroyed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TryToHideSplash : MonoBehaviour
{
	public string loadScene;
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		if (!string.IsNullOrEmpty(loadScene))
		{
			UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(loadScene);
		}


		else
		{
			//获取场景数量
			int sceneCount = SceneManager.sceneCountInBuildSettings;
			//获取当前场景序号
			int nowSceneLevel = Application.loadedLevel;
			//当加载下一个场景的时候要保证不越界
			if ((nowSceneLevel + 1) < sceneCount)
			{
				SceneManager.LoadSceneAsync(nowSceneLevel + 1);
			}
		}
		OnFinish();
	}

	// Use this for initialization
	void Start()
	{
	}

	/// <summary>
	/// Makes the same choice of scene as Awake, but waits one frame before calling OnFinish.
	/// </summary>
	IEnumerator LoadScene()
	{
		if (!string.IsNullOrEmpty(loadScene))
		{
			SceneManager.LoadSceneAsync(loadScene);
		}
		else
		{
			int sceneCount = SceneManager.sceneCountInBuildSettings;
			int nowSceneLevel = Application.loadedLevel;
			if ((nowSceneLevel + 1) < sceneCount)
			{
				SceneManager.LoadSceneAsync(nowSceneLevel + 1);
			}
		}
		yield return 0;

		OnFinish(); //加载完毕后，开始隐藏闪屏
	}

	private void OnFinish()
	{
		if (Application.platform.Equals(RuntimePlatform.Android))
		{

			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{

					// Calls a Java method named HideSplash on the current Unity activity; on other
					// platforms only the Destroy call below runs.
					jo.Call("HideSplash");
				}
			}
		}
		//C#原生的方法删除返回的游戏对象，这里删除自己的这个组件挂载的游戏对象
		Destroy(gameObject);
	}
}
