/*
 * Switches the game among menu, play and game-over states and applies the saved cube skin. Start
 * applies the skin, then enters the menu. Update reapplies the skin when isChangeSkin is set, but
 * only in the menu. SetGame and SetMenu wrap their UI changes between UIManager's SetFade and
 * StartFade.
 */
using UnityEngine;

public class GameStatusManager : MonoBehaviour
{
    public static GameStatusManager Instance;
    public enum GameState//游戏状态枚举
    {
        MENU,//菜单界面
        GAME,//游戏界面
        GAMEOVER,//游戏结束面板
        PAUSE,//游戏暂停
    }

    public GameState gameState;
    public bool isCameraMobile;//判断摄像机是否缩小
    public GameObject player;
    public int returnNumber;//同时变动2次视角
    public bool isStart;//负责垃圾回收，保证这个值只调用一次就停下
    private GameObject cubes;
    /// <summary>
    /// Set by SkinUnlockPanel after a skin is used; cleared here once applied.
    /// </summary>
    public bool isChangeSkin;

    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        SetSkin();
        SetMenu();
    }

    // Update is called once per frame
    void Update()
    {
        if (Instance.isChangeSkin && Instance.gameState == GameState.MENU)
        {
            Instance.isChangeSkin = false;
            SetSkin();
        }
    }
    private void SetSkin()
    {
        // No USESKIN key or ID 0 clears the texture on the object tagged CubeList. Any other ID
        // loads Resources/Skin/<id>.
        if (PlayerPrefs.HasKey("USESKIN") == true)
        {
            int id = PlayerPrefs.GetInt("USESKIN");
            if (id != 0)
            {
                GameObject.FindGameObjectWithTag("CubeList").GetComponent<Renderer>().material.mainTexture = Resources.Load("Skin/" + id) as Texture;

            }
            else
            {
                GameObject.FindGameObjectWithTag("CubeList").GetComponent<Renderer>().material.mainTexture = null;
            }
        }
        else
        {
            GameObject.FindGameObjectWithTag("CubeList").GetComponent<Renderer>().material.mainTexture = null;
        }
    }
    public void SetGame()
    {
        UIManager.Instance.SetFade();//先进行一次淡出调用，把上一个UI渐变为黑色
        Instance.gameState = GameState.GAME;
        // Both values are reset at each new game; neither is read in this class.
        Instance.returnNumber = 2;
        Instance.isStart = true;
        // Each game starts with the camera at orthographic size 6 and isMagnify set on its
        // CameraManager.
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraManager>().isMagnify = true;
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>().orthographicSize = 6f;
        UIManager.Instance.GameStatus();
        UIManager.Instance.StartFade();
        player.SetActive(true);
        SDK_Manager.instance.ShowBanner();
        // The player is activated before ResetPlayer runs on it.
        player.GetComponent<Player>().ResetPlayer();
    }
    public void SetMenu()
    {
        UIManager.Instance.SetFade();
        Instance.gameState = GameState.MENU;
        UIManager.Instance.StartStatus();
        UIManager.Instance.StartFade();
        player.SetActive(false);
    }

    public void SetGameOver()
    {
        // Game over records the highest score and game count through ScoreManager, then changes
        // state and UI without fades, so that the game-over panel shows the new best.
        Instance.gameState = GameState.GAMEOVER;
        SDK_Manager.instance.ShowInsert();
        ScoreManager.Instance.SetHighestScore();
        ScoreManager.Instance.IncreaseGameNumber();
        UIManager.Instance.GameOverStatus();
    }

}
