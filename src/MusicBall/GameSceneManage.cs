/*
 * Runs one level of a music ball game. It lays out note blocks and scenery in groups ahead of the
 * ball, using the selected song's note list, and removes them once the ball has passed. It also
 * fades the ambient light and swaps the background by distance, and it drives the fail, revive and
 * result screens. Start picks the mode from the song index and builds the first group. Update then
 * reads the ball's z position each frame to build the next group, and it watches
 * BallManage.isPause to enter the fail path. Much of the run state is public static and lives
 * across scene loads, so resetData clears it before a run and FuHuo rewinds it for a revive.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace MusicBall
{
    /// <summary>
    /// Prefabs and sprites ending in _1, _2 and _3 belong to gameMode 1, 2 and 3. For the
    /// background sprites in modes 1 and 3, the second digit is the phase that Update shows as (dis
    /// / 3000) % 3 cycles.
    /// </summary>
    public class GameSceneManage : MonoBehaviour
    {
        /// <summary>
        /// Block and tree prefabs for each mode; createMap clones only the pair that matches
        /// gameMode.
        /// </summary>
        public GameObject Block_1;
        public GameObject Tree_1;

        public GameObject Block_2;
        public GameObject Tree_2;

        public GameObject Block_3;
        public GameObject Tree_3;

        /// <summary>
        /// UI object whose Image sprite is set by createMap and by the distance phases in Update.
        /// </summary>
        public GameObject bg;

        public Sprite bg_1_1;
        public Sprite bg_1_2;
        public Sprite bg_1_3;

        public Sprite bg_2_1;
        public Sprite bg_2_2;
        public Sprite bg_2_3;

        public Sprite bg_3_1;
        public Sprite bg_3_2;
        public Sprite bg_3_3;

        /// <summary>
        /// createMap sets this light to the mode's start color, and in modes 1 and 3 Update fades
        /// it toward each phase's target color.
        /// </summary>
        public GameObject light;//环境光

        //每组数量
        int indexCountMap = 10;

        //地图组数
        int indexMap = 0;

        //地图上一个方块位置
        int lastIndex = 0;

        /// <summary>
        /// Stays true until the ball first reaches phase 1 or 2. While it is true, phase 0 snaps
        /// the light and the r, g, b fields to the start color instead of fading them.
        /// </summary>
        private bool isFirstMap=true;

        //游戏模式
        public static int gameMode = 2;
        /// <summary>
        /// Song index, only read in this class. It selects the note list in LoadMusicInfo, the clip
        /// name song(musicIndex + 1) and the PlayerPrefs keys, and through musicIndex / 5 + 1 it
        /// selects the mode.
        /// </summary>
        public static int musicIndex = 0;

        //房屋树木存放数组
        List<GameObject> TreeList = new List<GameObject>();
        //方块存放数组
        List<GameObject> BlockList = new List<GameObject>();

        //记录已生成方块的数量
        private static int blockNum = 0;

        /// <summary>
        /// Static, so it survives scene loads; resetData zeroes it and showGameOverLayer displays
        /// it.
        /// </summary>
        public static int score = 0;

        /// <summary>
        /// Result screen, revive offer and the star and note reward widgets that showGameOverLayer
        /// fills in.
        /// </summary>
        public GameObject gameoverLayer;
        public GameObject fuhuoLayer;
        public Image star_1;
        public Image star_2;
        public Image star_3;
        public Text score_text;
        public Text note_number;

        //方块颜色参数
        int r = 0;
        /// <summary>
        /// Together with r, these hold the current light color between frames. Each fade step moves
        /// a channel by a fixed amount and then clamps it at the target, which keeps every value in
        /// 0..255 for the byte casts.
        /// </summary>
        int g = 255;
        int b = 255;


        /// <summary>
        /// One ball object per skin; Awake activates the entry at the saved skin_index and uses it
        /// as the ball.
        /// </summary>
        public GameObject[] ballArray;
        public GameObject ball;

        /// <summary>
        /// Set by the first tap in Update and cleared by resetData, the fail path and FuHuo, so
        /// every start or revive waits for a tap.
        /// </summary>
        public static bool isStart = false;
        /// <summary>
        /// Set once the fail branch has run so Update stops early from then on; FuHuo is the only
        /// method here that clears it.
        /// </summary>
        private bool isOver = false;

        public GameObject lessNote_tip;

        /// <summary>
        /// Lane spacing and the x of the rightmost lane. Lane n sits at blockRight - (6 - n) *
        /// blockJianGe, so with 24 and 8 the seven lanes run -24, -16, -8, 0, 8, 16, 24.
        /// </summary>
        public int blockJianGe = 8;
        public int blockRight = 24;

        /// <summary>
        /// Start hints; the first tap hides both of them.
        /// </summary>
        public GameObject image_shou;
        public GameObject image_huadong;

        /// <summary>
        /// This class only ever sets it to true, so the distance work in Update waits for it to be
        /// cleared elsewhere.
        /// </summary>
        public static bool isDown = true;//表示物理效果是否生效，未生效让它往下跳
        // Use this for initialization
        void Awake()
        {
            // Falls back to skin 0 when nothing is saved; the stored index has to lie within
            // ballArray.
            int index = PlayerPrefs.GetInt("skin_index", 0);
            ball = ballArray[index];
            ball.SetActive(true);
        }

        void Start()
        {
            SDK_Manager.instance.ShowBanner();
            // Clears the static state left over from a previous run before anything reads it.
            resetData();
            // Songs come five per mode: musicIndex 0 to 4 gives mode 1, 5 to 9 gives mode 2, and
            // 10 to 14 gives mode 3.
            gameMode = musicIndex / 5 + 1;
            // Builds the first group at indexMap 0, whose first six blocks sit in the centre lane.
            createMap();

            // Records the song being played and writes it to storage at once.
            PlayerPrefs.SetInt("LastMusicIndex", musicIndex);
            PlayerPrefs.Save();

            // Restarts the tap hint animation from its first frame.
            image_shou.GetComponent<Animator>().Play("Tips", 0, 0);
        }
        /// <summary>
        /// Zeroes the shared static run state and the revive counter; the counter is set here but
        /// not saved.
        /// </summary>
        void resetData()
        {
            BallManage.blockIndex = 0;
            BallManage.isPause = false;
            score = 0;
            blockNum = 0;
            isStart = false;
            isDown = true;
            // The revive counter is compared with 3 in Update to choose between the revive offer
            // and game over.
            PlayerPrefs.SetInt("FuHuoCount", 0);
        }
        // Update is called once per frame
        void Update()
        {
            // Escape leaves for song selection at any time, including after the run has ended,
            // because this check comes before the isOver return.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                SceneManager.LoadScene("SelectScene_MusicBall");
            }
            if (isOver)
            {
                return;
            }
            // Until the first tap the level waits. The tap starts the clip named song plus
            // musicIndex + 1, so musicIndex 0 plays song1.
            if (!isStart)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    isStart = true;
                    audioManage.instance.PlayBGaudio("song" + (musicIndex+1));
                    image_shou.SetActive(false);
                    image_huadong.SetActive(false);
                }
            }

            // Distance work runs only after a tap and once isDown has been cleared.
            if (isStart)//物理效果生效
            {
                if (!isDown)
                {
                    // A set BallManage.isPause is treated as the ball failing, and the else branch
                    // below handles it.
                    if (!BallManage.isPause)
                    {
                        // The ball's z, truncated to an int. It drives cleanup, the light phases
                        // and map generation.
                        int dis = (int)ball.transform.localPosition.z;
                        //销毁夹过的Tree
                        for (int i = 0; i < TreeList.Count; i++)
                        {
                            // Removes at most one tree per frame, the first one found more than
                            // 600 units behind the ball. The break stops after that single
                            // removal, so a backlog is cleared over several frames.
                            if (TreeList[i].transform.localPosition.z + 600 < dis)
                            {
                                Destroy(TreeList[i]);
                                TreeList.Remove(TreeList[i]);
                                break;
                            }
                        }
                        //方块销毁
                        for (int i = 0; i < BlockList.Count; i++)
                        {
                            // Blocks are kept until they are 120 units behind the ball, and also
                            // go one per frame.
                            if (BlockList[i].transform.localPosition.z + 120 < dis)
                            {
                                Destroy(BlockList[i]);
                                BlockList.Remove(BlockList[i]);
                                break;
                            }
                        }
                        // Mode 1 cycles the light every 3000 units: phase 0 fades to cyan
                        // (0,255,255), phase 1 to blue (0,0,255) and phase 2 to magenta
                        // (255,0,255), and the background sprite follows the phase.
                        if (gameMode == 1)
                        {

                            // Example: dis 7500 gives 7500 / 3000 = 2, which is phase 2; dis 9100
                            // gives 3, and 3 % 3 is phase 0 again.
                            if ((dis / 3000) % 3 == 0)
                            {
                                if (isFirstMap)
                                {
                                    light.gameObject.GetComponent<Light>().color = new Color32(0, 255, 255, 255);
                                    r = 0;
                                    g = 255;
                                    b = 255;
                                }
                                else
                                {
                                    // Once the light is back at cyan it is held there. Otherwise
                                    // red falls and green rises by 8 per frame, and blue is never
                                    // changed anywhere in mode 1.
                                    if (r == 0 && g == 255 && b == 255)
                                    {
                                        light.gameObject.GetComponent<Light>().color = new Color32(0, 255, 255, 255);
                                    }
                                    else
                                    {
                                        if (r > 0)
                                        {
                                            r -= 8;
                                        }
                                        else
                                        {
                                            r = 0;
                                        }
                                        // The extra clamps catch overshoot from the step of 8, so
                                        // that the byte casts below never wrap.
                                        if (r < 0)
                                        {
                                            r = 0;
                                        }
                                        if (g < 255)
                                        {
                                            g += 8;
                                        }
                                        else
                                        {
                                            g = 255;
                                        }
                                        if (g > 255)
                                        {
                                            g = 255;
                                        }
                                        light.gameObject.GetComponent<Light>().color = new Color32((byte)r, (byte)g, (byte)b, 255);
                                    }

                                }
                                bg.gameObject.GetComponent<Image>().sprite = bg_1_1;
                            }
                            if ((dis / 3000) % 3 == 1)
                            {
                                // Reaching phase 1 ends the first-pass snap for the rest of the
                                // run.
                                isFirstMap = false;
                                if (g == 0 && r == 0 && b == 255)
                                {
                                    light.gameObject.GetComponent<Light>().color = new Color32(0, 0, 255, 255);
                                }
                                else
                                {
                                    // Green falls by 8 per frame: from 255 it reaches 7 after 31
                                    // frames, and on the 32nd frame -1 is clamped to 0.
                                    if (g > 0)
                                    {
                                        g -= 8;
                                    }
                                    else
                                    {
                                        g = 0;
                                    }
                                    if (g < 0)
                                    {
                                        g = 0;
                                    }
                                    light.gameObject.GetComponent<Light>().color = new Color32((byte)r, (byte)g, (byte)b, 255);
                                }
                                bg.gameObject.GetComponent<Image>().sprite = bg_1_2;
                            }
                            if ((dis / 3000) % 3 == 2)
                            {
                                isFirstMap = false;
                                if (r == 255 && g == 0 && b == 255)
                                {
                                    light.gameObject.GetComponent<Light>().color = new Color32(255, 0, 255, 255);
                                }
                                else
                                {
                                    // Red rises by 8 per frame: from 0 it goes 8, 16 and so on to
                                    // 248, then 256 is clamped to 255.
                                    if (r < 255)
                                    {
                                        r += 8;
                                    }
                                    else
                                    {
                                        r = 255;
                                    }
                                    if (r > 255)
                                    {
                                        r = 255;
                                    }
                                    light.gameObject.GetComponent<Light>().color = new Color32((byte)r, (byte)g, (byte)b, 255);
                                }
                                bg.gameObject.GetComponent<Image>().sprite = bg_1_3;
                            }
                            // Looks 1000 units ahead. A new group is built when (dis + 1000) /
                            // 2000 no longer equals indexMap - 1, and 2000 is the length of one
                            // mode 1 tree group (10 trees, 200 apart). Example: after the first
                            // group indexMap is 1; at dis 1000 the quotient is 1, not 0, so group
                            // two is built and indexMap becomes 2. Because the test is != rather
                            // than >, any mismatch builds one group per frame until the two match.
                            dis += 1000;
                            if ((dis / 2000) != indexMap - 1)
                            {
                                createMap();
                            }
                        }
                        // Mode 2 keeps the light and background that createMap set, and uses a
                        // 6000-unit group (ten trees, 600 apart).
                        if (gameMode == 2)
                        {
                            dis += 1000;
                            if ((dis / 6000) != indexMap - 1)
                            {
                                createMap();
                            }
                        }
                        // Mode 3 uses the same three 3000-unit phases, with targets white
                        // (255,255,255), (130,49,0) and (208,0,255). Each channel has its own step
                        // size, so channels reach their targets on different frames.
                        if (gameMode == 3)
                        {

                            if ((dis / 3000) % 3 == 0)
                            {
                                if (isFirstMap)
                                {
                                    light.gameObject.GetComponent<Light>().color = new Color32(255, 255, 255, 255);
                                    r = 255;
                                    g = 255;
                                    b = 255;
                                }
                                else
                                {
                                    // Red rises by 1 and green by 8 per frame. Blue is not touched
                                    // in this phase, so the at-target test passes only if phase 2
                                    // left blue at 255.
                                    if (r == 255 && g == 255 && b == 255)
                                    {
                                        light.gameObject.GetComponent<Light>().color = new Color32(255, 255, 255, 255);
                                    }
                                    else
                                    {
                                        if (r < 255)
                                        {
                                            r += 1;
                                        }
                                        else
                                        {
                                            r = 255;
                                        }
                                        if (r > 255)
                                        {
                                            r = 255;
                                        }
                                        if (g < 255)
                                        {
                                            g += 8;
                                        }
                                        else
                                        {
                                            g = 255;
                                        }
                                        if (g > 255)
                                        {
                                            g = 255;
                                        }
                                        light.gameObject.GetComponent<Light>().color = new Color32((byte)r, (byte)g, (byte)b, 255);
                                    }

                                }
                                bg.gameObject.GetComponent<Image>().sprite = bg_3_1;
                            }
                            if ((dis / 3000) % 3 == 1)
                            {
                                isFirstMap = false;
                                if (r == 130 && g == 49 && b == 0)
                                {
                                    light.gameObject.GetComponent<Light>().color = new Color32(130, 49, 0, 255);
                                }
                                else
                                {
                                    // Red falls by 4, green by 6 and blue by 8 per frame. For
                                    // example, green goes 255, 249 and so on to 51, then 45, which
                                    // is raised to 49.
                                    if (r > 130)
                                    {
                                        r -= 4;
                                    }
                                    else
                                    {
                                        r = 130;
                                    }
                                    if (r < 130)
                                    {
                                        r = 130;
                                    }
                                    if (g > 49)
                                    {
                                        g -= 6;
                                    }
                                    else
                                    {
                                        g = 49;
                                    }
                                    if (g < 49)
                                    {
                                        g = 49;
                                    }
                                    if (b > 0)
                                    {
                                        b -= 8;
                                    }
                                    else
                                    {
                                        b = 0;
                                    }
                                    if (b < 0)
                                    {
                                        b = 0;
                                    }
                                    light.gameObject.GetComponent<Light>().color = new Color32((byte)r, (byte)g, (byte)b, 255);
                                }
                                bg.gameObject.GetComponent<Image>().sprite = bg_3_2;
                            }
                            if ((dis / 3000) % 3 == 2)
                            {
                                isFirstMap = false;
                                if (r == 208 && g == 0 && b == 255)
                                {
                                    light.gameObject.GetComponent<Light>().color = new Color32(208, 0, 255, 255);
                                }
                                else
                                {
                                    // Red rises by 2 toward 208, green falls by 1 toward 0, and
                                    // blue rises by 8 toward 255 each frame, with the same
                                    // clamping.
                                    if (r < 208)
                                    {
                                        r += 2;
                                    }
                                    else
                                    {
                                        r = 208;
                                    }
                                    if (r > 208)
                                    {
                                        r = 208;
                                    }
                                    if (g > 0)
                                    {
                                        g -= 1;
                                    }
                                    else
                                    {
                                        g = 0;
                                    }
                                    if (g < 0)
                                    {
                                        g = 0;
                                    }
                                    if (b < 255)
                                    {
                                        b += 8;
                                    }
                                    else
                                    {
                                        b = 255;
                                    }
                                    if (b > 255)
                                    {
                                        b = 255;
                                    }
                                    light.gameObject.GetComponent<Light>().color = new Color32((byte)r, (byte)g, (byte)b, 255);
                                }
                                bg.gameObject.GetComponent<Image>().sprite = bg_3_3;
                            }
                            // Same look-ahead as mode 1, with a 3500-unit group (ten trees, 350
                            // apart).
                            dis += 1000;
                            if ((dis / 3500) != indexMap - 1)
                            {
                                createMap();
                            }
                        }
                    }
                    else
                    {
                        // Fail path, which runs only once per fall because isOver then stops
                        // Update. With fewer than three revives used, it offers the revive layer
                        // and pauses the song. Otherwise it resets the counter, saves it, stops
                        // the song and shows the result screen.
                        if (PlayerPrefs.GetInt("FuHuoCount", 0) < 3)
                        {
                            showFuHuoLayer();
                            audioManage.instance.PauseBGaudio("song" + (musicIndex+1));
                        }
                        else
                        {
                            PlayerPrefs.SetInt("FuHuoCount", 0);
                            PlayerPrefs.Save();
                            showGameOverLayer();
                            audioManage.instance.StopBGaudio("song"+(musicIndex+1));
                        }
                        // Both flags change here so that Update returns early until FuHuo runs or
                        // a scene is loaded.
                        isOver = true;
                        isStart = false;
                    }
                }
            }
        }

        /// <summary>
        /// Leaves the static state as it is; the next run's Start calls resetData.
        /// </summary>
        public void gotoSelectScene()
        {
            SceneManager.LoadScene("SelectScene_MusicBall");
        }

        /// <summary>
        /// Restart: clears the state, stops the song and reloads this level, whose Start runs
        /// resetData again.
        /// </summary>
        public void playAgainst()
        {
            resetData();
            audioManage.instance.StopBGaudio("song" + (musicIndex+1));
            SceneManager.LoadScene("GameScene_MusicBall");
        }

        //创建地图
        void createMap()
        {
            // Builds one group: up to blockCount blocks from the song's note list starting at
            // blockNum, then ten trees, and then it advances indexMap and blockNum. Each call also
            // reapplies the mode's background and start light color. In modes 1 and 3, Update's
            // fade sets them again from r, g, b on its next pass.
            GameObject _block = Block_1;
            GameObject _tree = Tree_1;
            if (gameMode==1)
            {
                _block = Block_1;
                _tree = Tree_1;

                bg.gameObject.GetComponent<Image>().sprite = bg_1_1;
                light.gameObject.GetComponent<Light>().color = new Color32(0, 255, 255, 255);
            }
            if (gameMode==2)
            {
                _block = Block_2;
                _tree = Tree_2;

                bg.gameObject.GetComponent<Image>().sprite = bg_2_1;
                light.gameObject.GetComponent<Light>().color = new Color32(255, 255, 255, 255);
            }
            if (gameMode == 3)
            {
                _block = Block_3;
                _tree = Tree_3;

                bg.gameObject.GetComponent<Image>().sprite = bg_3_1;
                light.gameObject.GetComponent<Light>().color = new Color32(255, 255, 255, 255);
            }
            // Blocks per group are 40, 100 or 60 for modes 1, 2 and 3; with 75 units between
            // slots, a group covers 3000, 7500 or 4500 units.
            int blockCount = 0;
            if (gameMode==1)
            {
                blockCount = indexCountMap * 4;
            }
            if (gameMode == 2)
            {
                blockCount = indexCountMap * 10;
            }
            if (gameMode == 3)
            {
                blockCount = indexCountMap * 6;
            }
            GameObject realBlock = null;
            for (int i = 0; i < blockCount; i++)
            {
                // Stops at the end of the note list. Later groups then place no blocks but still
                // get their trees.
                if (blockNum + i < LoadMusicInfo.MusicDataListList[musicIndex].Count)
                {
                    // A note with is_blank equal to 0 creates no block but keeps its slot, which
                    // leaves a gap in z.
                    if (LoadMusicInfo.MusicDataListList[musicIndex][blockNum + i].is_blank != 0)
                    {
                        // The integer overload of Random.Range excludes its upper bound, so this
                        // draws a lane from 0 to 6.
                        int sideRandom = UnityEngine.Random.Range(0, 7);

                        // The first six slots of the first group go to centre x 0 whatever the
                        // draw, but lastIndex still records the draw.
                        if (i < 6 && indexMap == 0)
                        {
                            lastIndex = sideRandom;
                            if (gameMode==1)
                            {
                                // z is 100 + 75 * (blockNum + i), because indexMap * blockCount
                                // equals blockNum; slot 40 in mode 1 therefore lands at z 3100.
                                // The height y is 11, 12 or 9 depending on the mode.
                                realBlock = GameObject.Instantiate(_block, new Vector3(0, 11, 100 + 75 * (i + indexMap * blockCount)), Quaternion.Euler(-90f, 0, 0));
                            }
                            if (gameMode == 2)
                            {
                                realBlock = GameObject.Instantiate(_block, new Vector3(0, 12, 100 + 75 * (i + indexMap * blockCount)), Quaternion.Euler(-90f, 0, 0));
                            }
                            if (gameMode == 3)
                            {
                                realBlock = GameObject.Instantiate(_block, new Vector3(0, 9, 100 + 75 * (i + indexMap * blockCount)), Quaternion.Euler(-90f, 0, 0));
                            }
                            BlockList.Add(realBlock);
                        }
                        else
                        {
                           
                            // A draw that differs from the previous lane index is used as it is.
                            if (lastIndex != sideRandom)//索引不相等
                            {
                                lastIndex = sideRandom;
                                if (gameMode==1)
                                {
                                    realBlock = GameObject.Instantiate(_block, new Vector3(blockRight - (6 - lastIndex) * blockJianGe, 11, 100 + 75 * (i + indexMap * blockCount)), Quaternion.Euler(-90f, 0, 0));
                                }
                                if (gameMode == 2)
                                {
                                    realBlock = GameObject.Instantiate(_block, new Vector3(blockRight - (6 - lastIndex) * blockJianGe, 12, 100 + 75 * (i + indexMap * blockCount)), Quaternion.Euler(-90f, 0, 0));
                                }
                                if (gameMode == 3)
                                {
                                    realBlock = GameObject.Instantiate(_block, new Vector3(blockRight - (6 - lastIndex) * blockJianGe, 9, 100 + 75 * (i + indexMap * blockCount)), Quaternion.Euler(-90f, 0, 0));
                                }
                                BlockList.Add(realBlock);
                            }
                            else//索引相等中，有个特殊情况，当都和右边边划相等时，要和左边边划对换
                            {
                                // A repeated draw moves one lane right, and a repeat of lane 6
                                // wraps to lane 0. After the opening six, each placed block
                                // therefore has a lane index different from the block placed
                                // before it.
                                if (sideRandom==6)
                                {
                                    lastIndex =0;
                                    if (gameMode==1)
                                    {
                                        // -blockRight equals lane 0 of the lane formula only while
                                        // blockRight is 3 * blockJianGe, as it is with 24 and 8.
                                        realBlock = GameObject.Instantiate(_block, new Vector3(-blockRight, 11, 100 + 75 * (i + indexMap * blockCount)), Quaternion.Euler(-90f, 0, 0));
                                    }
                                    if (gameMode == 2)
                                    {
                                        realBlock = GameObject.Instantiate(_block, new Vector3(-blockRight, 12, 100 + 75 * (i + indexMap * blockCount)), Quaternion.Euler(-90f, 0, 0));
                                    }
                                    if (gameMode == 3)
                                    {
                                        realBlock = GameObject.Instantiate(_block, new Vector3(-blockRight, 9, 100 + 75 * (i + indexMap * blockCount)), Quaternion.Euler(-90f, 0, 0));
                                    }
                                    BlockList.Add(realBlock);
                                }
                                else
                                {
                                    
                                    lastIndex = sideRandom + 1;
                                    if (gameMode==1)
                                    {
                                        realBlock = GameObject.Instantiate(_block, new Vector3(blockRight - (6 - lastIndex) * blockJianGe, 11, 100 + 75 * (i + indexMap * blockCount)), Quaternion.Euler(-90f, 0, 0));
                                    }
                                    if (gameMode == 2)
                                    {
                                        realBlock = GameObject.Instantiate(_block, new Vector3(blockRight - (6 - lastIndex) * blockJianGe, 12, 100 + 75 * (i + indexMap * blockCount)), Quaternion.Euler(-90f, 0, 0));
                                    }
                                    if (gameMode == 3)
                                    {
                                        realBlock = GameObject.Instantiate(_block, new Vector3(blockRight - (6 - lastIndex) * blockJianGe, 9, 100 + 75 * (i + indexMap * blockCount)), Quaternion.Euler(-90f, 0, 0));
                                    }
                                    BlockList.Add(realBlock);
                                }
                            }
                        }
                        // Copies the note's distance and index onto the block; FuHuo later
                        // compares that index with BallManage.blockIndex.
                        realBlock.GetComponent<BlockManage>().distance = LoadMusicInfo.MusicDataListList[musicIndex][blockNum + i].distance;
                        realBlock.GetComponent<BlockManage>().index = LoadMusicInfo.MusicDataListList[musicIndex][blockNum + i].index;
                    }
                }
                else
                {
                    break;
                }
            }

            GameObject realTree = null;
            // Ten trees per group, however many notes remain. They start at z 115, 90 or 70 and
            // are spaced 200, 600 or 350 apart, and mode 3 trees sit at x 188, turned 180 degrees
            // about x.
            for (int i = 0; i < indexCountMap; i++)
            {
                if (gameMode==1)
                {
                    realTree = GameObject.Instantiate(_tree, new Vector3(0, 0f, 115 + 200 * (i + indexMap * indexCountMap)), Quaternion.Euler(0, 0, 0));
                }
                if (gameMode == 2)
                {
                    realTree = GameObject.Instantiate(_tree, new Vector3(0, 0f, 90 + 600 * (i + indexMap * indexCountMap)), Quaternion.Euler(0, 0, 0));
                }
                if (gameMode == 3)
                {
                    realTree = GameObject.Instantiate(_tree, new Vector3(188f, 0f, 70 + 350 * (i + indexMap * indexCountMap)), Quaternion.Euler(-180f, 0, 0));
                }
                TreeList.Add(realTree);
            }
            // indexMap has to advance before Update's next check against indexMap - 1. blockNum
            // then grows by the full blockCount even when the notes ran out.
            indexMap++;

            //记录一下blockNum位置
            blockNum += blockCount;
        }

        /// <summary>
        /// Scores the run by BallManage.blockIndex against the song's block count. Below 30% earns
        /// no star, 30 to 60% one, 60 to 90% two and anything higher three, adding 0, 3, 8 or 15 to
        /// the saved noteNumber. Example: with 200 blocks, blockIndex 130 is at least 120 and below
        /// 180, so it earns two stars and 8 notes.
        /// </summary>
        private void showGameOverLayer()
        {
            // Requests an interstitial ad, then shows the result screen with the score.
            SDK_Manager.instance.ShowInsert();
            gameoverLayer.SetActive(true);
            score_text.text = score+"";

            //获取星星记录
            int index = PlayerPrefs.GetInt("get_music_star_index_" + musicIndex,0);

            // The thresholds compare an int with a double. With 25 blocks, 30% is 7.5, so
            // blockIndex 8 is the first value that earns a star.
            int blockCount = LoadMusicInfo.Music_Block_Count[musicIndex];
            if (BallManage.blockIndex < blockCount * 0.3)
            {
                star_1.gameObject.SetActive(false);
                star_2.gameObject.SetActive(false);
                star_3.gameObject.SetActive(false);
                note_number.text =  "0";

                // With no stars, the note total is written back unchanged.
                int noteSum = PlayerPrefs.GetInt("noteNumber", 0);
                PlayerPrefs.SetInt("noteNumber", noteSum);
                PlayerPrefs.Save();

                // Each branch only raises the song's saved star record; a higher record is left as
                // it is.
                if (index < 0)
                {
                    PlayerPrefs.SetInt("get_music_star_index_" + musicIndex, 0);
                    PlayerPrefs.Save();

                }
            }
            else if (BallManage.blockIndex >= blockCount * 0.3 && BallManage.blockIndex < blockCount * 0.6)
            {
                star_1.gameObject.SetActive(true);
                star_2.gameObject.SetActive(false);
                star_3.gameObject.SetActive(false);
                note_number.text = "3";

                int noteSum = PlayerPrefs.GetInt("noteNumber", 0) + 3;
                PlayerPrefs.SetInt("noteNumber", noteSum);
                PlayerPrefs.Save();

                if (index < 1)
                {
                    PlayerPrefs.SetInt("get_music_star_index_" + musicIndex, 1);
                    PlayerPrefs.Save();
                   
                }
                
            }
            else if (BallManage.blockIndex >= blockCount * 0.6 && BallManage.blockIndex < blockCount * 0.9)
            {
                star_1.gameObject.SetActive(true);
                star_2.gameObject.SetActive(true);
                star_3.gameObject.SetActive(false);
                note_number.text =  "8";

                int noteSum = PlayerPrefs.GetInt("noteNumber", 0) + 8;
                PlayerPrefs.SetInt("noteNumber", noteSum);
                PlayerPrefs.Save();

                if (index < 2)
                {
                    PlayerPrefs.SetInt("get_music_star_index_" + musicIndex, 2);
                    PlayerPrefs.Save();
                }
            }
            else
            {
                star_1.gameObject.SetActive(true);
                star_2.gameObject.SetActive(true);
                star_3.gameObject.SetActive(true);
                note_number.text =  "15";

                int noteSum = PlayerPrefs.GetInt("noteNumber", 0) + 15;
                PlayerPrefs.SetInt("noteNumber", noteSum);
                PlayerPrefs.Save();

                if (index < 3)
                {
                    PlayerPrefs.SetInt("get_music_star_index_" + musicIndex, 3);
                    PlayerPrefs.Save();
                }
            }
        }

        public void showFuHuoLayer()
        {
            // Shows the revive offer; its buttons lead to closeFuHuoLayer, noteFuHuoLayer or
            // freeFuHuoLayer.
            fuhuoLayer.SetActive(true);
        }

        /// <summary>
        /// Declining the revive hides the offer, stops the paused song and shows the result screen.
        /// </summary>
        public void closeFuHuoLayer()
        {
            fuhuoLayer.SetActive(false);
            audioManage.instance.StopBGaudio("song" + (musicIndex+1));
            showGameOverLayer();
        }

        /// <summary>
        /// A paid revive needs more than 20 notes, so a total of exactly 20 is refused. On success
        /// it spends 20 and revives; otherwise the offer stays open and a shortage tip animates.
        /// </summary>
        public void noteFuHuoLayer()
        {
            if (PlayerPrefs.GetInt("noteNumber", 0) > 20)
            {
                int noteSum = PlayerPrefs.GetInt("noteNumber", 0) - 20;
                PlayerPrefs.SetInt("noteNumber", noteSum);
                PlayerPrefs.Save();

                FuHuo();
                fuhuoLayer.SetActive(false);
            }
            else
            {
                lessNote_tip.GetComponent<Animator>().Play("Tips", 0, 0);
            }
        }

        /// <summary>
        /// Free revive: FuHuo runs straight after the native ad request, in the same call.
        /// </summary>
        public void freeFuHuoLayer()
        {
            SDK_Manager.instance.ShowNative();

            fuhuoLayer.SetActive(false);
            FuHuo();
        }

        //开始复活
        public void FuHuo()
        {
            // Counts this revive in storage. Update offers another only while the count is below
            // 3, and resetData or the final game over set it back to 0.
            int count = PlayerPrefs.GetInt("FuHuoCount",0) + 1;
            PlayerPrefs.SetInt("FuHuoCount", count);
            PlayerPrefs.Save();

            // Rewinds the run flags so that Update waits for a new tap, which calls PlayBGaudio
            // again.
            isOver = false;
            isStart = false;
            BallManage.isPause = false;
            isDown = true;

            int count1 = 0;

            int bindex = 0;
            // BlockList is kept in creation order, which is also z order. This finds the first
            // active block whose note index is past BallManage.blockIndex, drops the ball above it
            // with gravity on, and makes the block's collider solid.
            for (int i = 0; i < BlockList.Count; i++)
            {
                if (BallManage.blockIndex < BlockList[i].GetComponent<BlockManage>().index)
                {
                    if (BlockList[i].activeSelf)
                    {
                        float _y = BlockList[i].transform.localPosition.y;
                        float _z =  BlockList[i].transform.localPosition.z;

                        // Skins with index 6 or higher are placed at y 19 instead of 17.
                        if (PlayerPrefs.GetInt("skin_index",0) < 6)
                        {
                            ball.transform.localPosition = new Vector3(0, 17, _z);
                        }
                        else
                        {
                            ball.transform.localPosition = new Vector3(0, 19, _z);
                        }
                        ball.GetComponent<Rigidbody>().useGravity = true;
                        BlockList[i].GetComponent<BoxCollider>().isTrigger = false;

                        // Pulls the block to centre x 0, keeps its height and z, and sets
                        // isNotMove on it.
                        BlockList[i].transform.localPosition = new Vector3(0, _y, _z);
                        BlockList[i].GetComponent<BlockManage>().isNotMove = true;

                        count1++;
                        bindex = i;
                        break;
                    }
                }
            }

            // Centres the active blocks that follow until seven in total are centred. If nothing
            // matched above, bindex is still 0 and the count is 0, so up to seven active blocks
            // from list position 1 onward are centred.
            for (int i = bindex + 1; i < BlockList.Count; i++)
            {
                if (BlockList[i].activeSelf && count1 < 7)
                {
                    float _y = BlockList[i].transform.localPosition.y;
                    float _z = BlockList[i].transform.localPosition.z;

                    count1++;

                    BlockList[i].transform.localPosition = new Vector3(0, _y, _z);
                    BlockList[i].GetComponent<BlockManage>().isNotMove = true;
                }
            }
        }
    }
}
