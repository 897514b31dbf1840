/*
 * Shop screen for ball skins, with all state kept in PlayerPrefs. Each time it is enabled it reads
 * the skin in use ("skin_index"). The left and right arrows then step index through the models,
 * and updateBall shows only the selected model and picks which price label and which of the buy,
 * use or in-use buttons appear. A skin counts as owned when "buySkin_<index>" is 1 or its PRICE
 * entry is 0. buySkin takes notes from "noteNumber" and marks the skin as owned, and useSkin
 * stores index as the skin in use.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SkinManage : MonoBehaviour
{
    /// <summary>
    /// Skin models, one per index; updateBall leaves only model[index] active.
    /// </summary>
    public GameObject[] model;
    /// <summary>
    /// Skin currently shown in the shop, not necessarily the one in use; it is reset from
    /// "skin_index" every time the object is enabled.
    /// </summary>
    public int index;
    public GameObject leftMoveBtn;
    public GameObject rightMoveBtn;
    /// <summary>
    /// Note cost per skin index; it must have an entry for every index from 0 to 6, and 0 marks a
    /// free skin that never needs buying.
    /// </summary>
    public int[] PRICE;
    public Text noteNumberText;//小球数量显示
    public Text lessNote_tip;//提示小球不足
    public Text current_price;//价格
    public Image free_price;//free图片
    public Image own_skin;//已拥有的样式
    public Image Image_note;//小球图片
    public Button buyBtn;
    public Button useBtn;
    public Button usingBtn;
    void Start()
    {

    }
    /// <summary>
    /// Runs on every activation, so the shop always reopens at the skin in use rather than where
    /// the player last browsed.
    /// </summary>
    private void OnEnable()
    {
        initData();
    }
    void Update()
    {

    }
    //隐藏自己
    public void hideSelf()
    {
        // The models are also switched off one by one, so none is left active once the shop
        // closes.
        gameObject.SetActive(false);
        //隐藏样式模型的显示
        for (int i = 0; i < model.Length; i++)
        {
            model[i].SetActive(false);
        }
    }
    /// <summary>
    /// 初始化数据
    /// </summary>
    void initData()
    {
        index = PlayerPrefs.GetInt("skin_index", 0);
        updateBall();
    }
    /// <summary>
    /// Rebuilds the whole screen from index alone, so it can follow any change to index or to the
    /// stored purchase and selection keys.
    /// </summary>
    public void updateBall()
    {
        for (int i = 0; i < model.Length; i++)
        {
            if (i == index)
            {
                model[i].SetActive(true);
            }
            else
            {
                model[i].SetActive(false);
            }
        }
        //设置左右移动样式
        if (index == 0)
        {
            leftMoveBtn.SetActive(false);
            rightMoveBtn.SetActive(true);
        }
        else if (index == 6)
        {
            leftMoveBtn.SetActive(true);
            rightMoveBtn.SetActive(false);
        }
        else
        {
            leftMoveBtn.SetActive(true);
            rightMoveBtn.SetActive(true);
        }
        //判断是否已经购买过
        if (PlayerPrefs.GetInt("buySkin_" + index, 0) == 1)
        {
            current_price.gameObject.SetActive(false);
            own_skin.gameObject.SetActive(true);
            Image_note.gameObject.SetActive(false);
            free_price.gameObject.SetActive(false);
            if (index == PlayerPrefs.GetInt("skin_index", 0))
            {
                buyBtn.gameObject.SetActive(false);
                useBtn.gameObject.SetActive(false);
                usingBtn.gameObject.SetActive(true);
            }
            else
            {
                buyBtn.gameObject.SetActive(false);
                useBtn.gameObject.SetActive(true);
                usingBtn.gameObject.SetActive(false);
            }
        }
        else
        {
            // An unbought free skin shows the free label and acts like an owned one: with PRICE[2]
            // = 0 and skin 0 in use, index 2 gets the use button.
            if (PRICE[index] == 0)
            {
                free_price.gameObject.SetActive(true);
                current_price.gameObject.SetActive(false);
                Image_note.gameObject.SetActive(false);
                own_skin.gameObject.SetActive(false);
                if (index == PlayerPrefs.GetInt("skin_index", 0))
                {
                    buyBtn.gameObject.SetActive(false);
                    useBtn.gameObject.SetActive(false);
                    usingBtn.gameObject.SetActive(true);
                }
                else
                {
                    buyBtn.gameObject.SetActive(false);
                    useBtn.gameObject.SetActive(true);
                    usingBtn.gameObject.SetActive(false);
                }
            }
            else
            {
                // Only a priced, unbought skin shows its cost, the note icon and the buy button.
                current_price.gameObject.SetActive(true);
                current_price.text = PRICE[index] + "";
                Image_note.gameObject.SetActive(true);
                free_price.gameObject.SetActive(false);
                own_skin.gameObject.SetActive(false);
                buyBtn.gameObject.SetActive(true);
                useBtn.gameObject.SetActive(false);
                usingBtn.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 界面左移显示样式
    /// </summary>
    public void leftMove()
    {
        //左边还有样式未显示
        if (index == 0)
        {
            leftMoveBtn.SetActive(false);
            rightMoveBtn.SetActive(true);
        }
        else
        {
            index--;
            leftMoveBtn.SetActive(true);
            rightMoveBtn.SetActive(true);
        }
        // updateBall sets both arrows again from the final index, so at index 0 this call only
        // redraws the same skin.
        updateBall();
    }

    /// <summary>
    /// 界面右移显示样式
    /// </summary>
    public void rightMove()
    {
        //右边还有样式未显示
        if (index == 6)
        {
            leftMoveBtn.SetActive(true);
            rightMoveBtn.SetActive(false);
        }
        else
        {
            index++;
            leftMoveBtn.SetActive(true);
            rightMoveBtn.SetActive(true);
        }
        // Index never goes past 6 here, and updateBall then redraws the model, arrows, price and
        // buttons.
        updateBall();
    }

    /// <summary>
    /// 购买跳跃球样式
    /// </summary>
    public void buySkin()
    {
        //判断小球数量是否足够购买
        int count = PlayerPrefs.GetInt("noteNumber", 0);
        // Notes are spent only when the balance covers the price. With 500 notes and a price of
        // 300, 200 are left and the skin is marked as bought; with 250 notes the Tips animation
        // plays and nothing is stored.
        if (count >= PRICE[index])
        {
            PlayerPrefs.SetInt("noteNumber", count - PRICE[index]);
            PlayerPrefs.Save();
            // The counter is refreshed from the value that was just written.
            noteNumberText.text = PlayerPrefs.GetInt("noteNumber", 0) + "";
            buyBtn.gameObject.SetActive(false);
            useBtn.gameObject.SetActive(true);
            usingBtn.gameObject.SetActive(false);

            PlayerPrefs.SetInt("buySkin_" + index, 1);
            PlayerPrefs.Save();
            updateBall();
        }
        else
        {
            // Restarts the Tips animation from its first frame on layer 0, even if it is already
            // playing.
            lessNote_tip.GetComponent<Animator>().Play("Tips", 0, 0);
        }
    }
    /// <summary>
    /// 使用跳跃球样式
    /// </summary>
    public void useSkin()
    {
        // Only the stored selection changes; the price labels stay as they are until the next
        // updateBall or enable reads this key.
        PlayerPrefs.SetInt("skin_index", index);
        PlayerPrefs.Save();
        buyBtn.gameObject.SetActive(false);
        useBtn.gameObject.SetActive(false);
        usingBtn.gameObject.SetActive(true);
    }
}
