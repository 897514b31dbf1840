/*
 * Level-complete reward panel: it prices the reward from the saved currentLevel. Its buttons
 * either add the reward once or twice to the saved coinNumber, or leave for HallScene with
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOverManage : MonoBehaviour
{
	public GameObject TextCoin_Hall;

	public GameObject TextCoin;

	public GameObject CloseBtn;

	public GameObject GetBtn;

	public GameObject GetDoubelBtn;

	public int m_coin;

	private void Start()
	{
		InitUI();
	}

	private void Update()
	{
	}

	private void InitUI()
	{
		CloseBtn.GetComponent<Button>().onClick.AddListener(delegate
		{
			CloseBtnClick();
		});
		GetBtn.GetComponent<Button>().onClick.AddListener(delegate
		{
			GetAwardBtnClick();
		});
		GetDoubelBtn.GetComponent<Button>().onClick.AddListener(delegate
		{
			GetAwardDoubleBtnClick();
		});
	}

	private void OnEnable()
	{
		// The reward is level × 1.52 + 31, truncated, and tripled on every ninth level. Level 9
		// gives 44.68, so 44, then 132.
		m_coin = (int)(PlayerPrefs.GetInt("currentLevel", 1) * 1.52f + 31f);
		if (PlayerPrefs.GetInt("currentLevel", 1) % 9 == 0)
		{
			m_coin *= 3;
		}
		TextCoin.GetComponent<Text>().text = m_coin.ToString();
	}

	private void CloseBtnClick()
	{
		gameObject.SetActive(false);
		SceneManager.LoadScene("HallScene");
	}

	private void GetAwardBtnClick()
	{
		int coinNumber = PlayerPrefs.GetInt("coinNumber", 0) + m_coin;
		TextCoin_Hall.GetComponent<Text>().text = coinNumber.ToString();
		PlayerPrefs.SetInt("coinNumber", coinNumber);
		PlayerPrefs.Save();
		gameObject.SetActive(false);
		// 100 is past the 40-hit threshold that BulletManage checks.
		GameSceneManage.m_bulletNumberSuccess = 100;
	}

	private void GetAwardDoubleBtnClick()
	{
		SDK_Manager.instance.ShowVideoStatic();
		// The doubled amount is credited straight after ShowVideoStatic returns.
		int coinNumber = PlayerPrefs.GetInt("coinNumber", 0) + m_coin * 2;
		TextCoin_Hall.GetComponent<Text>().text = coinNumber.ToString();
		PlayerPrefs.SetInt("coinNumber", coinNumber);
		PlayerPrefs.Save();
		gameObject.SetActive(false);
		GameSceneManage.m_bulletNumberSuccess = 100;
	}
}
