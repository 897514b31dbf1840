/*
 * Shows the live score and the stored return-step count during the GAME state, and shows or hides
 * the return-step button group according to GameStatusManager.returnNumber. A rewind spends one
 * stored step and one unit of returnNumber. With no stored steps, the click pauses the game and
 * opens an ad panel that rewinds without spending a stored step.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameUI : MonoBehaviour
{
	public GameObject scoreText;
	public GameObject ADReturnStepPanel;
	public Text returnStepNumberText;

	private GameObject player;
	private GameObject cubes;

	/// <summary>
	/// Set when a rewind takes returnNumber to zero or below; Update then hides the button group
	/// and clears the flag.
	/// </summary>
	private bool returnNumberIsOverInThisGame;

	// Use this for initialization
	void Start()
	{

	}

	private void OnEnable()
	{
		ADReturnStepPanel.SetActive(false);
	}

	// Update is called once per frame
	void Update()
	{
		if (GameStatusManager.Instance.gameState == GameStatusManager.GameState.GAME)
		{
			scoreText.GetComponent<Text>().text = ScoreManager.Instance.score.ToString();
			returnStepNumberText.text = ScoreManager.Instance.GetReturnStep().ToString();
		}

		if (GameStatusManager.Instance.isStart)
		{
            if (GameStatusManager.Instance.returnNumber == 2)
            {
				GameStatusManager.Instance.isStart = false;
				// The grandparent of the count text is the button group. Clearing isStart makes
				// this run once per game start that has returnNumber at 2.
				returnStepNumberText.transform.parent.parent.gameObject.SetActive(true);
			}
		}

		if (returnNumberIsOverInThisGame)
		{
            if (GameStatusManager.Instance.returnNumber <= 0)
            {
				returnNumberIsOverInThisGame = false;
				returnStepNumberText.transform.parent.parent.gameObject.SetActive(false);
			}
				
		}
		
	}

	public void OnReturnStepButtonClick()
	{
		cubes = GameObject.FindGameObjectWithTag("CubeList");
		// A rewind needs at least one child under the CubeList object; with none, the click does
		// nothing.
		if(cubes.transform.childCount > 0)
		{
			if (ScoreManager.Instance.GetReturnStep() > 0)
			{
				//角色回退方法
				GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().ReturnStep();
				ScoreManager.Instance.ReduceReturnStep();
				GameStatusManager.Instance.returnNumber--;

				if(GameStatusManager.Instance.returnNumber <= 0)
				{
					returnNumberIsOverInThisGame = true;
				}
			}
			else
			{
				ADReturnStepPanel.SetActive(true);
				GameStatusManager.Instance.gameState = GameStatusManager.GameState.PAUSE;
			}
		}
	}

	public void OnADReturnClick()
	{
		SDK_Manager.instance.ShowNative();

		// ReduceReturnStep is not called here, so the stored count stays the same while
		// returnNumber still drops by one.
		GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().ReturnStep();
		GameStatusManager.Instance.returnNumber--;

		if (GameStatusManager.Instance.returnNumber <= 0)
		{
			returnNumberIsOverInThisGame = true;
		}

		GameStatusManager.Instance.gameState = GameStatusManager.GameState.GAME;
		ADReturnStepPanel.SetActive(false);
	}

	public void OnADCloseClick()
	{
		GameStatusManager.Instance.gameState = GameStatusManager.GameState.GAME;
		ADReturnStepPanel.SetActive(false);
	}
}
