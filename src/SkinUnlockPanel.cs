/*
 * Handles the skin detail panel's buttons for whichever SkinItem last opened it. OK just returns
 * to the skin grid. Use saves the tile's ID under USESKIN, ticks its toggle and sets
 * GameStatusManager.isChangeSkin so the skin is reapplied.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinUnlockPanel : MonoBehaviour
{
    public SkinItem t_SkinItem;
    public Image condition;
    public Image skinImage;
    public Button UseButton;
    public GameObject Cubes;
    string skinKeys = "USESKIN";

    public void OnOKClick()
    {
        SkinManager.DisableUI(t_SkinItem.SkinUnlockPanel);
        SkinManager.EnableUI(t_SkinItem.skinBG);
    }

    public void OnUseClick()
    {
        // SkinItem enables Use for tiles other than ID 2 only when they are unlocked, so no
        // further check is made here.
        if (t_SkinItem.ID != 2)
        {
            SaveUseSkin();
            t_SkinItem.t_Toggle.isOn = true;
            GameStatusManager.Instance.isChangeSkin = true;

        }
        else
        {
            // ID 2 with a saved key is used only when that key is 1. With no key, ShowNativeHall
            // is called and the skin is marked unlocked and used at once.
            if (PlayerPrefs.HasKey("SKIN" + t_SkinItem.ID))
            {
                if (PlayerPrefs.GetInt("SKIN" + t_SkinItem.ID) == 1)
                {
                    SaveUseSkin();
                    t_SkinItem.t_Toggle.isOn = true;
                    GameStatusManager.Instance.isChangeSkin = true;
                }
            }
            else
            {
                SDK_Manager.instance.ShowNativeHall();
                PlayerPrefs.SetInt("SKIN" + t_SkinItem.ID, 1);
                SkinManager.unlockSkinNumberChange = true;
                SaveUseSkin();
                t_SkinItem.t_Toggle.isOn = true;
                GameStatusManager.Instance.isChangeSkin = true;
            }
        }
        SkinManager.DisableUI(t_SkinItem.SkinUnlockPanel);
        SkinManager.EnableUI(t_SkinItem.skinBG);
      
    }

    private void SaveUseSkin()
    {
        PlayerPrefs.SetInt(skinKeys, t_SkinItem.ID);
    }
}
