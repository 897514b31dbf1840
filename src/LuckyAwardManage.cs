/*
 * Coin-award panel. Closing only hides it. Claiming calls the SDK's ShowNativeHall, hides the
 * panel and the hall's add-coin button, adds coins, and records today through DateManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class LuckyAwardManage : MonoBehaviour
{

    public GameObject closeBtn;
    public GameObject getAwardBtn;
    public GameObject CoinNumberText;
    public GameObject addCoinBtn;
    // Start is called before the first frame update
    void Start()
    {
        InitUI();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void InitUI()
    {
        closeBtn.GetComponent<Button>().onClick.AddListener(delegate () { this.OnClickCloseBtn(); });
        getAwardBtn.GetComponent<Button>().onClick.AddListener(delegate () { this.OnClickGetBtn(); });
    }

    void OnClickCloseBtn()
    {
        gameObject.SetActive(false);
    }

    void OnClickGetBtn()
    {
        SDK_Manager.instance.ShowNativeHall();

        gameObject.SetActive(false);
        addCoinBtn.SetActive(false);
        // Adds 500 to the saved coin count (0 if unset), so 1200 becomes 1700, and saves before
        // the hall text is updated.
        int coinNumberTemp = PlayerPrefs.GetInt("coinNumber", 0) + 500;
        PlayerPrefs.SetInt("coinNumber", coinNumberTemp);
        PlayerPrefs.Save();
        CoinNumberText.GetComponent<Text>().text = coinNumberTemp.ToString();
        DateManager.IsToday(true);
    }
}
