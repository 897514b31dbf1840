/*
 * Runs a settings panel with two on/off toggles, one for background music and one for sound
 * effects. Each toggle is a pair of buttons, and only one of each pair is shown at a time. Awake
 * wires the clicks, and Start applies the saved GameMusic and GameEffect values, so the panel and
 * the audioManage volumes match what was stored.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using UnityEngine.Events;
namespace MusicBall
{
    public class SettingManage : MonoBehaviour
    {
        public Button audio_On;
        public Button audio_Off;
        public Button effect_On;
        public Button effect_Off;

        void Awake()
        {
            audio_On.onClick.AddListener(() =>
            {
                AudioOn();
            });

            audio_Off.onClick.AddListener(() =>
            {
                AudioOff();
            });

            effect_On.onClick.AddListener(() =>
            {
                EffectOn();
            });


            effect_Off.onClick.AddListener(() =>
            {
                EffectOff();
            });
        }
        // Use this for initialization
        void Start()
        {

            // An unset value defaults to 1, so music and effects start on. Any value of 1 or more
            // counts as on.
            if (PlayerPrefs.GetInt("GameMusic", 1) >= 1)
            {
                AudioOn();
            }
            else
            {
                AudioOff();
            }
            if (PlayerPrefs.GetInt("GameEffect", 1) >= 1)
            {
                EffectOn();
            }
            else
            {
                EffectOff();
            }
        }
        /// <summary>
        /// Turning music on shows audio_Off, so the visible button always performs the opposite
        /// action. Volume is set to 1 and GameMusic to 1; the effect toggle works the same way on
        /// audioSourceEffect.
        /// </summary>
        void AudioOn()
        {
            audio_On.gameObject.SetActive(false);
            audio_Off.gameObject.SetActive(true);
            audioManage.instance.bgAudioSource.volume = 1.0f;
            PlayerPrefs.SetInt("GameMusic", 1);
        }
        void AudioOff()
        {
            audio_On.gameObject.SetActive(true);
            audio_Off.gameObject.SetActive(false);
            audioManage.instance.bgAudioSource.volume = 0f;
            PlayerPrefs.SetInt("GameMusic", 0);
        }
        void EffectOn()
        {
            effect_On.gameObject.SetActive(false);
            effect_Off.gameObject.SetActive(true);
            audioManage.instance.audioSourceEffect.volume = 1.0f;
            PlayerPrefs.SetInt("GameEffect", 1);
        }
        void EffectOff()
        {
            effect_On.gameObject.SetActive(true);
            effect_Off.gameObject.SetActive(false);
            audioManage.instance.audioSourceEffect.volume = 0f;
            PlayerPrefs.SetInt("GameEffect", 0);
        }

        /// <summary>
        /// Deactivates the panel's own GameObject and leaves the applied settings in place.
        /// </summary>
        public void hideSelf()
        {
            this.gameObject.SetActive(false);
        }

    }
}
