/*
 * Fills the score and high-score texts from ScoreManager each time the panel is activated, so they
 * are refreshed at every game over. Retry and back go to GameStatusManager, and back closes the
 * SDK banner first.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverUI : MonoBehaviour
{
    //UI
    [Header("UI Text")]
    public GameObject scoreText;
    public GameObject highestScoreText;

    private void OnEnable()
    {
        scoreText.GetComponent<Text>().text = ScoreManager.Instance.score.ToString();
        highestScoreText.GetComponent<Text>().text = ScoreManager.Instance.GetHighestScore().ToString();
    }

    /// <summary>
    /// 单机retry按钮执行的方法
    /// </summary>
    public void OnRetryClick()
    {
        GameStatusManager.Instance.SetGame();
    }

    /// <summary>
    /// 点击Back按钮
    /// </summary>
    public void OnBackClick()
    {
        SDK_Manager.instance.CloseBanner();

        GameStatusManager.Instance.SetMenu();
    }
}
