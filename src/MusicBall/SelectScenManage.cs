/*
 * Drives a song selection screen that keeps the same note and power bookkeeping as the hall
 * screen: the same PlayerPrefs keys, the 300-unit regeneration and the cap of 40. It adds three
 * pages of songs on top of that. Start stops the hall track and clears BallManage.isPause. It then
 * runs initData, which also fills every song entry through updateMusicInfo, and reopens the page
 * saved in SelectMusic. gameMode tracks the visible page and the arrow handlers change it. Buying
 * a song deducts its PRICE in notes. Starting a song costs 3 power, hands the index to
 * GameSceneManage.musicIndex and saves gameMode as the page to reopen.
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
    public class SelectScenManage : MonoBehaviour
    {
        public GameObject AddPowerLayer;
        public GameObject AddNoteLayer;
        public Text noteNumberText;
        public Button AddNote;
        public Sprite addNote_unable;
        public Text powerNumberText;
        public Button AddPower;
        public Sprite addPower_unable;
        public GameObject addPower_tip;
        public GameObject textTime;
        public int LeftTime;
        /// <summary>
        /// The visible page, 0 to 2. It is kept in step with the active scrollView and the arrow
        /// buttons, and is written to SelectMusic when a song starts.
        /// </summary>
        public int gameMode;
        public GameObject scrollView_1;
        public GameObject scrollView_2;
        public GameObject scrollView_3;
        /// <summary>
        /// One container per page. Each child is a song entry laid out the way updateMusicInfo
        /// reads it.
        /// </summary>
        public GameObject[] content;
        public Image gameMode_number;
        public Image gameMode_title;
        public Sprite number_1;
        public Sprite number_2;
        public Sprite number_3;
        public Sprite title_1;
        public Sprite title_2;
        public Sprite title_3;
        public GameObject lessNote_tip;
        /// <summary>
        /// Note cost per song. updateMusicInfo indexes it by i + 5 * j, and buyMusic and startGame
        /// by the index they are given. A price of 0 counts as already owned.
        /// </summary>
        public int[] PRICE;
        public GameObject leftMoveBtn;
        public GameObject rightMoveBtn;

        // Use this for initialization
        void Start()
        {
            // Hides the banner and stops the hall's background track, building its name from
            // LastMusicIndex the same way the hall screen does.
            SDK_Manager.instance.CloseBanner();
            int index = PlayerPrefs.GetInt("LastMusicIndex", 0);
            audioManage.instance.StopBGaudio("song" + (index + 1));
            BallManage.isPause = false;
            initData();
            // SelectMusic 0, 1 or 2 picks the page and its arrows. Any other value matches no
            // branch, so gameMode and the views keep the state they had in the scene.
            if (PlayerPrefs.GetInt("SelectMusic", 0) == 0)
            {
                scrollView_1.SetActive(true);
                scrollView_2.SetActive(false);
                scrollView_3.SetActive(false);

                gameMode_number.gameObject.GetComponent<Image>().sprite = number_1;
                gameMode_title.gameObject.GetComponent<Image>().sprite = title_1;
                gameMode = 0;
                rightMoveBtn.SetActive(true);
                leftMoveBtn.SetActive(false);
            }
            if (PlayerPrefs.GetInt("SelectMusic", 0) == 1)
            {
                scrollView_1.SetActive(false);
                scrollView_2.SetActive(true);
                scrollView_3.SetActive(false);

                gameMode_number.gameObject.GetComponent<Image>().sprite = number_2;
                gameMode_title.gameObject.GetComponent<Image>().sprite = title_2;
                gameMode = 1;
                rightMoveBtn.SetActive(true);
                leftMoveBtn.SetActive(true);
            }
            if (PlayerPrefs.GetInt("SelectMusic", 0) == 2)
            {
                scrollView_1.SetActive(false);
                scrollView_2.SetActive(false);
                scrollView_3.SetActive(true);

                gameMode_number.gameObject.GetComponent<Image>().sprite = number_3;
                gameMode_title.gameObject.GetComponent<Image>().sprite = title_3;
                gameMode = 2;
                rightMoveBtn.SetActive(false);
                leftMoveBtn.SetActive(true);
            }
        }

        // Update is called once per frame
        void Update()
        {
            // Escape returns to HallScene_MusicBall without stopping or starting any audio.
            if (Input.GetKeyDown(KeyCode.Escape))
            {

                UnityEngine.SceneManagement.SceneManager.LoadScene("HallScene_MusicBall");
            }
        }
        #region OnClickEvent
        public void addPowerLayer()
        {
            AddPowerLayer.SetActive(true);
        }
        public void addNoteLayer()
        {
            AddNoteLayer.SetActive(true);
        }
        #endregion OnClickEvent

        #region privateFunction
        /// <summary>
        /// The same power regeneration as the hall screen, ending with a refresh of the song list.
        /// For example, 39 saved power plus 2 credited points makes 41, which takes the else branch
        /// and is clamped to 40 with the countdown hidden.
        /// </summary>
        void initData()
        {
            noteNumberText.text = PlayerPrefs.GetInt("noteNumber", 0).ToString();
            powerNumberText.text = PlayerPrefs.GetInt("powerNumber", 0).ToString();
            if (DateManager.IsToday(false))
            {
                AddNote.GetComponent<Image>().sprite = addNote_unable;
                AddNote.interactable = false;
            }

            int temp_time = PlayerPrefs.GetInt("GetPowerTime", 0);
            long rightNow = DateManager.ConvertDateTimeToLong(DateTime.Now);
            // One point per 300 elapsed units since GetPowerTime. A gap of 620 credits 2 points
            // and leaves a remainder of 20, so the countdown starts at 280.
            int add_power = (int)(rightNow - temp_time) / 300;

            if (PlayerPrefs.GetInt("powerNumber", 0) + add_power < 40)
            {
                PlayerPrefs.SetInt("powerNumber", PlayerPrefs.GetInt("powerNumber", 0) + add_power);
                // Moving the stamp forward by whole intervals only, rather than to now, keeps the
                // partly elapsed interval counting toward the next point.
                PlayerPrefs.SetInt("GetPowerTime", temp_time + add_power * 300);
                int temp_time1 = (int)(rightNow - temp_time) % 300;

                LeftTime = 300 - temp_time1;
                textTime.gameObject.SetActive(true);
                StartCoroutine("timeUpdate");
            }
            else
            {
                PlayerPrefs.SetInt("powerNumber", 40);
                textTime.gameObject.SetActive(false);
            }
            PlayerPrefs.Save();
            powerNumberText.text = PlayerPrefs.GetInt("powerNumber", 0).ToString();

            if (PlayerPrefs.GetInt("powerNumber", 0) == 40)
            {
                AddPower.GetComponent<Image>().sprite = addPower_unable;
                AddPower.interactable = false;
            }
            // The song entries are filled after the counters, using the ownership and star flags
            // stored per song.
            updateMusicInfo();
        }

        /// <summary>
        /// For every page j and every entry i, the song index is i + 5 * j, so each page is read as
        /// holding five songs. For example, j = 1 and i = 2 is song 7. Each entry's child 0 is the
        /// select button, children 4 to 6 are the three stars, and child 7 is the buy button with
        /// its price label as child 0.
        /// </summary>
        public void updateMusicInfo()
        {
            for (int j = 0; j < content.Length; j++)
            {

                for (int i = 0; i < content[j].transform.childCount; i++)
                {
                    var selectbutton = content[j].transform.GetChild(i).GetComponent<Button>();
                    var selectpic = selectbutton.transform.GetChild(0).GetComponent<Button>();
                    var staronepic = selectbutton.transform.GetChild(4).GetComponent<Image>();
                    var startwopic = selectbutton.transform.GetChild(5).GetComponent<Image>();
                    var starthreepic = selectbutton.transform.GetChild(6).GetComponent<Image>();
                    var buypic = selectbutton.transform.GetChild(7).GetComponent<Button>();
                    // The price label is filled for every entry, owned or not.
                    buypic.transform.GetChild(0).GetComponent<Text>().text = PRICE[i + 5 * j] + "";

                    // An owned song (get_music_index_N set to 1) or a free one shows the select
                    // button and hides the buy button. Any other song shows only the buy button.
                    if (PlayerPrefs.GetInt("get_music_index_" + (i + 5 * j), 0) == 1 || PRICE[i + 5 * j] == 0)
                    {
                        selectpic.gameObject.SetActive(true);
                        buypic.gameObject.SetActive(false);
                    }
                    else
                    {
                        selectpic.gameObject.SetActive(false);
                        buypic.gameObject.SetActive(true);
                    }
                    // get_music_star_index_N of 0 to 3 shows that many stars, filled left to
                    // right. A value outside 0 to 3 matches no branch and leaves the stars as they
                    // are in the scene.
                    if (PlayerPrefs.GetInt("get_music_star_index_" + (i + 5 * j), 0) == 0)
                    {
                        staronepic.gameObject.SetActive(false);
                        startwopic.gameObject.SetActive(false);
                        starthreepic.gameObject.SetActive(false);
                    }
                    if (PlayerPrefs.GetInt("get_music_star_index_" + (i + 5 * j), 0) == 1)
                    {
                        staronepic.gameObject.SetActive(true);
                        startwopic.gameObject.SetActive(false);
                        starthreepic.gameObject.SetActive(false);
                    }
                    if (PlayerPrefs.GetInt("get_music_star_index_" + (i + 5 * j), 0) == 2)
                    {
                        staronepic.gameObject.SetActive(true);
                        startwopic.gameObject.SetActive(true);
                        starthreepic.gameObject.SetActive(false);
                    }
                    if (PlayerPrefs.GetInt("get_music_star_index_" + (i + 5 * j), 0) == 3)
                    {
                        staronepic.gameObject.SetActive(true);
                        startwopic.gameObject.SetActive(true);
                        starthreepic.gameObject.SetActive(true);
                    }

                }
            }
        }

        /// <summary>
        /// Counts the current interval down once per second in mm:ss (for example 65 shows
        /// "01:05"). At 0 it restarts the interval from now and adds a point. At 39 or more power
        /// it sets the balance to 40, hides the countdown and stops itself.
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
                    // Only a balance below 39 is incremented, so the point that reaches the cap
                    // goes through the clamp branch instead.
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

        #endregion privateFunction
        #region OnClickEvent

        /// <summary>
        /// Adds 20 notes, closes the note panel and disables the claim button. Unlike the hall
        /// version, it makes no SDK_Manager call first.
        /// </summary>
        public void getNote()
        {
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
        /// Needs at least 50 notes but deducts 40 and fills power to 40, so 50 notes leave 10.
        /// Otherwise it replays the tip animation.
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

                addPower_tip.GetComponent<Animator>().Play("Tips", 0, 0);
            }
        }
        /// <summary>
        /// Costs 3 power with no ownership check. With less than 3 power nothing happens and no tip
        /// is shown. For example, 40 power becomes 37 and the game scene loads with the given song
        /// index.
        /// </summary>
        public void gotoGameScene(int index)
        {
            int temp = PlayerPrefs.GetInt("powerNumber", 0);
            if (temp >= 3)
            {
                // At the cap the countdown is stopped and GetPowerTime may be old. Stamping now
                // makes regeneration start from this spend, instead of initData crediting the
                // whole time spent at the cap.
                if (temp == 40)
                {
                    PlayerPrefs.SetInt("GetPowerTime", (int)DateManager.ConvertDateTimeToLong(DateTime.Now));
                }
                temp -= 3;
                PlayerPrefs.SetInt("powerNumber", temp);
                PlayerPrefs.Save();
                powerNumberText.text = PlayerPrefs.GetInt("powerNumber", 0).ToString();
                // A non-additive LoadScene completes on the next frame, so the static index and
                // the SelectMusic page written after it are in place before the game scene starts.
                UnityEngine.SceneManagement.SceneManager.LoadScene("GameScene_MusicBall");
                GameSceneManage.musicIndex = index;
                PlayerPrefs.SetInt("SelectMusic", gameMode);
                PlayerPrefs.Save();
            }

        }
        /// <summary>
        /// Deducts PRICE[index] notes and marks the song owned when the balance covers it. For
        /// example, 100 notes and a price of 60 leave 40. It then refreshes the list so the entry
        /// shows its select button. A short balance shows a message on lessNote_tip instead.
        /// </summary>
        public void buyMusic(int index)
        {
            int temp = PlayerPrefs.GetInt("noteNumber", 0);
            if (temp >= PRICE[index])
            {
                PlayerPrefs.SetInt("noteNumber", temp - PRICE[index]);
                PlayerPrefs.SetInt("get_music_index_" + index, 1);
                PlayerPrefs.Save();
                updateMusicInfo();
                noteNumberText.text = PlayerPrefs.GetInt("noteNumber", 0).ToString();
            }
            else
            {
                lessNote_tip.GetComponent<Text>().text = "音符值不足";
                lessNote_tip.GetComponent<Animator>().Play("Tips", 0, 0);
            }
        }
        public void gotoHallScene()
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("HallScene_MusicBall");
        }
        /// <summary>
        /// Checks ownership first, then power; each failure sets its own message on lessNote_tip
        /// and replays the tip. get_music_index_N read without a default yields 0 when unset, so an
        /// unbought song with a nonzero price is refused.
        /// </summary>
        public void startGame(int index)
        {
            if (PlayerPrefs.GetInt("get_music_index_" + index) == 1 || PRICE[index] == 0)
            {
                int temp = PlayerPrefs.GetInt("powerNumber", 0);
                if (temp >= 3)
                {
                    // Same cap reset as in gotoGameScene: spending from a full bar restarts the
                    // regeneration clock at now.
                    if (temp == 40)
                    {
                        PlayerPrefs.SetInt("GetPowerTime", (int)DateManager.ConvertDateTimeToLong(DateTime.Now));
                    }
                    temp -= 3;
                    PlayerPrefs.SetInt("powerNumber", temp);
                    PlayerPrefs.Save();
                    powerNumberText.text = PlayerPrefs.GetInt("powerNumber", 0).ToString();
                    UnityEngine.SceneManagement.SceneManager.LoadScene("GameScene_MusicBall");
                    GameSceneManage.musicIndex = index;
                    PlayerPrefs.SetInt("SelectMusic", gameMode);
                    PlayerPrefs.Save();
                }
                else
                {
                    lessNote_tip.GetComponent<Text>().text = "耐力值不足";
                    lessNote_tip.GetComponent<Animator>().Play("Tips", 0, 0);
                }
            }
            else
            {
                lessNote_tip.GetComponent<Text>().text = "请先购买歌曲";
                lessNote_tip.GetComponent<Animator>().Play("Tips", 0, 0);
            }

        }

        /// <summary>
        /// Steps the page down: 2 goes to 1 and 1 goes to 0. Page 0 hides the left arrow; page 1
        /// shows both arrows. On page 0 nothing changes.
        /// </summary>
        public void movetoLeft()
        {
            if (gameMode != 0)
            {
                if (gameMode == 1)
                {
                    scrollView_1.SetActive(true);
                    scrollView_2.SetActive(false);
                    scrollView_3.SetActive(false);

                    gameMode_number.gameObject.GetComponent<Image>().sprite = number_1;
                    gameMode_title.gameObject.GetComponent<Image>().sprite = title_1;
                    gameMode = 0;
                    rightMoveBtn.SetActive(true);
                    leftMoveBtn.SetActive(false);
                }
                else if (gameMode == 2)
                {
                    scrollView_1.SetActive(false);
                    scrollView_2.SetActive(true);
                    scrollView_3.SetActive(false);

                    gameMode_number.gameObject.GetComponent<Image>().sprite = number_2;
                    gameMode_title.gameObject.GetComponent<Image>().sprite = title_2;
                    gameMode = 1;
                    rightMoveBtn.SetActive(true);
                    leftMoveBtn.SetActive(true);
                }
            }
        }
        /// <summary>
        /// Steps the page up: 0 goes to 1 and 1 goes to 2. Page 2 hides the right arrow; page 1
        /// shows both. On page 2 nothing changes.
        /// </summary>
        public void movetoRight()
        {
            if (gameMode != 2)
            {
                if (gameMode == 0)
                {
                    scrollView_1.SetActive(false);
                    scrollView_2.SetActive(true);
                    scrollView_3.SetActive(false);

                    gameMode_number.gameObject.GetComponent<Image>().sprite = number_2;
                    gameMode_title.gameObject.GetComponent<Image>().sprite = title_2;
                    gameMode = 1;
                    rightMoveBtn.SetActive(true);
                    leftMoveBtn.SetActive(true);
                }
                else if (gameMode == 1)
                {
                    scrollView_1.SetActive(false);
                    scrollView_2.SetActive(false);
                    scrollView_3.SetActive(true);

                    gameMode_number.gameObject.GetComponent<Image>().sprite = number_3;
                    gameMode_title.gameObject.GetComponent<Image>().sprite = title_3;
                    gameMode = 2;
                    rightMoveBtn.SetActive(false);
                    leftMoveBtn.SetActive(true);
                }
            }
        }
        #endregion OnClickEvent
    }
}
