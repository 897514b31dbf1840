/*
 * Drives a menu screen whose note and power balances live in PlayerPrefs. On start it grants a
 * one-time note balance, refreshes both counters and plays the background track chosen by
 * LastMusicIndex. Power regenerates from a stored timestamp, GetPowerTime. initData credits one
 * point for every 300 elapsed units and starts the timeUpdate coroutine, which counts the rest of
 * the interval down on screen and adds points until the cap of 40. Click handlers open side
 * panels, claim 20 notes, trade notes for a full power bar and load the song selection scene.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using UnityEngine.Events;
namespace MusicBall
{
    public class HallSceneManage : MonoBehaviour
    {
        public GameObject AddPowerLayer;
        public GameObject AddNoteLayer;
        public GameObject GameWanfaLayer;
        public GameObject SettingLayer;
        public GameObject SkinLayer;
        public Text noteNumberText;
        public Button AddNote;
        public Sprite addNote_unable;
        public Text powerNumberText;
        public Button AddPower;
        public Sprite addPower_unable;
        public GameObject addPower_tip;
        public GameObject textTime;
        public int LeftTime;
        private static bool isHaveAudio;
        public GameObject tempGameObject;

        // Use this for initialization
        void Start()
        {
            // The isFirst flag makes the 30-note starting balance a one-time grant. Once it is 1,
            // later starts keep whatever balance was saved.
            if (PlayerPrefs.GetInt("isFirst", 0) == 0)
            {
                PlayerPrefs.SetInt("noteNumber", 30);
                PlayerPrefs.SetInt("isFirst", 1);
                PlayerPrefs.Save();

            }

            initData();

            // LastMusicIndex is zero-based while track names start at 1, so index 0 plays "song1".
            int index = PlayerPrefs.GetInt("LastMusicIndex", 0);
            audioManage.instance.PlayBGaudio("song" + (index + 1));
        }

        // Update is called once per frame
        void Update()
        {
            // Escape stops the track whose name is built the same way as in Start, then loads
            // HallScene.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                int index = PlayerPrefs.GetInt("LastMusicIndex", 0);
                audioManage.instance.StopBGaudio("song" + (index + 1));
                UnityEngine.SceneManagement.SceneManager.LoadScene("HallScene");
            }
        }
        #region OnClickEvent
        /// <summary>
        /// Each of these handlers only activates its own panel and leaves the other panels as they
        /// are.
        /// </summary>
        public void addPowerLayer()
        {
            AddPowerLayer.SetActive(true);
        }
        public void addNoteLayer()
        {
            AddNoteLayer.SetActive(true);
        }
        public void addWanfaLayer()
        {
            GameWanfaLayer.SetActive(true);
        }
        public void addSkinLayer()
        {
            SkinLayer.SetActive(true);
        }
        public void addSettingLayer()
        {
            SettingLayer.SetActive(true);
        }
        #endregion OnClickEvent

        #region PrivateFunction
        /// <summary>
        /// Shows the saved balances, then credits the power earned since GetPowerTime and either
        /// starts the countdown or clamps the balance at the cap of 40.
        /// </summary>
        void initData()
        {
            noteNumberText.text = PlayerPrefs.GetInt("noteNumber", 0).ToString();
            powerNumberText.text = PlayerPrefs.GetInt("powerNumber", 0).ToString();
            // When DateManager.IsToday(false) returns true, the daily note button is swapped to
            // its unable sprite and disabled.
            if (DateManager.IsToday(false))
            {
                AddNote.GetComponent<Image>().sprite = addNote_unable;
                AddNote.interactable = false;
            }

            // Worked example: GetPowerTime 1000 and rightNow 1750 give a difference of 750, so
            // add_power is 750 / 300 = 2.
            int temp_time = PlayerPrefs.GetInt("GetPowerTime", 0);
            long rightNow = DateManager.ConvertDateTimeToLong(DateTime.Now);
            int add_power = (int)(rightNow - temp_time) / 300;

            // Below the cap the credited points are stored and GetPowerTime advances by exactly
            // add_power * 300 (1000 becomes 1600 in the example), not to now. This way the partial
            // interval already elapsed still counts toward the next point.
            if (PlayerPrefs.GetInt("powerNumber", 0) + add_power < 40)
            {
                PlayerPrefs.SetInt("powerNumber", PlayerPrefs.GetInt("powerNumber", 0) + add_power);
                PlayerPrefs.SetInt("GetPowerTime", temp_time + add_power * 300);
                // The remainder is the time already spent in the current interval: 750 % 300 =
                // 150, so LeftTime becomes 300 - 150 = 150.
                int temp_time1 = (int)(rightNow - temp_time) % 300;

                LeftTime = 300 - temp_time1;
                textTime.gameObject.SetActive(true);
                StartCoroutine("timeUpdate");
            }
            else
            {
                // If the credit would reach or pass the cap (for example 39 + 2 = 41), the balance
                // is set to exactly 40 and the countdown is hidden. GetPowerTime is not changed in
                // this branch.
                PlayerPrefs.SetInt("powerNumber", 40);
                textTime.gameObject.SetActive(false);
            }
            PlayerPrefs.Save();
            powerNumberText.text = PlayerPrefs.GetInt("powerNumber", 0).ToString();

            // A full bar disables the buy-power button, because getPower would only set the same
            // 40 again.
            if (PlayerPrefs.GetInt("powerNumber", 0) == 40)
            {
                AddPower.GetComponent<Image>().sprite = addPower_unable;
                AddPower.interactable = false;
            }
        }
        /// <summary>
        /// Runs until stopped. Each pass shows LeftTime as mm:ss (150 shows "02:30"), waits one
        /// second and counts down. When LeftTime hits 0, it stamps GetPowerTime with now, restarts
        /// at 300 and adds one power point.
        /// </summary>
        IEnumerator timeUpdate()
        {
            while (true)
            {
                string min = (LeftTime / 60).ToString().PadLeft(2, '0');
                string second = (LeftTime % 60).ToString().PadLeft(2, '0');
                string time = min + ":" + second;
                textTime.GetComponent<Text>().text = time;
                yield return new WaitForSeconds(1.0f);
                LeftTime--;
                Debug.Log(LeftTime);
                if (LeftTime == 0)
                {
                    PlayerPrefs.SetInt("GetPowerTime", (int)DateManager.ConvertDateTimeToLong(DateTime.Now));
                    LeftTime = 300;
                    int temp = PlayerPrefs.GetInt("powerNumber", 0);
                    // Below 39 one more point still leaves room under the cap. At 39 or more, the
                    // balance is set to 40, the countdown is hidden and the coroutine stops
                    // itself.
                    if (temp < 39)
                    {
                        temp++;
                        PlayerPrefs.SetInt("powerNumber", temp);
                        PlayerPrefs.Save();
                        textTime.gameObject.SetActive(true);
                        powerNumberText.text = PlayerPrefs.GetInt("powerNumber", 0).ToString();
                    }
                    else
                    {
                        PlayerPrefs.SetInt("powerNumber", 40);
                        textTime.gameObject.SetActive(false);
                        StopCoroutine("timeUpdate");
                        powerNumberText.text = PlayerPrefs.GetInt("powerNumber", 0).ToString();
                    }
                }
            }
        }
        #endregion PrivateFunction
        #region OnClickEvent

        /// <summary>
        /// Adds 20 notes (for example 30 becomes 50), closes the note panel and disables the claim
        /// button. It then calls DateManager.IsToday(true), the same helper initData checks with
        /// false to decide whether the claim is disabled.
        /// </summary>
        public void getNote()
        {
            SDK_Manager.instance.ShowNativeHall();
            int temp = PlayerPrefs.GetInt("noteNumber", 0) + 20;
            PlayerPrefs.SetInt("noteNumber", temp);
            PlayerPrefs.Save();
            noteNumberText.text = PlayerPrefs.GetInt("noteNumber", 0).ToString();
            AddNoteLayer.SetActive(false);
            DateManager.IsToday(true);
            AddNote.GetComponent<Image>().sprite = addNote_unable;
            AddNote.interactable = false;
        }
        /// <summary>
        /// Needs at least 50 notes but deducts 40 and fills power to 40. For example, 55 notes
        /// become 15. The countdown is hidden and the button is disabled, because the bar is full.
        /// </summary>
        public void getPower()
        {
            if (PlayerPrefs.GetInt("noteNumber", 0) >= 50)
            {
                PlayerPrefs.SetInt("powerNumber", 40);
                int temp = PlayerPrefs.GetInt("noteNumber", 0) - 40;
                PlayerPrefs.SetInt("noteNumber", temp);
                PlayerPrefs.Save();
                noteNumberText.text = PlayerPrefs.GetInt("noteNumber", 0).ToString();
                powerNumberText.text = PlayerPrefs.GetInt("powerNumber", 0).ToString();
                textTime.gameObject.SetActive(false);
                AddPower.GetComponent<Image>().sprite = addPower_unable;
                AddPower.interactable = false;
            }
            else
            {

                // Playing "Tips" on layer 0 at normalized time 0 restarts the tip animation from
                // its first frame, even if it is already playing.
                addPower_tip.GetComponent<Animator>().Play("Tips", 0, 0);
            }
        }
        public void gotoSelectScene()
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("SelectScene_MusicBall");
        }

        #endregion OnClickEvent
    }
}
