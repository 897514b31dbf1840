/*
 * Owns the player colour and the camera background colour. InitColor picks a random colour for the
 * player and the cube stack and copies it into rgb on a 0–255 scale. ChangeColor steps those
 * channels and reverses them at the range edges. ChangeBackGroundColor blends the background from
 * the stack's top cubes.
 */
using UnityEngine;

public class ColorManager : MonoBehaviour
{
    public static ColorManager Instance;//单例
    public GameObject player;
    public GameObject cubes;//方块堆堆
    private Camera mainCamera;
    private Color playerColor;//玩家颜色
    /// <summary>
    /// Kept as floats so a channel can pass 0–255 before it reverses.
    /// </summary>
    private float[] rgb;//储存整数值
    /// <summary>
    /// Step directions, +1 or -1, for red, green and blue.
    /// </summary>
    private int rzf;
    private int gzf;
    private int bzf;
    private void Awake()
    {
        Instance = this;
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
    }
    // Use this for initialization
    void Start()
    {
        InitColor();
        rzf = 1;
        gzf = 1;
        bzf = 1;
    }

    /// <summary>
    /// 初始化玩家颜色
    /// </summary>
    public void InitColor()
    {
        // Integer Random.Range excludes its upper bound, so red is 0.01–0.49, green 0.25–0.74 and
        // blue 0.01–0.99.
        playerColor = new Color(UnityEngine.Random.Range(1, 50) * 0.01f, UnityEngine.Random.Range(25, 75) * 0.01f,
            UnityEngine.Random.Range(1, 100) * 0.01f);
        player.GetComponent<Renderer>().material.color = playerColor;
        cubes.GetComponent<Renderer>().material.color = playerColor;
        rgb = new float[] { playerColor.r * 255, playerColor.g * 255, playerColor.b * 255 };

    }

    /// <summary>
    /// 改变玩家颜色
    /// </summary>
    public void ChangeColor()
    {
        // A channel reverses only after leaving 0–255, so it overshoots by up to one step: red at
        // 250 goes to 270, then to 250.
        if (rgb[0] < 0 || rgb[0] > 255)
        {
            rzf = -rzf;
        }
        if (rgb[1] < 0 || rgb[1] > 255)
        {
            gzf = -gzf;
        }
        if (rgb[2] < 0 || rgb[2] > 255)
        {
            bzf = -bzf;
        }
        rgb[0] += 20 * rzf;
        rgb[1] += 5 * gzf;
        rgb[2] += 10 * bzf;
        player.GetComponent<Renderer>().material.color = new Color(rgb[0] / 255, rgb[1] / 255, rgb[2] / 255);

    }

    /// <summary>
    /// 改变背景颜色
    /// </summary>
    public void ChangeBackGroundColor()
    {
        //先判断cubeList下方块多少
        if (cubes.transform.childCount == 0)
        {
            //象征性地渐变，其实就是player的颜色，player 的颜色为初始颜色
            mainCamera.backgroundColor = Color.Lerp(cubes.GetComponent<Renderer>().material.color, mainCamera.backgroundColor, Time.deltaTime);
        }
        // With one cube, the background blends from that cube's colour toward the player colour.
        if (cubes.transform.childCount == 1)
        {
            mainCamera.backgroundColor = Color.Lerp(cubes.transform.GetChild(cubes.transform.childCount - 1).GetComponent<Renderer>().material.color, player.GetComponent<Renderer>().material.color, Time.deltaTime);
        }
        // With two or more cubes, it blends between the second-to-last and last child cube
        // colours.
        if (cubes.transform.childCount > 1)
        {
            mainCamera.backgroundColor = Color.Lerp(cubes.transform.GetChild(cubes.transform.childCount - 2).GetComponent<Renderer>().material.color, cubes.transform.GetChild(cubes.transform.childCount - 1).GetComponent<Renderer>().material.color, Time.deltaTime);

        }
    }
}
