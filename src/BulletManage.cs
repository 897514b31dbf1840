/*
 * Drives one shot: it picks its colour when spawned, and on contact either registers a blocker hit
 * or paints the struck target segment, awards coins, fires a particle burst and turns the target.
 * Results leave through static fields on GameSceneManage (colour indices, m_bulletNumber,
 * m_bulletNumberSuccess, m_coinNumber, GameObject_yezi). After a successful hit the shot hides at
 * once, and ChangeScale destroys it 0.2 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletManage : MonoBehaviour
{
	/// <summary>
	/// Main palette. ColorArry_1 is read with the same index and is used only as the far end of the
	/// single-colour fade.
	/// </summary>
	public Color32[] ColorArry = new Color32[10]
	{
		new Color32(255, 0, 0, 255),
		new Color32(255, 102, 0, 255),
		new Color32(255, 186, 0, 255),
		new Color32(255, 246, 1, 255),
		new Color32(210, 255, 0, 255),
		new Color32(138, 255, 0, 255),
		new Color32(192, 2, 255, 255),
		new Color32(2, 255, 151, 255),
		new Color32(0, 255, 240, 255),
		new Color32(0, 44, 255, 255)
	};

	public Color32[] ColorArry_1 = new Color32[10]
	{
		new Color32(255, 177, 177, 255),
		new Color32(255, 201, 165, 255),
		new Color32(255, 231, 168, 255),
		new Color32(255, 252, 165, 255),
		new Color32(238, 255, 161, 255),
		new Color32(212, 255, 161, 255),
		new Color32(233, 165, 255, 255),
		new Color32(170, 255, 220, 255),
		new Color32(168, 255, 250, 255),
		new Color32(172, 186, 255, 255)
	};

	/// <summary>
	/// Set on a hit. Update then turns GameObject_yezi 3 degrees per frame for three frames, 9
	/// degrees in all, with m_count counting the frames.
	/// </summary>
	public bool m_isRotate;

	public int m_count;

	private Collider m_collider;

	public AudioSource audioSource;

	/// <summary>
	/// Set by touching a green object and spent on the next segment hit, which then sets
	/// m_coinNumber to 10.
	/// </summary>
	private bool isTouchGreen;

	public GameObject m_circle;

	private void Start()
	{
		// Single-colour mode fades each channel from the ColorArry entry toward the ColorArry_1
		// entry by 1/39 of the gap per shot counted in m_bulletNumber. For reds of 200 and 122 the
		// gap is 78, so shot 10 gets 200 - 20 = 180. Otherwise shots alternate between the two
		// colour indices by parity.
		if (GameSceneManage.m_isSingleColor)
		{
			byte r = ColorArry[GameSceneManage.m_Color_index_1].r;
			byte r_1 = ColorArry_1[GameSceneManage.m_Color_index_1].r;
			byte g = ColorArry[GameSceneManage.m_Color_index_1].g;
			byte g_1 = ColorArry_1[GameSceneManage.m_Color_index_1].g;
			byte b = ColorArry[GameSceneManage.m_Color_index_1].b;
			byte b_1 = ColorArry_1[GameSceneManage.m_Color_index_1].b;
			float fadeR = (r - r_1) / 39f * GameSceneManage.m_bulletNumber;
			float fadeG = (g - g_1) / 39f * GameSceneManage.m_bulletNumber;
			float fadeB = (b - b_1) / 39f * GameSceneManage.m_bulletNumber;
			gameObject.GetComponent<Renderer>().material.color = new Color32((byte)(r - (int)fadeR), (byte)(g - (int)fadeG), (byte)(b - (int)fadeB), 255);
		}
		else if (GameSceneManage.m_bulletNumber % 2 == 0)
		{
			gameObject.GetComponent<Renderer>().material.color = ColorArry[GameSceneManage.m_Color_index_1];
		}
		else
		{
			gameObject.GetComponent<Renderer>().material.color = ColorArry[GameSceneManage.m_Color_index_2];
		}
	}

	private void Update()
	{
		if (m_isRotate)
		{
			m_count++;
			GameSceneManage.GameObject_yezi.GetComponent<Transform>().Rotate(0f, 0f, 3f);
			if (m_count == 3)
			{
				m_isRotate = false;
				m_count = 0;
			}
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		audioSource.Play();
		// Shake is on unless isShake has been saved as something other than 1.
		if (PlayerPrefs.GetInt("isShake", 1) == 1)
		{
			SDK_Manager.instance.DoShake();
		}
		// A blocker hit keeps the shot alive and only plays the circle animation. The count drop
		// is floored at zero.
		if (other.tag == "black" || other.tag == "grey")
		{
			if (GameSceneManage.m_bulletNumber >= 1)
			{
				GameSceneManage.m_bulletNumber--;
			}
			m_circle.SetActive(true);
			m_circle.GetComponent<Animator>().Play("New Animation_circle", 0, 0f);
			return;
		}
		if (other.tag == "green")
		{
			isTouchGreen = true;
			return;
		}
		if (isTouchGreen)
		{
			isTouchGreen = false;
			GameSceneManage.m_coinNumber = 10;
		}
		m_isRotate = true;
		m_collider = other;
		GameSceneManage.m_bulletNumberSuccess++;
		// This runs after the green bonus, so an active jinbi child overwrites that 10 with 1.
		if (other.transform.Find("jinbi").gameObject.activeSelf)
		{
			GameSceneManage.m_coinNumber = 1;
			other.transform.Find("jinbi").gameObject.SetActive(false);
		}
		other.GetComponent<Renderer>().material.color = gameObject.GetComponent<Renderer>().material.color;
		GameObject particle = gameObject.transform.parent.Find("Particle System").gameObject;
		particle.SetActive(true);
		particle.GetComponent<ParticleSystem>().Play();
		ParticleSystem.MainModule main = particle.GetComponent<ParticleSystem>().main;
		main.startColor = new ParticleSystem.MinMaxGradient(gameObject.GetComponent<Renderer>().material.color);
		// Disabling the collider and renderer stops further triggers from this shot while the
		// coroutine still runs.
		gameObject.GetComponent<SphereCollider>().enabled = false;
		gameObject.GetComponent<MeshRenderer>().enabled = false;
		// From the 40th hit on, the target is not bumped and the disabled shot is not destroyed
		// here.
		if (GameSceneManage.m_bulletNumberSuccess < 40)
		{
			StartCoroutine(ChangeScale());
		}
	}

	/// <summary>
	/// Needs m_collider set first. It nudges the hit segment 0.3 narrower, 0.5 left and 3 up for
	/// 0.2 seconds, restores the saved scale and position exactly, then destroys this shot.
	/// </summary>
	private IEnumerator ChangeScale()
	{
		float s_x = m_collider.transform.localScale.x;
		float s_y = m_collider.transform.localScale.y;
		float s_z = m_collider.transform.localScale.z;
		float p_x = m_collider.transform.position.x;
		float p_y = m_collider.transform.position.y;
		float p_z = m_collider.transform.position.z;
		m_collider.transform.localScale = new Vector3(s_x - 0.3f, s_y, s_z);
		m_collider.transform.position = new Vector3(p_x - 0.5f, p_y + 3f, p_z);
		yield return new WaitForSeconds(0.2f);
		m_collider.transform.localScale = new Vector3(s_x, s_y, s_z);
		m_collider.transform.position = new Vector3(p_x, p_y, p_z);
		Destroy(gameObject);
	}
}
