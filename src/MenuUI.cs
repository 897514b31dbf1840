/*
 * Keeps the menu's high-score and return-step texts current, opens and closes the skin and
 * return-skill panels through UIManager, and loads HallScene when Escape is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuUI : MonoBehaviour
{
    public Text historyScoreText;
	public GameObject SkinPanel;
	public GameObject ReturnStepSkillPanel;
	public Text returnStepNumber;
	public Text returnStepNumberPropmtText;

    private void OnEnable()
    {
		UIManager.Instance.DisableUI(SkinPanel);
		UIManager.Instance.DisableUI(ReturnStepSkillPanel);
		historyScoreText.text = ScoreManager.Instance.GetHighestScore().ToString();
		returnStepNumber.text = ScoreManager.Instance.GetReturnStep().ToString();
		// The prompt text is set only here, on activation; Update refreshes the other two texts
		// every frame but not this one.
		returnStepNumberPropmtText.text = ScoreManager.Instance.GetReturnStep().ToString();
    }
    private void Update()
    {
		historyScoreText.text = ScoreManager.Instance.GetHighestScore().ToString();
		returnStepNumber.text = ScoreManager.Instance.GetReturnStep().ToString();
			// On Android the system back button is reported as KeyCode.Escape.
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				UnityEngine.SceneManagement.SceneManager.LoadScene("HallScene");
			}
	}

	public void OnSkinClick()
    {
		UIManager.Instance.EnableUI(SkinPanel);
	}

	public void OnReturnSkillClick()
    {
		UIManager.Instance.EnableUI(ReturnStepSkillPanel);
	}

	public void OnReturnCloseClick()
	{
		UIManager.Instance.DisableUI(ReturnStepSkillPanel);
	}

	public void OnCloseSkinClick()
    {
		UIManager.Instance.DisableUI(SkinPanel);
    }
}
