/*
 * Sound toggle that keeps two buttons, one shown at a time, in step with AudioListener.volume and
 * the "isMusic" PlayerPrefs value (1 for sound on, 0 for off). Awake wires the clicks and Start
 * restores the stored state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

/// <summary>
/// 所有的声音控制按钮（管理器）
/// </summary>
public class AudioBtnManager : MonoBehaviour
{
    [Header("声音控制的按钮")]
    public Button audio_On;
    public Button audio_Off;

    void Awake()
    {
        //开启声音按钮绑定事件
        audio_On.onClick.AddListener(() => { AudioOff(); });
        //关闭声音按钮绑定事件
        audio_Off.onClick.AddListener(() => { AudioOn(); });
    }

    void Start()
    {
        //由于声音的存取采用int值储存，0代表false   1代表true
        if (PlayerPrefs.GetInt("isMusic", 1) >= 1)
        {
            //加载完成时音乐为开，暂停声音控制按钮的显示状态
            AudioOn();
        }
        //关闭音乐
        else
        {
            AudioOff();
        }
    }
    /// <summary>
    /// 关闭声音
    /// </summary>
    void AudioOff()
    {
        audio_On.gameObject.SetActive(false);
        audio_Off.gameObject.SetActive(true);
        AudioListener.volume = 0;
        PlayerPrefs.SetInt("isMusic", 0);
    }
    /// <summary>
    /// 打开声音
    /// </summary>
    void AudioOn()
    {
        audio_On.gameObject.SetActive(true);
        audio_Off.gameObject.SetActive(false);
        AudioListener.volume = 1;
        PlayerPrefs.SetInt("isMusic", 1);
    }
}
