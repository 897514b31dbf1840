/*
 * Shows how many skins are unlocked and decides whether each skin is unlocked. On activation it
 * resets the two CanvasGroups, collects the SkinItem components under itemsContent and counts the
 * ones JudgeIsUnlock accepts. Other code can set the static unlockSkinNumberChange flag to have
 * the count recomputed on the next Update.
 */
using UnityEngine;
using UnityEngine.UI;
public class SkinManager : MonoBehaviour
{
	public GameObject itemsContent;
	public CanvasGroup SkinItemsPanel;
	public CanvasGroup SkinUnlockPanel;
	public Text UnlockSkinNumber;

	private SkinItem[] skinList;
	public static bool unlockSkinNumberChange = false;


	private void OnEnable()
	{
		DisableUI(SkinUnlockPanel);
		EnableUI(SkinItemsPanel);

		// This overload skips SkinItems on inactive objects, so only active items are counted.
		skinList = itemsContent.GetComponentsInChildren<SkinItem>();
		UnlockSkinNumber.text = GetUnlockSkinNumber().ToString();
	}

    private void Update()
    {
		if (unlockSkinNumberChange)
		{
			unlockSkinNumberChange = false;
			UnlockSkinNumber.text = GetUnlockSkinNumber().ToString();
		}
	}

    /// <summary>
    /// 关闭UI显示相关的属性，虽然看不见了，但是游戏对象还是存在的
    /// </summary>
    /// <param name="tCanvasGroup"></param>
	public static void DisableUI(CanvasGroup tCanvasGroup)
	{
        tCanvasGroup.alpha = 0;
        tCanvasGroup.interactable = false;//GraphicsRaycaster
        // With blocksRaycasts false, clicks pass through to whatever lies underneath the hidden
        // panel.
        tCanvasGroup.blocksRaycasts = false;
	}

    /// <summary>
    /// 打开UI显示相关属性
    /// </summary>
    /// <param name="tCanvasGroup"></param>
	public static void EnableUI(CanvasGroup tCanvasGroup)
    {
        tCanvasGroup.alpha = 1;
        tCanvasGroup.interactable = true;//GraphicsRaycaster
        tCanvasGroup.blocksRaycasts = true;
    }

	/// <summary>
	/// 获取解锁皮肤的数量
	/// </summary>
	/// <returns></returns>
	private int GetUnlockSkinNumber()
	{
		int unlockSkinNumber=0;
		for (int i = 0; i < skinList.Length; i++)
		{
			if (JudgeIsUnlock(skinList[i].ID))
			{
				unlockSkinNumber++;
			}
		}
		return unlockSkinNumber;
	}

	public static bool JudgeIsUnlock(int ID)
    {
		// A stored "SKIN" + ID value of 1 unlocks the skin regardless of the rules below.
		// Otherwise the ID picks a rule, and any ID without a case, or whose threshold is not met,
		// falls through to return false.
		if (PlayerPrefs.HasKey("SKIN" + ID) && PlayerPrefs.GetInt("SKIN" + ID) == 1)
		{
			return true;
		}
		else
		{
			switch (ID)
			{
				case 0:
					return true;
				case 1:
					// Example: a high score of 120 passes this check for ID 1 but fails ID 7 (150)
					// and ID 8 (200).
					if (ScoreManager.Instance.GetHighestScore() >= 100)
						return true;
					else
						break;
				case 2:
					// Requires both KeyWord.instance.isShowOrNot equal to "2" and at least 15
					// games played.
					if (KeyWord.instance.isShowOrNot == "2" && ScoreManager.Instance.GetGameNumber()>=15)
						return true;
					else
						return false;
				case 3:
					if (ScoreManager.Instance.GetGameNumber() >= 20)
						return true;
					else
						break;
				case 4:
					if (ScoreManager.Instance.GetGameNumber() >= 50)
						return true;
					else
						break;
				case 5:
					if (TimeManager.instance.GetContinueLoginDays() >= 3)
						return true;
					else
						break;
				case 6:
					if (TimeManager.instance.GetContinueLoginDays() >= 5)
						return true;
					else
						break;
				case 7:
					if (ScoreManager.Instance.GetHighestScore() >= 150)
						return true;
					else
						break;
				case 8:
					if (ScoreManager.Instance.GetHighestScore() >= 200)
						return true;
					else
						break;
			}
		}
		return false;
    }

}
