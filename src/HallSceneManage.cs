/*
 * Runs the hall menu. It wires the buttons that open the coin, settings and store panels or load
 * the game scenes, shows the saved coin count, and applies the saved music setting to global
 * volume. On the first launch it seeds PlayerPrefs so that the first pillar and the first scene
 * count as owned.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HallSceneManage : MonoBehaviour
{
    // Start is called before the first frame update

    public GameObject AddCoinLayer;
    public GameObject SettingLayer;
    public GameObject StoreLayer;
    public GameObject AddCoinBtn;
    public GameObject SettingBtn;
    public GameObject StoreBtn;
    public GameObject StartBtn;
    public GameObject GameBtn_1;
    public GameObject GameBtn_2;
    public GameObject CoinNumberText;
    public AudioSource audioSource;
    void Start()
    {
        SDK_Manager.instance.CloseBanner();
        InitUI();

        //第一次进游戏的设置，设为已经是非第一次进游戏了
        if (PlayerPrefs.GetInt("isFirst", 0) == 0)
        {
            // The isBuy keys are 1-based, so these mark the store's index 0 pillar and index 0
            // scene as owned. StoreManage reads the same keys.
            PlayerPrefs.SetInt("isFirst", 1);
            PlayerPrefs.SetInt("isBuyPillar_1", 1);
            PlayerPrefs.SetInt("isBuyScene_1", 1);
            PlayerPrefs.Save();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Escape is forwarded to the SDK manager rather than handled here.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SDK_Manager.instance.OnPressBack();
        }
    }

    private void InitUI()
    {
        AddCoinBtn.GetComponent<Button>().onClick.AddListener(delegate () { this.OnClickAddCoinBtn();});
        SettingBtn.GetComponent<Button>().onClick.AddListener(delegate() { this.OnClickSettingBtn(); });
        StoreBtn.GetComponent<Button>().onClick.AddListener(delegate () { this.OnClickStoreBtn(); });
        StartBtn.GetComponent<Button>().onClick.AddListener(delegate () { this.OnClickStartBtn(); });
        GameBtn_1.GetComponent<Button>().onClick.AddListener(delegate () { this.OnClickGameBtn_1(); });
        GameBtn_2.GetComponent<Button>().onClick.AddListener(delegate () { this.OnClickGameBtn_2(); });
        UpdateHallSceneCoin();
        audioSource.Play();

        // isMusic defaults to 1, so sound stays on unless 0 was stored. AudioListener.volume mutes
        // or restores all audio at once.
        if (PlayerPrefs.GetInt("isMusic", 1) == 1)
        {
            AudioListener.volume = 1;
        }
        else
        {
            AudioListener.volume = 0;
        }
    }

    private void OnClickAddCoinBtn()
    {
        AddCoinLayer.SetActive(true);
    }

    private void OnClickSettingBtn()
    {
        SettingLayer.SetActive(true);
    }

    private void OnClickStoreBtn()
    {
        StoreLayer.SetActive(true);
    }

    private void OnClickStartBtn()
    {
        SceneManager.LoadScene("GameScene");
    }

    void OnClickGameBtn_1()
    {
        SceneManager.LoadScene("HallScene_MusicBall");
    }

    void OnClickGameBtn_2()
    {
        SceneManager.LoadScene("MainScene");
    }

    public void UpdateHallSceneCoin()
    {
        int coinNumberTemp = PlayerPrefs.GetInt("coinNumber", 0);
        CoinNumberText.GetComponent<Text>().text = coinNumberTemp.ToString();
        // The add-coin button is visible only while DateManager.IsToday(false) returns false.
        // LuckyAwardManage hides the button and calls IsToday(true) after granting coins.
        if (DateManager.IsToday(false) == false)
        {
            AddCoinBtn.SetActive(true);
        }
        else
        {
            AddCoinBtn.SetActive(false);
        }
    }
}
