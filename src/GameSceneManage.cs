/*
 * Runs one level of a shooting scene. On start it restores the saved level, scene and pillar
 * choice, builds two map instances ahead of the turret and camera, and fires bullets from the
 * turret while the pointer is held off the UI or while power mode is on. Progress is kept in
 * PlayerPrefs: coins, power fill, current level, selections and purchase flags. Several public
 * static fields act as counters and flags that Update reads every frame and resets after handling
 * them. When the success counter reaches 100, CreateMap shifts the map chain forward and Update
 * glides the turret and camera one m_pos step, then rebuilds the yezi object and starts
 * YeZiAction, which reveals it and lays out new rotating barriers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;


public class GameSceneManage : MonoBehaviour
{
    /// <summary>
    /// Offset between consecutive level stations. Level N places the turret, camera, maps, yezi and
    /// bullet spawn at a base position plus (N - 1) times this vector, so level 3 adds (0, 189.8,
    /// 406.8).
    /// </summary>
    private Vector3 m_pos = new Vector3(0, 94.9f, 203.4f);
    public GameObject AddCoinLayer;
    public GameObject SettingLayer;
    public GameObject StoreLayer;
    public GameObject GameOverLayer;
    public GameObject FuHuoLayer;

    public GameObject AddCoinBtn;
    public GameObject SettingBtn;
    public GameObject StoreBtn;
    public GameObject BackBtn;

    public GameObject sceneBg;
    public GameObject CoinNumberText;
    public GameObject LevelNumberText;

    public GameObject SceneMode;
    public GameObject BulletMode;
    public GameObject YeZiMode;

    public Sprite SceneSprite_1,
        SceneSprite_2,
        SceneSprite_3,
        SceneSprite_4;
    /// <summary>
    /// Parent transform under which every map, yezi and bullet instance is created.
    /// </summary>
    public GameObject ModelParentLayer;
    /// <summary>
    /// m_scene_1 is the current level's map, where barriers are laid out and rotated. m_scene_2 is
    /// the next level's map, already placed one m_pos step further on.
    /// </summary>
    public GameObject m_scene_1, m_scene_2;
    /// <summary>
    /// 1-based indices matching the child names scene_1..scene_4 and zhuzi_1..zhuzi_6. The saved
    /// values are 0-based.
    /// </summary>
    public int m_scene_index, m_pillar_index;
    /// <summary>
    /// Current level, starting at 1. It is static and is saved as "currentLevel" by every CreateMap
    /// call.
    /// </summary>
    public static int m_level;
    /// <summary>
    /// True while the turret and camera glide to the next station after NextLevel. While it is set,
    /// Update fires no bullets.
    /// </summary>
    private bool m_isMove;
    public GameObject m_paotai;
    /// <summary>
    /// Base positions for the glide. Update moves the objects toward these plus m_pos, then stores
    /// the reached positions back here.
    /// </summary>
    private Vector3 m_paotai_pos;
    public GameObject m_camera;
    private Vector3 m_camera_pos;
    /// <summary>
    /// Previous m_scene_1, parked by CreateMap when the chain shifts and destroyed by Update once
    /// the glide ends.
    /// </summary>
    private GameObject m_destroy_temp;

    /// <summary>
    /// Static, so it is reachable without an instance of this class. It is replaced on every level
    /// change.
    /// </summary>
    public static GameObject GameObject_yezi;

    /// <summary>
    /// Set on a press that is not over UI and cleared on release. Outside power mode, bullets are
    /// only fired while it is set.
    /// </summary>
    private bool m_isTouch;

    /// <summary>
    /// Prices of pillars 1-6 and scenes 1-4. PriceNoBuy has room for all ten when none is bought.
    /// </summary>
    private int[] PricePillar = new int[6] { 0, 500, 1000, 1500, 2000, 2500 };
    private int[] PriceScene = new int[4] { 0, 1000, 2500, 4000 };
    private int[] PriceNoBuy = new int[10];

    /// <summary>
    /// Gates the power button. It is false from NextLevel until YeZiAction finishes.
    /// </summary>
    public bool m_isTouchPower = true;

    /// <summary>
    /// Frames counted while firing. A bullet is sent whenever this is a multiple of 5, so one every
    /// five frames.
    /// </summary>
    private int m_timeNumber;
    /// <summary>
    /// m_bulletNumber caps the shots per level at 40. m_bulletNumberSuccess is checked every frame:
    /// it shows the game-over layer at 40 and advances the level at 100.
    /// </summary>
    public static int m_bulletNumber, m_bulletNumberSuccess;

    /// <summary>
    /// Two distinct colour indices in 0..9, chosen by UpdateColor.
    /// </summary>
    public static int m_Color_index_1,
        m_Color_index_2;

    public static bool m_isSingleColor;

    /// <summary>
    /// Coins waiting to be added to the saved total. Update banks them on the next frame and sets
    /// this back to 0; a value of exactly 10 also fills the power bar by one step.
    /// </summary>
    public static int m_coinNumber;

    public GameObject m_ParticleSystem;

    /// <summary>
    /// Set by BarrierAction when the yezi_1 or yezi_2 container of m_scene_1 is itself active.
    /// While a flag is set, Update rotates that container every frame.
    /// </summary>
    private bool is_Rotate_Barrier_1, is_Rotate_Barrier_2;

    /// <summary>
    /// One-shot request. Update clears it, shows FuHuoLayer and resets the firing state.
    /// </summary>
    public static bool isShowFuHuoLayer;

    /// <summary>
    /// Per-side slowdown state: a flag marking an active slowdown and a frame counter that ends it
    /// after 60 frames.
    /// </summary>
    private int m_slowDownNumber_1, m_slowDownNumber_2;
    private bool m_slowDown_1, m_slowDown_2;

    public AudioSource audioSource_success,
        audioSource_perfect,
        audioSource_coin,
        audioSource_bgm_1,
        audioSource_bgm_2;

    public GameObject m_tip;

    public GameObject m_progress;

    public GameObject m_perfectTip;
    /// <summary>
    /// Power mode: Update fires automatically, without touch, until 40 bullets have been sent.
    /// OnClickPowerBtn sets it; game over and the next level clear it.
    /// </summary>
    public bool m_isUsePower;

    public GameObject m_PowerScaleBg;

    /// <summary>
    /// Shown when any unbought pillar or scene costs no more than the saved coins.
    /// </summary>
    public GameObject m_redPoint;

    void Start()
    {
        SDK_Manager.instance.ShowBanner();//显示小banner

        // The static counters persist across scene loads, so they are reset here before InitUI
        // builds the level.
        m_bulletNumberSuccess = 0;
        m_bulletNumber = 0;
        m_timeNumber = 0;
        m_isTouch = false;
        InitUI();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("HallScene");
        }

        // Base degrees per frame for the barriers. Below level 30 it is ((level - 1) * 0.2 + 9) /
        // 10, so level 1 gives 0.9 and level 11 gives 1.1. From level 30 on, the divisor is drawn
        // from 8 to 10 every frame, so level 30 turns by roughly 1.48 to 1.85 degrees with jitter.
        float rotateNumber;
        if (m_level < 30)
        {
            rotateNumber = (m_level - 1) * 0.2f + 9f;
            rotateNumber = rotateNumber / 10;
        }
        else
        {
            rotateNumber = (m_level - 1) * 0.2f + 9f;
            rotateNumber = rotateNumber / Random.Range(8f, 10f);
        }
        //左右障碍旋转
        if (is_Rotate_Barrier_1)
        {
            // Speed factors for levels 11-20, 21-30 and above 30. They stay below 1 only while a
            // slowdown is active or on the frame it starts; otherwise they are reset to 1.
            float sp_1 = 0.8f;
            float sp_2 = 0.6f;
            float sp_3 = 0.4f;
            if (!m_slowDown_1)
            {
                // Random.Range(0, 100) gives 0..99, so each frame has a 1 in 100 chance of
                // starting a 60-frame slowdown.
                int flag = Random.Range(0, 100);
                if (flag == 30)
                {
                    m_slowDown_1 = true;
                    m_slowDownNumber_1 = 0;
                }
                else
                {
                    sp_1 = 1;
                    sp_2 = 1;
                    sp_3 = 1;
                }
            }
            else if (m_slowDown_1)
            {
                m_slowDownNumber_1++;
                if (m_slowDownNumber_1 == 60)
                {
                    m_slowDown_1 = false;
                    m_slowDownNumber_1 = 0;
                }
            }
            // Up to level 10 the factors are ignored, so the container always turns at full speed.
            if (m_level <= 10)
            {
                m_scene_1.transform.Find("yezi_1").Rotate(0, 0, rotateNumber);
            }
            if (m_level > 10 && m_level <= 20)
            {
                m_scene_1.transform.Find("yezi_1").Rotate(0, 0, rotateNumber * sp_1);
            }
            if (m_level > 20 && m_level <= 30)
            {
                m_scene_1.transform.Find("yezi_1").Rotate(0, 0, rotateNumber * sp_2);
            }
            if (m_level > 30)
            {
                m_scene_1.transform.Find("yezi_1").Rotate(0, 0, rotateNumber * sp_3);
            }
        }
        // Same logic as the first side, with its own slowdown state, rotating in the opposite
        // direction.
        if (is_Rotate_Barrier_2)
        {
            float sp_1 = 0.8f;
            float sp_2 = 0.6f;
            float sp_3 = 0.4f;
            if (!m_slowDown_2)
            {
                int flag = Random.Range(0, 100);
                if (flag == 30)
                {
                    m_slowDown_2 = true;
                    m_slowDownNumber_2 = 0;
                }
                else
                {
                    sp_1 = 1;
                    sp_2 = 1;
                    sp_3 = 1;
                }
            }
            else if (m_slowDown_2)
            {
                m_slowDownNumber_2++;
                if (m_slowDownNumber_2 == 60)
                {
                    m_slowDown_2 = false;
                    m_slowDownNumber_2 = 0;
                }
            }
            if (m_level <= 10)
            {
                m_scene_1.transform.Find("yezi_2").Rotate(0, 0, -rotateNumber);
            }
            if (m_level > 10 && m_level <= 20)
            {
                m_scene_1.transform.Find("yezi_2").Rotate(0, 0, -rotateNumber * sp_1);
            }
            if (m_level > 20 && m_level <= 30)
            {
                m_scene_1.transform.Find("yezi_2").Rotate(0, 0, -rotateNumber * sp_2);
            }
            if (m_level > 30)
            {
                m_scene_1.transform.Find("yezi_2").Rotate(0, 0, -rotateNumber * sp_3);
            }
        }
        //update PowerProgress
        if (m_coinNumber != 0)
        {
            // A batch of exactly 10 coins adds 0.1667 to the power bar. Five batches give 0.8335,
            // below the 0.9 needed by the power button; six batches reach it.
            if (m_coinNumber == 10)
            {
                float power = m_progress.GetComponent<Image>().fillAmount;
                power = power + 0.1667f;
                m_progress.GetComponent<Image>().fillAmount = power;
                audioSource_perfect.Play();

                m_perfectTip.SetActive(true);
                m_perfectTip.GetComponent<Animator>().Play("New Animation", 0, 0f);

                // Saved so that YeZiAction can restore the bar when the next level starts or the
                // scene reloads.
                PlayerPrefs.SetFloat("Power", power);
                PlayerPrefs.Save();

                if (power >= 0.9)
                {
                    m_PowerScaleBg.GetComponent<Animator>().enabled = true;
                    m_PowerScaleBg.GetComponent<Animator>().Play("New Animation_scale", 0, 0f);
                }
            }
            audioSource_coin.Play();
            // Banks the pending coins into the saved total and clears them, so each batch is
            // counted only once.
            int coinSum = PlayerPrefs.GetInt("coinNumber", 0) + m_coinNumber;
            PlayerPrefs.SetInt("coinNumber", coinSum);
            PlayerPrefs.Save();
            m_coinNumber = 0;

            UpdateHallSceneCoin();
        }

        if (isShowFuHuoLayer)
        {
            isShowFuHuoLayer = false;
            FuHuoLayer.SetActive(true);
            m_timeNumber = 0;
            m_isTouch = false;
        }

        if (m_isMove)
        {
            // Both objects move 100 units per second toward their targets. The distance check
            // below uses the same step, so the last frame snaps to the target instead of
            // overshooting.
            m_paotai.transform.position = Vector3.MoveTowards(m_paotai.transform.position, m_paotai_pos + m_pos, Time.deltaTime * 100);
            m_camera.transform.position = Vector3.MoveTowards(m_camera.transform.position, m_camera_pos + m_pos, Time.deltaTime * 100);
            if (Vector3.Distance(m_paotai.transform.position, (m_paotai_pos + m_pos)) <= Time.deltaTime * 100)
            {
                m_isMove = false;
                m_paotai.transform.position = m_paotai_pos + m_pos;
                m_camera.transform.position = m_camera_pos + m_pos;
                // The reached positions become the base for the next glide.
                m_paotai_pos = m_paotai.transform.position;
                m_camera_pos = m_camera.transform.position;
                // The map shifted out by CreateMap is destroyed only now, after the camera has
                // left it.
                Destroy(m_destroy_temp);
                // The replacement yezi gets the old one's world coordinates plus one m_pos step,
                // applied as its local position under ModelParentLayer.
                float x = GameObject_yezi.transform.position.x + m_pos.x;
                float y = GameObject_yezi.transform.position.y + m_pos.y;
                float z = GameObject_yezi.transform.position.z + m_pos.z;
                Destroy(GameObject_yezi);
                GameObject_yezi = Instantiate(
                    YeZiMode,
                    new Vector3(0, 0, 0),
                    Quaternion.Euler(-25, 0, -4),
                    ModelParentLayer.GetComponent<Transform>()
                );
                GameObject_yezi.transform.localPosition = new Vector3(x, y, z);
                GameObject_yezi.SetActive(true);

                m_tip.SetActive(true);

                foreach (Transform yezi in GameObject_yezi.gameObject.transform)
                {
                    // Children start at zero scale so that YeZiAction can reveal them one by one.
                    yezi.localScale = new Vector3(0f, 0f, 0f);
                }
                UpdateColor();
                StartCoroutine(YeZiAction());
                // The particle system follows the level using the same (level - 1) * m_pos scheme.
                m_ParticleSystem.transform.localPosition = new Vector3(1.56f, (m_level - 1) * m_pos.y + 20, (135.76f + (m_level - 1) * m_pos.z));
            }
        }
        else if (m_isUsePower)
        {
            // In power mode a bullet is sent every fifth frame, with no input needed, until 40
            // shots.
            if (m_timeNumber % 5 == 0 && m_bulletNumber < 40)
            {
                SendBullet();
                m_tip.SetActive(false);
                m_bulletNumber++;
            }
            m_timeNumber++;
        }
        else
        {
            // Input is ignored while the pointer is over UI; with no touches, the id -1 checks the
            // mouse pointer. A release over UI still clears m_isTouch, so firing does not stay on.
            if (!EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1))
            {
                if (Input.GetMouseButtonDown(0))
                {
                    m_isTouch = true;
                }
                if (m_isTouch)
                {
                    // m_timeNumber only advances while the pointer is held, so a press fires at
                    // once if the counter sits on a multiple of 5.
                    if (m_timeNumber % 5 == 0 && m_bulletNumber < 40)
                    {
                        SendBullet();
                        m_tip.SetActive(false);
                        m_bulletNumber++;
                    }
                    m_timeNumber++;
                }
                if (Input.GetMouseButtonUp(0))
                {
                    m_isTouch = false;
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                m_isTouch = false;
            }
        }

        // Resetting the counter to 0 makes this branch run once. Every fifth level also calls
        // ShowInsert before the game-over layer appears.
        if (m_bulletNumberSuccess == 40)
        {

            if (m_level % 5 == 0)
            {
                SDK_Manager.instance.ShowInsert();//显示插屏广告
            }
            GameOverLayer.SetActive(true);
            audioSource_success.Play();
            m_bulletNumberSuccess = 0;
            m_isUsePower = false;
        }
        // All firing state is reset so the next level starts with 40 fresh shots.
        if (m_bulletNumberSuccess == 100)
        {
            NextLevel();
            m_bulletNumberSuccess = 0;
            m_bulletNumber = 0;
            m_timeNumber = 0;
            m_isTouch = false;
            m_isUsePower = false;
        }
    }

    /// <summary>
    /// Wires the buttons, restores the saved level and selections, places the turret and camera at
    /// that level's station, builds both maps and the yezi, and decides whether the red point
    /// shows.
    /// </summary>
    private void InitUI()
    {
        AddCoinBtn.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            OnClickAddCoinBtn();
        });

        SettingBtn
            .GetComponent<Button>()
            .onClick.AddListener(delegate ()
            {
                OnClickSettingBtn();
            });

        StoreBtn.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            OnClickStoreBtn();
        });

        BackBtn.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            OnClickBackBtn();
        });

        // The power button is ignored while m_isTouchPower is false, that is, during a level
        // change.
        m_progress.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (m_isTouchPower)
            {
                OnClickPowerBtn();
            }
        });
        UpdateHallSceneCoin();

        // The saved indices are 0-based; adding 1 matches the child names used by UpdateUI.
        m_scene_index = PlayerPrefs.GetInt("isSelectScene", 0) + 1;
        m_pillar_index = PlayerPrefs.GetInt("isSelectPillar", 0) + 1;

        m_level = PlayerPrefs.GetInt("currentLevel", 1);

        // The turret and camera start at their scene positions plus (level - 1) * m_pos.
        m_paotai_pos = new Vector3(
            m_paotai.transform.position.x,
            m_paotai.transform.position.y + (m_level - 1) * m_pos.y,
            m_paotai.transform.position.z + (m_level - 1) * m_pos.z
        );
        m_paotai.transform.position = m_paotai_pos;
        m_camera_pos = new Vector3(
            m_camera.transform.position.x,
            m_camera.transform.position.y + (m_level - 1) * m_pos.y,
            m_camera.transform.position.z + (m_level - 1) * m_pos.z
        );
        m_camera.transform.position = m_camera_pos;
        // With both slots empty, the first call creates m_scene_1 at the current level and the
        // second creates m_scene_2 one step ahead. Neither call changes m_level.
        CreateMap();
        CreateMap();

        GameObject_yezi = Instantiate(
                    YeZiMode,
                    new Vector3(2, 8 + (m_level - 1) * m_pos.y, (145.1f + (m_level - 1) * m_pos.z)),
                    Quaternion.Euler(-25, 0, -4),
                    ModelParentLayer.GetComponent<Transform>()
                );
        GameObject_yezi.SetActive(true);
        foreach (Transform yezi in GameObject_yezi.gameObject.transform)
        {
            yezi.localScale = new Vector3(0f, 0f, 0f);
        }
        // StartCoroutine runs YeZiAction up to its first yield immediately, so the first child is
        // already at full scale when UpdateColor runs.
        StartCoroutine(YeZiAction());
        UpdateColor();

        // Collects the price of every pillar and scene not marked bought into PriceNoBuy (purchase
        // keys are 1-based). If everything is bought, index stays 0, the loop below is skipped and
        // m_redPoint keeps the state it had in the scene. Pillar 1 and scene 1 cost 0, so if
        // either is unbought the point always shows.
        int coinNumberTemp = PlayerPrefs.GetInt("coinNumber", 0);
        int index = 0;
        for (int i = 0; i < PricePillar.Length; i++)
        {
            if (PlayerPrefs.GetInt("isBuyPillar_" + (i + 1), 0) != 1)
            {
                PriceNoBuy[index] = PricePillar[i];
                index++;
            }
        }
        for (int i = 0; i < PriceScene.Length; i++)
        {
            if (PlayerPrefs.GetInt("isBuyScene_" + (i + 1), 0) != 1)
            {
                PriceNoBuy[index] = PriceScene[i];
                index++;
            }
        }
        // The loop stops at the first affordable price; each unaffordable price before it hides
        // the point.
        for (int i = 0; i < index; i++)
        {
            if (PriceNoBuy[i] <= coinNumberTemp)
            {
                m_redPoint.SetActive(true);
                m_redPoint.GetComponent<Animator>().enabled = true;
                m_redPoint.GetComponent<Animator>().Play("New Animation_red", 0, 0f);
                break;
            }
            else
            {
                m_redPoint.SetActive(false);
                m_redPoint.GetComponent<Animator>().enabled = false;
            }
        }
    }

    void OnClickAddCoinBtn()
    {
        AddCoinLayer.SetActive(true);
    }

    void OnClickSettingBtn()
    {
        SettingLayer.SetActive(true);
    }

    void OnClickStoreBtn()
    {
        StoreLayer.SetActive(true);
    }

    void OnClickBackBtn()
    {
        SceneManager.LoadScene("HallScene");
    }

    /// <summary>
    /// Needs at least 0.9 fill. It spends the whole bar, saves 0, hides every barrier child on both
    /// sides and switches to power mode.
    /// </summary>
    void OnClickPowerBtn()
    {
        if (m_progress.GetComponent<Image>().fillAmount >= 0.9f)
        {
            m_isUsePower = true;
            m_progress.GetComponent<Image>().fillAmount = 0;
            PlayerPrefs.SetFloat("Power", 0f);
            PlayerPrefs.Save();
            for (int i = 0; i < 2; i++)
            {
                foreach (Transform go in m_scene_1.transform.Find("yezi_" + (i + 1)))
                {
                    go.gameObject.SetActive(false);
                }
            }
            m_PowerScaleBg.GetComponent<Animator>().enabled = false;
        }
    }

    /// <summary>
    /// Shows the saved coin total. AddCoinBtn is visible only when DateManager.IsToday(false)
    /// returns false.
    /// </summary>
    public void UpdateHallSceneCoin()
    {
        int coinSum = PlayerPrefs.GetInt("coinNumber", 0);
        CoinNumberText.GetComponent<Text>().text = coinSum.ToString();
        bool isToday = DateManager.IsToday(false);
        if (!isToday)
        {
            AddCoinBtn.SetActive(true);
        }
        else
        {
            AddCoinBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the yezi scale, whether the round is single-coloured, and two different colour indices.
    /// Every ninth level uses scale 2, is always single-coloured and leaves the jinbi children
    /// untouched. Other levels use scale 2.3, hide every jinbi child and give single colour an even
    /// chance.
    /// </summary>
    public void UpdateColor()
    {
        if (m_level % 9 == 0)
        {
            GameObject_yezi.gameObject.transform.localScale = new Vector3(2f, 2f, 0.8f);
            m_isSingleColor = true;
            // m_Color_index_2 never equals m_Color_index_1. Half the time, when index 1 is not 0,
            // it is drawn below index 1; otherwise it is drawn above, except that 9 draws from
            // 0..7. For example, index 1 of 4 gives 0..3 or 5..9, and index 1 of 0 gives 1..9.
            m_Color_index_1 = Random.Range(0, 10);
            if (Random.Range(0, 2) == 0 && m_Color_index_1 != 0)
            {
                m_Color_index_2 = Random.Range(0, m_Color_index_1);
            }
            else
            {
                if (m_Color_index_1 == 9)
                {
                    m_Color_index_2 = Random.Range(0, m_Color_index_1 - 1);
                }
                else
                {
                    m_Color_index_2 = Random.Range(m_Color_index_1 + 1, 10);
                }
            }
        }
        else
        {
            GameObject_yezi.gameObject.transform.localScale = new Vector3(2.3f, 2.3f, 0.8f);

            //关闭所有金币
            foreach (Transform yezi in GameObject_yezi.gameObject.transform)
            {
                yezi.transform.Find("jinbi").gameObject.SetActive(false);
            }


            // Random.Range(1, 3) returns 1 or 2, so single colour has an even chance.
            if (Random.Range(1, 3) == 1)
            {
                m_isSingleColor = true;
            }
            else
            {
                m_isSingleColor = false;
            }
            // Same rule as on ninth levels: the second index always differs from the first.
            m_Color_index_1 = Random.Range(0, 10);
            if (Random.Range(0, 2) == 0 && m_Color_index_1 != 0)
            {
                m_Color_index_2 = Random.Range(0, m_Color_index_1);
            }
            else
            {
                if (m_Color_index_1 == 9)
                {
                    m_Color_index_2 = Random.Range(0, m_Color_index_1 - 1);
                }
                else
                {
                    m_Color_index_2 = Random.Range(m_Color_index_1 + 1, 10);
                }
            }
        }
    }

    /// <summary>
    /// Applies the saved scene and pillar selection. Scenes 1 and 3 play bgm_1 and scenes 2 and 4
    /// play bgm_2. Then, in each existing map, only the matching scene_ and zhuzi_ children are
    /// enabled.
    /// </summary>
    public void UpdateUI()
    {
        m_scene_index = PlayerPrefs.GetInt("isSelectScene") + 1;
        m_pillar_index = PlayerPrefs.GetInt("isSelectPillar") + 1;

        if (m_scene_index == 1)
        {
            sceneBg.GetComponent<Image>().sprite = SceneSprite_1;
            audioSource_bgm_1.Play();
            audioSource_bgm_2.Stop();
        }
        if (m_scene_index == 2)
        {
            sceneBg.GetComponent<Image>().sprite = SceneSprite_2;
            audioSource_bgm_1.Stop();
            audioSource_bgm_2.Play();
        }
        if (m_scene_index == 3)
        {
            sceneBg.GetComponent<Image>().sprite = SceneSprite_3;
            audioSource_bgm_1.Play();
            audioSource_bgm_2.Stop();
        }
        if (m_scene_index == 4)
        {
            sceneBg.GetComponent<Image>().sprite = SceneSprite_4;
            audioSource_bgm_1.Stop();
            audioSource_bgm_2.Play();
        }
        // Each map is null-checked because CreateMap calls this after filling only the first slot.
        if (m_scene_1 != null)
        {
            for (int i = 0; i < 4; i++)
            {
                m_scene_1.transform.Find("scene_" + (i + 1)).gameObject.SetActive(false);
            }
            m_scene_1.transform.Find("scene_" + m_scene_index).gameObject.SetActive(true);
            for (int i = 0; i < 6; i++)
            {
                m_scene_1.transform.Find("zhuzi_" + (i + 1)).gameObject.SetActive(false);
            }
            m_scene_1.transform.Find("zhuzi_" + m_pillar_index).gameObject.SetActive(true);
        }
        if (m_scene_2 != null)
        {
            for (int i = 0; i < 4; i++)
            {
                m_scene_2.transform.Find("scene_" + (i + 1)).gameObject.SetActive(false);
            }
            m_scene_2.transform.Find("scene_" + m_scene_index).gameObject.SetActive(true);
            for (int i = 0; i < 6; i++)
            {
                m_scene_2.transform.Find("zhuzi_" + (i + 1)).gameObject.SetActive(false);
            }
            m_scene_2.transform.Find("zhuzi_" + m_pillar_index).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Maintains the two-map chain, measured in m_pos steps from the base point (0, 23.8, 293.6).
    /// When m_scene_1 is empty it is created at (level - 1) steps; when m_scene_2 is empty it is
    /// created at level steps. Otherwise m_scene_2 moves into m_scene_1, the old map goes to
    /// m_destroy_temp, and a new map is created at (level + 1) steps before m_level is incremented.
    /// For example, at level 4 the new map sits at 5 steps, and the new m_scene_1 at 4 steps
    /// matches level 5.
    /// </summary>
    private void CreateMap()
    {
        if (m_scene_1 == null)
        {
            m_scene_1 = Instantiate(
                SceneMode,
                new Vector3(0, 23.8f + (m_level - 1) * m_pos.y, 293.6f + (m_level - 1) * m_pos.z),
                Quaternion.Euler(-25, 0, 0),
                ModelParentLayer.GetComponent<Transform>()
            );
            m_scene_1.SetActive(true);
        }
        else if (m_scene_2 == null)
        {
            m_scene_2 = Instantiate(
                SceneMode,
                new Vector3(0, 23.8f + m_level * m_pos.y, 293.6f + m_level * m_pos.z),
                Quaternion.Euler(-25, 0, 0),
                ModelParentLayer.GetComponent<Transform>()
            );
            m_scene_2.SetActive(true);
        }
        else
        {
            m_destroy_temp = m_scene_1;
            m_scene_1 = m_scene_2;
            m_scene_2 = Instantiate(
                SceneMode,
                new Vector3(
                    0,
                    23.8f + (m_level + 1) * m_pos.y,
                    293.6f + (m_level + 1) * m_pos.z
                ),
                Quaternion.Euler(-25, 0, 0),
                ModelParentLayer.GetComponent<Transform>()
            );
            m_scene_2.SetActive(true);

            m_level += 1;
        }
        // Every call refreshes the visuals and saves the level, so a reload resumes here.
        UpdateUI();

        LevelNumberText.GetComponent<Text>().text = m_level.ToString();
        PlayerPrefs.SetInt("currentLevel", m_level);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// CreateMap runs first, so m_level has already advanced when Update's glide rebuilds the yezi.
    /// The power button stays off until YeZiAction turns it back on.
    /// </summary>
    private void NextLevel()
    {
        CreateMap();
        m_isTouchPower = false;
        m_PowerScaleBg.GetComponent<Animator>().enabled = false;
        m_isMove = true;
    }

    /// <summary>
    /// The bullet spawns at a fixed offset from the level's station and is pushed up and forward
    /// through its Rigidbody with force (0, 3500, 4000).
    /// </summary>
    private void SendBullet()
    {
        GameObject m_bullet = Instantiate(
            BulletMode,
            new Vector3(2, (m_level - 1) * m_pos.y - 1.61f, (115.55f + (m_level - 1) * m_pos.z)),
            Quaternion.Euler(0, 0, 0),
            ModelParentLayer.GetComponent<Transform>()
        );
        m_bullet.SetActive(true);
        m_bullet.GetComponent<Rigidbody>().AddForce(0, 3500, 4000);
    }

    /// <summary>
    /// Reveals the yezi children one per 0.01 s wait, then lays out barriers except on every ninth
    /// level. It then re-enables the power button and restores the bar from the saved Power value,
    /// starting the scale animation at 0.9 or more.
    /// </summary>
    IEnumerator YeZiAction()
    {
        foreach (Transform yezi in GameObject_yezi.gameObject.transform)
        {
            yezi.localScale = new Vector3(1f, 1f, 1f);
            yield return new WaitForSeconds(0.01f);
        }
        if (m_level % 9 != 0)
        {
            BarrierInit();
        }
        m_isTouchPower = true;
        m_progress.GetComponent<Image>().fillAmount = PlayerPrefs.GetFloat("Power", 0);
        if (m_progress.GetComponent<Image>().fillAmount >= 0.9f)
        {
            m_PowerScaleBg.GetComponent<Animator>().enabled = true;
            m_PowerScaleBg.GetComponent<Animator>().Play("New Animation_scale", 0, 0f);
        }
    }

    /// <summary>
    /// Hides every child of both containers in m_scene_1, then lays out barriers. Up to level 10 it
    /// uses one RandomBarrier_1 run on yezi_1, and for levels 11-20 one RandomBarrier_2 pair on
    /// yezi_1. Above level 20 it adds a second pair on yezi_2 half the time, with a budget of 19
    /// minus the lengths already used; for example, runs of 5 and 3 leave 11.
    /// </summary>
    private void BarrierInit()
    {
        for (int i = 0; i < 2; i++)
        {
            foreach (Transform go in m_scene_1.transform.Find("yezi_" + (i + 1)))
            {
                go.gameObject.SetActive(false);
            }
        }

        if (m_level <= 20)
        {
            if (m_level <= 10)
            {
                RandomBarrier_1(0);
            }
            else
            {
                RandomBarrier_2(0, 19);
            }
        }
        else
        {
            int flag = Random.Range(0, 2);
            if (flag == 0)
            {
                RandomBarrier_2(0, 19);
            }
            else
            {
                int temp = RandomBarrier_2(0, 19);
                RandomBarrier_2(1, 19 - temp);
            }
        }
    }

    /// <summary>
    /// Only sets the flags; nothing here clears them.
    /// </summary>
    private void BarrierAction()
    {
        if (m_scene_1.transform.Find("yezi_1").gameObject.activeSelf)
        {
            is_Rotate_Barrier_1 = true;
        }
        if (m_scene_1.transform.Find("yezi_2").gameObject.activeSelf)
        {
            is_Rotate_Barrier_2 = true;
        }
    }

    /// <summary>
    /// Activates a run of 1..20 children starting at index 2..20, then turns the child just before
    /// and just after the run into active, invisible, green-tagged, green-coloured markers. For
    /// example, start 5 and length 3 activate children 5-7 with markers at 4 and 8. The largest
    /// child index reached is 20 + 20 = 40.
    /// </summary>
    private void RandomBarrier_1(int index)
    {
        int length = Random.Range(1, 21);
        int random_index_3 = Random.Range(2, 21);

        for (int i = 0; i < length; i++)
        {
            m_scene_1.transform.Find("yezi_" + (index + 1)).GetChild(random_index_3 + i).gameObject.SetActive(true);
        }
        BarrierAction();

        m_scene_1.transform.Find("yezi_" + (index + 1)).GetChild(random_index_3 - 1).gameObject.SetActive(true);
        m_scene_1.transform.Find("yezi_" + (index + 1)).GetChild(random_index_3 - 1).gameObject.tag = "green";
        m_scene_1.transform.Find("yezi_" + (index + 1)).GetChild(random_index_3 + length).gameObject.SetActive(true);
        m_scene_1.transform.Find("yezi_" + (index + 1)).GetChild(random_index_3 + length).gameObject.tag = "green";

        m_scene_1.transform.Find("yezi_" + (index + 1)).GetChild(random_index_3 - 1).gameObject.GetComponent<Renderer>().material.color = Color.green;
        m_scene_1.transform.Find("yezi_" + (index + 1)).GetChild(random_index_3 + length).gameObject.GetComponent<Renderer>().material.color = Color.green;

        m_scene_1.transform.Find("yezi_" + (index + 1)).GetChild(random_index_3 - 1).gameObject.GetComponent<MeshRenderer>().enabled = false;
        m_scene_1.transform.Find("yezi_" + (index + 1)).GetChild(random_index_3 + length).gameObject.GetComponent<MeshRenderer>().enabled = false;
    }

    /// <summary>
    /// Lays out two runs on one container. length_1 runs from 2 to length - 1, and length_2 from 1
    /// up to length - length_1 - 1, so together they stay below length. The return value is their
    /// sum, which BarrierInit uses as the second side's budget.
    /// </summary>
    private int RandomBarrier_2(int index, int length)
    {
        int length_1 = Random.Range(2, length);
        int length_2 = Random.Range(1, length - length_1);

        int random_index_1 = Random.Range(2, 19);
        // The second run starts at least length_1 + 1 after the first start. With start 4 and
        // length_1 3, children 4-6 are active, the markers are 3 and 7, and the second run starts
        // at 8 or later, so its leading marker may be that same child 7.
        int random_index_2 = Random.Range(random_index_1 + length_1 + 1, 39 - length_2);

        for (int i = 0; i < length_1; i++)
        {
            m_scene_1.transform.Find("yezi_" + (index + 1)).GetChild(random_index_1 + i).gameObject.SetActive(true);
        }

        for (int i = 0; i < length_2; i++)
        {
            m_scene_1.transform.Find("yezi_" + (index + 1)).GetChild(random_index_2 + i).gameObject.SetActive(true);
        }
        BarrierAction();

        // Markers are active but have their MeshRenderer disabled, so they take part in the scene
        // unseen, marked only by the "green" tag and colour.
        m_scene_1.transform.Find("yezi_" + (index + 1)).GetChild(random_index_1 - 1).gameObject.SetActive(true);
        m_scene_1.transform.Find("yezi_" + (index + 1)).GetChild(random_index_1 - 1).gameObject.tag = "green";
        m_scene_1.transform.Find("yezi_" + (index + 1)).GetChild(random_index_1 + length_1).gameObject.SetActive(true);
        m_scene_1.transform.Find("yezi_" + (index + 1)).GetChild(random_index_1 + length_1).gameObject.tag = "green";

        m_scene_1.transform.Find("yezi_" + (index + 1)).GetChild(random_index_1 - 1).gameObject.GetComponent<Renderer>().material.color = Color.green;
        m_scene_1.transform.Find("yezi_" + (index + 1)).GetChild(random_index_1 + length_1).gameObject.GetComponent<Renderer>().material.color = Color.green;

        m_scene_1.transform.Find("yezi_" + (index + 1)).GetChild(random_index_1 - 1).gameObject.GetComponent<MeshRenderer>().enabled = false;
        m_scene_1.transform.Find("yezi_" + (index + 1)).GetChild(random_index_1 + length_1).gameObject.GetComponent<MeshRenderer>().enabled = false;

        m_scene_1.transform.Find("yezi_" + (index + 1)).GetChild(random_index_2 - 1).gameObject.SetActive(true);
        m_scene_1.transform.Find("yezi_" + (index + 1)).GetChild(random_index_2 - 1).gameObject.tag = "green";
        m_scene_1.transform.Find("yezi_" + (index + 1)).GetChild(random_index_2 + length_2).gameObject.SetActive(true);
        m_scene_1.transform.Find("yezi_" + (index + 1)).GetChild(random_index_2 + length_2).gameObject.tag = "green";

        m_scene_1.transform.Find("yezi_" + (index + 1)).GetChild(random_index_2 - 1).gameObject.GetComponent<Renderer>().material.color = Color.green;
        m_scene_1.transform.Find("yezi_" + (index + 1)).GetChild(random_index_2 + length_2).gameObject.GetComponent<Renderer>().material.color = Color.green;

        m_scene_1.transform.Find("yezi_" + (index + 1)).GetChild(random_index_2 - 1).gameObject.GetComponent<MeshRenderer>().enabled = false;
        m_scene_1.transform.Find("yezi_" + (index + 1)).GetChild(random_index_2 + length_2).gameObject.GetComponent<MeshRenderer>().enabled = false;

        return length_1 + length_2;
    }

}
