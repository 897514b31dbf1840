/*
 * Revive panel shown after a blocker hit. While it is enabled, isGameOver is true and a one-second
 * countdown runs from m_timeCount; at zero, or on Close, GameScene is reloaded. Paying 500 saved
 * coins or choosing the ad option only hides the panel, and deactivating the panel also halts its
 * countdown coroutines. Every exit resets m_timeCount to 5 and clears isGameOver.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FuHuoManage : MonoBehaviour
{
	public GameObject TextCoin_Hall;

	public GameObject TextTime;

	public GameObject CloseBtn;

	public GameObject UseCoinBtn;

	public GameObject UseFreeBtn;

	public int m_timeCount = 5;

	public static bool isGameOver;

    public GameObject m_coin_less;

    private void Start()
	{
		InitUI();
	}

	private void Update()
	{
	}

	private void OnEnable()
	{
		m_timeCount = 5;
		StartCoroutine(UpdateTime());
		isGameOver = true;
	}

	private void InitUI()
	{
		CloseBtn.GetComponent<Button>().onClick.AddListener(delegate
		{
			CloseBtnClick();
		});
		UseCoinBtn.GetComponent<Button>().onClick.AddListener(delegate
		{
			UseCoinBtnClick();
		});
		UseFreeBtn.GetComponent<Button>().onClick.AddListener(delegate
		{
			UseFreeBtnClick();
		});
	}

	private void CloseBtnClick()
	{
		gameObject.SetActive(false);
		SceneManager.LoadScene("GameScene");
		m_timeCount = 5;
		isGameOver = false;
	}

	private void UseCoinBtnClick()
	{
		int coinNumber = PlayerPrefs.GetInt("coinNumber", 0);
        // With too few coins the countdown keeps running and the coin_less warning plays instead.
        if (coinNumber >= 500)
		{
			TextCoin_Hall.GetComponent<Text>().text = (coinNumber - 500).ToString();
			PlayerPrefs.SetInt("coinNumber", coinNumber - 500);
			PlayerPrefs.Save();
			gameObject.SetActive(false);
			StopCoroutine(UpdateTime());
			m_timeCount = 5;
			isGameOver = false;
		} else
        {
            m_coin_less.SetActive(true);
            m_coin_less.GetComponent<Animator>().Play("New Animation_coin", 0, 0f);
        }
	}

    private void UseFreeBtnClick()
	{
		SDK_Manager.instance.ShowNative();
		gameObject.SetActive(false);
		StopCoroutine(UpdateTime());
		m_timeCount = 5;
		isGameOver = false;
	}

	/// <summary>
	/// Each run shows the count, decrements it, waits one second and starts a fresh copy of itself
	/// until the count reaches zero.
	/// </summary>
	private IEnumerator UpdateTime()
	{
		TextTime.GetComponent<Text>().text = m_timeCount.ToString();
		m_timeCount--;
		yield return new WaitForSeconds(1f);
		if (m_timeCount != 0)
		{
			StartCoroutine(UpdateTime());
			yield break;
		}
		gameObject.SetActive(false);
		m_timeCount = 5;
		SceneManager.LoadScene("GameScene");
		isGameOver = false;
	}
}
