/*
 * Settings panel with a vibration toggle stored as isShake. It shows one of two buttons to match
 * the saved value, swaps them and saves on click, and hides itself on close.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingManage : MonoBehaviour
{

    public GameObject closeBtn;
    public GameObject shakeOnBtn;
    public GameObject shakeOffBtn;
    // Start is called before the first frame update
    void Start()
    {
        InitUI();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void InitUI()
    {
        shakeOnBtn.GetComponent<Button>().onClick.AddListener(delegate () { this.OnClickShakeOn(); });
        shakeOffBtn.GetComponent<Button>().onClick.AddListener(delegate () { this.OnClickShakeOff(); });
        closeBtn.GetComponent<Button>().onClick.AddListener(delegate () { this.OnClickCloseBtn(); });

        // isShake defaults to 1, so vibration counts as on until it is changed.
        if (PlayerPrefs.GetInt("isShake", 1) == 1)
        {
            shakeOnBtn.SetActive(true);
            shakeOffBtn.SetActive(false);
        }
        else
        {
            shakeOnBtn.SetActive(false);
            shakeOffBtn.SetActive(true);
        }
    }

  

    /// <summary>
    /// The visible button reflects the current state, so clicking the on button turns vibration off
    /// by storing 0.
    /// </summary>
    private void OnClickShakeOn()
    {
        shakeOnBtn.SetActive(false);
        shakeOffBtn.SetActive(true);
        PlayerPrefs.SetInt("isShake", 0);
        PlayerPrefs.Save();
    }

    private void OnClickShakeOff()
    {
        shakeOnBtn.SetActive(true);
        shakeOffBtn.SetActive(false);
        PlayerPrefs.SetInt("isShake", 1);
        PlayerPrefs.Save();
        // Vibrates once as feedback that shaking is back on.
        SDK_Manager.instance.DoShake();
    }

    void OnClickCloseBtn()
    {
        gameObject.SetActive(false);
    }
}
