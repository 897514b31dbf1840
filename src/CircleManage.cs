/*
 * Ends the run when a shot meets a black or grey segment: it sets
 * GameSceneManage.isShowFuHuoLayer, destroys the shot and vibrates. Green-coloured segments ignore
 * everything, and other black, grey or green objects never trigger it.
 */
using UnityEngine;

public class CircleManage : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnTriggerEnter(Collider other)
	{
		if (gameObject.GetComponent<Renderer>().material.color == Color.green && other.tag != "black" && other.tag != "grey")
		{
			return;
		}
		if (other.tag != "black" && gameObject.tag == "black" && other.tag != "grey" && other.tag != "green")
		{
			GameSceneManage.isShowFuHuoLayer = true;
			Destroy(other.gameObject);
			Handheld.Vibrate();
		}
		else if (other.tag != "grey" && gameObject.tag == "grey" && other.tag != "black" && other.tag != "green")
		{
			GameSceneManage.isShowFuHuoLayer = true;
			Destroy(other.gameObject);
			Handheld.Vibrate();
		}
	}
}
