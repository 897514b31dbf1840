/*
 * Keeps the camera trailing the player vertically during play and widens the view after game over.
 * Start stores the height offset that LateUpdate eases toward. FixedUpdate grows orthographicSize
 * until a limit based on the step count, then clears isMagnify and has a coroutine call
 * SetGameOver 1.5 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    // 初始相机位置与人物位置的纵向距离
    private float y; // The vertical distance between the initial camera position and the character position

    // 是否变换摄像头大小
    public bool isMagnify; // Whether the camera size changes
    public GameObject Player;
    void Start()
    {
        // 获得初始相机位置与人物位置的纵向距离
        y = transform.position.y - Player.transform.position.y - 0.5f;
        isMagnify = true;
    }

    void LateUpdate()
    {
        if (GameStatusManager.Instance.isCameraMobile && GameStatusManager.Instance.gameState == GameStatusManager.GameState.GAME)
        {
            var pos = new Vector3(transform.position.x, Player.transform.position.y + y, transform.position.z);
            // Lerp with t = deltaTime × 5 closes a fraction of the remaining gap each frame, about
            // 8% at 60 fps, so the camera lags smoothly behind.
            transform.position = Vector3.Lerp(transform.position, pos, Time.deltaTime * 5);
        }
    }

    void FixedUpdate()
    {
        if (GameStatusManager.Instance.gameState == GameStatusManager.GameState.GAMEOVER && isMagnify)
        {
            // 游戏结束，变换摄像头大小
            GetComponent<Camera>().orthographicSize += ScoreManager.Instance.stepNumber * 0.01f;

            // 达到一定程度后（其值根据地图实际大小反复调试得来），让摄像头停止变换
            if (GetComponent<Camera>().orthographicSize >= Mathf.Sqrt(Mathf.Pow(ScoreManager.Instance.stepNumber * 0.5f, 2) + 3 * Mathf.Sqrt(2)) + 1f-1)
            {
                // Clearing the flag first stops further growth and keeps the coroutine from
                // starting again on later physics steps.
                isMagnify = false;
                StartCoroutine(GameOver());
            }
        }
    }

    IEnumerator GameOver()
    {
        yield return new WaitForSeconds(1.5f);
        GameStatusManager.Instance.SetGameOver();
    }
}
