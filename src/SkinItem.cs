/*
 * Shows one skin tile's details when the tile is clicked. It fills the shared SkinUnlockPanel with
 * this tile's image and condition sprite. It decides from a saved flag or
 * SkinManager.JudgeIsUnlock whether Use is enabled, then swaps the skin grid for the panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SkinItem : MonoBehaviour, IPointerClickHandler
{
    public CanvasGroup skinBG;
    public CanvasGroup SkinUnlockPanel;
    public SkinUnlockPanel skinUnlockPanel;
    public SkinConditionType conditionType;
    public int ID;//图片上的分数
    public Sprite skinImage;
    public Sprite unlockCondition;
    public Sprite ID2UnlockCondition;
    public Toggle t_Toggle;
    public Texture acSkin;
    public int condition;//按钮需要的分数
    private bool isUnlock;

    public enum SkinConditionType
    {
        SCORE,
        OTHER
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Must be set first, because the panel's OK and Use handlers read this tile's ID, toggle
        // and canvas groups.
        skinUnlockPanel.t_SkinItem = this;
        skinUnlockPanel.skinImage.sprite = skinImage;
        // A tile without a condition sprite gets a fully transparent condition image.
        if (unlockCondition == null)
        {
            skinUnlockPanel.condition.color = new Vector4(0, 0, 0, 0);
        }
        else
        {
            skinUnlockPanel.condition.color = new Vector4(255, 255, 255, 255);
        }

        // Score conditions get a wider, shorter image box than other condition types.
        if (conditionType == SkinConditionType.SCORE)
        {
            skinUnlockPanel.condition.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(625, 42);
        }
        else
        {
            skinUnlockPanel.condition.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(450, 50);
        }
        Debug.Log("SkinitmenID: " + ID);

        skinUnlockPanel.condition.sprite = unlockCondition;
        // For ID 2 the alternative sprite replaces the default only when
        // KeyWord.instance.isShowOrNot is exactly "2".
        if (ID == 2 && KeyWord.instance.isShowOrNot == "2")
        {
            skinUnlockPanel.condition.sprite = ID2UnlockCondition;
        }


        LoadIsUnlock();
        // ID 2 is usable without an unlock whenever isShowOrNot is not "2"; otherwise the saved or
        // judged flag decides.
        if (isUnlock || (ID == 2 && KeyWord.instance.isShowOrNot != "2"))
        {
            skinUnlockPanel.UseButton.interactable = true;
        }
        else
        {
            skinUnlockPanel.UseButton.interactable = false;
        }


        SkinManager.DisableUI(skinBG);
        SkinManager.EnableUI(SkinUnlockPanel);
    }

    /// <summary>
    /// A saved SKIN&lt;ID&gt; key wins: 1 means unlocked, any other value locked. Without a key, a
    /// positive JudgeIsUnlock is stored as 1, so later calls skip the check, while a negative
    /// result is not stored.
    /// </summary>
    private void LoadIsUnlock()
    {
        if (PlayerPrefs.HasKey("SKIN" + ID))
        {
            if (PlayerPrefs.GetInt("SKIN" + ID) == 1)
            {
                isUnlock = true;
            }
            else
            {
                isUnlock = false;
            }
        }
        else if (SkinManager.JudgeIsUnlock(ID))
        {
            isUnlock = true;
            SaveIsUnlock(1);
        }
        else
        {
            isUnlock = false;
        }
    }
    private void SaveIsUnlock(int value)
    {
        PlayerPrefs.SetInt("SKIN" + ID, value);
    }
}
