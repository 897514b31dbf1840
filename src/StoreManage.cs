/*
 * Store panel with two tabs, pillars and scenes, whose purchases and selections are kept in
 * PlayerPrefs. Clicking an item selects it if it is owned. Otherwise the item is bought and
 * selected when the saved coin count covers its price. Each change runs UpdateUI, which refreshes
 * GameSceneManage, the coin text, button colours, price tags and selection marks, and shows a red
 * dot when some unowned item is affordable.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreManage : MonoBehaviour
{
    // Start is called before the first frame update

    public GameObject closeBtn;
    public GameObject GameObject_pillar_Layer;
    public GameObject GameObject_goto_scene_Btn;
    /// <summary>
    /// InitUI wires indices 0 to 5, so this needs at least six buttons. Index i maps to
    /// PricePillar[i] and to the key isBuyPillar_(i+1).
    /// </summary>
    public GameObject[] GameObject_pillar_Btn_Arry;
    public GameObject GameObject_scene_Layer;
    public GameObject GameObject_goto_pillar_Btn;
    /// <summary>
    /// Needs at least four buttons, wired as indices 0 to 3 and priced by PriceScene.
    /// </summary>
    public GameObject[] GameObject_scene_Btn_Arry;
    public GameObject GameObject_Hall_coin_Text;
    public GameSceneManage GameObject_Manage;

    /// <summary>
    /// Red dot hinting that an unowned item is affordable.
    /// </summary>
    public GameObject m_redPoint;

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
        // The two tab buttons swap which layer is active. The store opens on the pillar layer.
        GameObject_goto_scene_Btn.GetComponent<Button>().onClick.AddListener(delegate () { GameObject_pillar_Layer.SetActive(false);  GameObject_scene_Layer.SetActive(true); });
        GameObject_pillar_Btn_Arry[0].GetComponent<Button>().onClick.AddListener(delegate () { this.OnClickPillarBtn(0); });
        GameObject_pillar_Btn_Arry[1].GetComponent<Button>().onClick.AddListener(delegate () { this.OnClickPillarBtn(1); });
        GameObject_pillar_Btn_Arry[2].GetComponent<Button>().onClick.AddListener(delegate () { this.OnClickPillarBtn(2); });
        GameObject_pillar_Btn_Arry[3].GetComponent<Button>().onClick.AddListener(delegate () { this.OnClickPillarBtn(3); });
        GameObject_pillar_Btn_Arry[4].GetComponent<Button>().onClick.AddListener(delegate () { this.OnClickPillarBtn(4); });
        GameObject_pillar_Btn_Arry[5].GetComponent<Button>().onClick.AddListener(delegate () { this.OnClickPillarBtn(5); });
        GameObject_goto_pillar_Btn.GetComponent<Button>().onClick.AddListener(delegate () { GameObject_pillar_Layer.SetActive(true); GameObject_scene_Layer.SetActive(false); });
        GameObject_scene_Btn_Arry[0].GetComponent<Button>().onClick.AddListener(delegate () { this.OnClickSceneBtn(0); });
        GameObject_scene_Btn_Arry[1].GetComponent<Button>().onClick.AddListener(delegate () { this.OnClickSceneBtn(1); });
        GameObject_scene_Btn_Arry[2].GetComponent<Button>().onClick.AddListener(delegate () { this.OnClickSceneBtn(2); });
        GameObject_scene_Btn_Arry[3].GetComponent<Button>().onClick.AddListener(delegate () { this.OnClickSceneBtn(3); });
        GameObject_pillar_Layer.SetActive(true); GameObject_scene_Layer.SetActive(false);
        UpdateUI();

    }

    void OnClickCloseBtn()
    {
        gameObject.SetActive(false);
    }


    /// <summary>
    /// Prices by button index. Index 0 is free and is also marked owned on first launch by
    /// HallSceneManage.
    /// </summary>
    private int[] PricePillar = { 0, 500, 1000, 1500, 2000, 2500 };

    private int[] PriceScene = { 0, 1000, 2500, 4000};

    /// <summary>
    /// UpdateUI fills this with the prices of unowned items, pillars first and then scenes. Ten
    /// slots cover six pillars plus four scenes.
    /// </summary>
    private int[] PriceNoBuy = new int[10];
    /// <summary>
    /// An owned item is only selected. Otherwise the price is deducted, the item is marked owned
    /// and selected, and everything is saved. With too few coins nothing changes. For example, 1200
    /// coins on index 2 leaves 200, sets isBuyPillar_3 and selects index 2.
    /// </summary>
    void OnClickPillarBtn(int index)
    {
       
        if (PlayerPrefs.GetInt("isBuyPillar_" + (index + 1), 0) == 1)
        {
          
                PlayerPrefs.SetInt("isSelectPillar", index);
                PlayerPrefs.Save();
                UpdateUI();
           
        }
        else
        {
            int coinNumberTemp = PlayerPrefs.GetInt("coinNumber", 0);
            if (coinNumberTemp >= PricePillar[index])
            {
                coinNumberTemp -= PricePillar[index];
                PlayerPrefs.SetInt("coinNumber", coinNumberTemp);
                PlayerPrefs.SetInt("isSelectPillar", index);
                PlayerPrefs.SetInt("isBuyPillar_" + (index + 1), 1);
                PlayerPrefs.Save();
                UpdateUI();
            }
        }
        


    }

    /// <summary>
    /// Same flow for scenes. With 3000 coins, index 3 at 4000 is refused, while index 2 at 2500
    /// leaves 500 and sets isBuyScene_3.
    /// </summary>
    void OnClickSceneBtn(int index)
    {
        if (PlayerPrefs.GetInt("isBuyScene_" + (index + 1), 0) == 1)
        {
            PlayerPrefs.SetInt("isSelectScene", index);
            PlayerPrefs.Save();
            UpdateUI();

        }
        else
        {
            int coinNumberTemp = PlayerPrefs.GetInt("coinNumber", 0);
            if (coinNumberTemp >= PriceScene[index])
            {
                coinNumberTemp -= PriceScene[index];
                PlayerPrefs.SetInt("coinNumber", coinNumberTemp);
                PlayerPrefs.SetInt("isSelectScene", index);
                PlayerPrefs.SetInt("isBuyScene_" + (index + 1), 1);
                PlayerPrefs.Save();
                UpdateUI();
            }
        }

        
    }

    /// <summary>
    /// Every item button needs children named Image_price and Image_select, because they are found
    /// by name here. Owned items lose their price tag and show full white. Unowned items are tinted
    /// dark grey and have their price queued in PriceNoBuy.
    /// </summary>
    private void UpdateUI()
    {
        GameObject_Manage.UpdateUI();
        int coinNumberTemp = PlayerPrefs.GetInt("coinNumber", 0);
        GameObject_Hall_coin_Text.GetComponent<Text>().text = coinNumberTemp.ToString();
        int index = 0;
        for (int i = 0; i < GameObject_pillar_Btn_Arry.Length; i++)
        {
            if (PlayerPrefs.GetInt("isBuyPillar_" + (i + 1), 0) == 1)
            {
                GameObject_pillar_Btn_Arry[i].transform.Find("Image_price").gameObject.SetActive(false);
                GameObject_pillar_Btn_Arry[i].GetComponent<Button>().GetComponent<Image>().color = new Color32(255, 255, 255, 255);

            }
            else
            {
                PriceNoBuy[index] = PricePillar[i];
                index++;
                GameObject_pillar_Btn_Arry[i].GetComponent<Button>().GetComponent<Image>().color = new Color32(56, 56, 56, 255);

            }
            // All selection marks are cleared here, and only the saved selection is marked again
            // below.
            GameObject_pillar_Btn_Arry[i].transform.Find("Image_select").gameObject.SetActive(false);
        }

        for (int i = 0; i < GameObject_scene_Btn_Arry.Length; i++)
        {
            if (PlayerPrefs.GetInt("isBuyScene_" + (i + 1), 0) == 1)
            {
                GameObject_scene_Btn_Arry[i].transform.Find("Image_price").gameObject.SetActive(false);
                GameObject_scene_Btn_Arry[i].GetComponent<Button>().GetComponent<Image>().color = new Color32(255, 255, 255, 255);

            }
            else
            {
                PriceNoBuy[index] = PriceScene[i];
                index++;
                GameObject_scene_Btn_Arry[i].GetComponent<Button>().GetComponent<Image>().color = new Color32(56, 56, 56, 255);
            }
            GameObject_scene_Btn_Arry[i].transform.Find("Image_select").gameObject.SetActive(false);
        }

        // A missing selection defaults to index 0, which first launch marks as owned.
        GameObject_pillar_Btn_Arry[PlayerPrefs.GetInt("isSelectPillar", 0)].transform.Find("Image_select").gameObject.SetActive(true);

        GameObject_scene_Btn_Arry[PlayerPrefs.GetInt("isSelectScene", 0)].transform.Find("Image_select").gameObject.SetActive(true);

        // Scans the unowned prices. The first price within the coin count shows the dot and ends
        // the scan. Each price above the coin count hides the dot, so with nothing affordable the
        // dot ends hidden. If everything is owned the loop never runs and the dot stays as it was.
        for (int i = 0; i < index; i++)
        {
            if (PriceNoBuy[i] <= coinNumberTemp)
            {
                m_redPoint.SetActive(true);
                m_redPoint.GetComponent<Animator>().enabled = true;
                // Restarts the animation from normalized time 0 on layer 0.
                m_redPoint.GetComponent<Animator>().Play("New Animation_red", 0, 0);
                break;
            }
            else
            {
                m_redPoint.SetActive(false);
                m_redPoint.GetComponent<Animator>().enabled = false;
            }
        }
    }


}
