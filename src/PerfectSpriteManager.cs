/*
 * Fades a sprite from opaque white to invisible by taking 0.02 alpha per physics step, so it
 * vanishes after 50 steps.
 */
using UnityEngine;

public class PerfectSpriteManager : MonoBehaviour
{

    // 初始化
    void Start()
    {
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
    }

    // 让生成的 UI 精灵淡出直至消失
    void FixedUpdate()
    {
        if (GetComponent<SpriteRenderer>().color.a > 0)
        {
            float a = GetComponent<SpriteRenderer>().color.a;
            a -= 0.02f;
            GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, a);
        }
    }
}
