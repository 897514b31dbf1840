/*
 * Switches between the start, game and game-over panels and fades out the overlay image. Each
 * status method activates one panel and deactivates the other two. Because this uses SetActive,
 * panels such as GameOverUI rerun their OnEnable refresh each time they are shown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other scripts reach the panels through it.
    /// </summary>
    public static UIManager Instance;

    //三个游戏状态对应的ui界面
    [Header("UIobject")]
    public GameObject StartUI;
    public GameObject GameUI;
    public GameObject GameOverUI;
    public Image fade;


    private void Awake()
    {
        Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //显示和失能一个UI；
    //之所以这样写是为了保证同步时只显示一个UI
    public void StartStatus()
    {
        EnableUI(StartUI);
        DisableUI(GameUI);
        DisableUI(GameOverUI);
    }

    public void GameStatus()
    {
        DisableUI(StartUI);
        EnableUI(GameUI);
        DisableUI(GameOverUI);
    }

    public void GameOverStatus()
    {
        DisableUI(StartUI);
        DisableUI(GameUI);
        EnableUI(GameOverUI);
    }

    //失能一个UI
    public void DisableUI(GameObject ui)
    {
        ui.SetActive(false);
    }

    //显示一个UI
    public void EnableUI(GameObject ui)
    {
        ui.SetActive(true);
    }



    #region 设置黑屏淡化相关的方法

    /// <summary>
    /// 开始黑屏渐渐亮起
    /// </summary>
    public void StartFade()
    {
        StartCoroutine(Fade());
    }

    /// <summary>
    /// 黑屏渐渐亮起
    /// </summary>
    /// <returns></returns>
    IEnumerator Fade()
    {
        float step = 0.01f;
        float timeStep = 0.01f;//频率单位 单位是秒
        // With a step of 0.01 from alpha 1, the loop runs about 100 times; each wait lasts at
        // least one frame, so at 60 fps the fade takes roughly 1.7 s.
        while (fade.color.a > 0)
        {
            Color c = fade.color;
            c.a -= step;
            fade.color = c;

            yield return new WaitForSeconds(timeStep);
        }
        // The overlay is hidden and reset to full alpha, so SetFade only has to reactivate it
        // before the next StartFade.
        fade.transform.gameObject.SetActive(false);
        Color color = fade.color;
        color.a = 1f;
        fade.color = color;
        yield return null;
    }

    /// <summary>
    /// 将黑幕重新设置为完全表示
    /// </summary>
    public void SetFade()
    {
        fade.transform.gameObject.SetActive(true);
    }
    #endregion
}
