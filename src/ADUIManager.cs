/*
 * Animates two ad buttons in turn. Clicking the first slides it toward x = 0, swaps it for the
 * second button, and returns the first to its starting x while it is hidden, then sets popUp.
 * While popUp and canClick are both set, clicking the second button or pressing anywhere off an
 * "ADButton"-tagged element slides the second button toward x = -260. It then restores the first
 * button from SDK_Manager.IsShow and clears popUp. canClick stays false for the whole of each
 * animation, so neither the clicks nor Update can start another coroutine meanwhile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ADUIManager : MonoBehaviour
{
	public GameObject ADButtonOne;
    public GameObject ADButtonTwo;

    /// <summary>
    /// Set only after the first button's animation has fully finished, and cleared when the second
    /// button's animation ends; Update watches for outside presses only while it is true.
    /// </summary>
    private bool popUp = false;

    /// <summary>
    /// False while either animation runs; every click handler and Update check it before starting a
    /// coroutine.
    /// </summary>
    private bool canClick = true;

    /// <summary>
    /// 看信按钮只在 SDK_Manager.IsShow 为真时展示（新的一天展示，看过广告后当天不再展示）
    /// </summary>
    private void OnEnable()
    {
        ADButtonOne.SetActive(SDK_Manager.instance.IsShow);
    }

    private void Update()
    {
        if (popUp && canClick)
        { 
            // GetMouseButton is true on every frame the button is held, not only on the press
            // frame; setting canClick to false below is what stops this branch from firing again
            // on the next frame.
            if (Input.GetMouseButton(0))
            {
                PointerEventData screenPos = new PointerEventData(EventSystem.current);
                screenPos.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                List<RaycastResult> raycastMessages = new List<RaycastResult>();

                EventSystem.current.RaycastAll(screenPos, raycastMessages);

                // RaycastAll sorts its hits, so entry 0 is the topmost UI element under the
                // pointer; a press on empty space (no hits) or on anything not tagged "ADButton"
                // counts as dismissing the second button.
                if (raycastMessages.Count == 0 || raycastMessages[0].gameObject.tag!="ADButton")
                {
                    canClick = false;
                    StartCoroutine(PlayADGetRevivalCoins2());
                }
            }

		}
    }
    /// <summary>
    /// 角色死亡最初展示幅度较小的按钮
    /// </summary>
    public void OnADButtonOneClick()
    {
		if (canClick)
		{
			StartCoroutine(PlayADGetRevivalCoins());
		}
    }
    /// <summary>
    /// 幅度较大播放广告
    /// </summary>
    public void OnADButtonTwoClick()
    {
		if (canClick)
		{
            canClick = false;
            SDK_Manager.instance.ShowNativeHall();
            // Grants two return steps to the persisted count before the retract animation starts.
            ScoreManager.Instance.IncreaseReturnStep(2);
            StartCoroutine(PlayADGetRevivalCoins2());
            // Persists 0 through TimeManager, which also forwards the value to SDK_Manager.
            TimeManager.instance.SetIsShowADButton(0);
		}
    }

    /// <summary>
    /// 从小变大
    /// </summary>
    /// <returns></returns>
    IEnumerator PlayADGetRevivalCoins()
    {
        canClick = false;
        RectTransform adRectTransform = ADButtonOne.GetComponent<RectTransform>();

        //获取物件到中央的距离!
        float targetX = 0;
        float smoothing = 5;

        float firstPosition = adRectTransform.anchoredPosition3D.x;

        while (adRectTransform.anchoredPosition3D.x != targetX)
        {
            // Each step covers a fraction 5 × deltaTime of the remaining distance; at 60 fps that
            // is about 0.083, so from x = 300 the first step lands near 275. The snap below sets x
            // exactly to the target, and that is what lets the != test end the loop.
            float coordinateX = Mathf.Lerp(adRectTransform.anchoredPosition3D.x, targetX, smoothing * Time.deltaTime);
            adRectTransform.anchoredPosition3D = new Vector3(coordinateX, adRectTransform.anchoredPosition3D.y, adRectTransform.anchoredPosition3D.z);
            if (Mathf.Abs(adRectTransform.anchoredPosition3D.x - targetX) < 0.01)
            {
                adRectTransform.anchoredPosition3D = new Vector3(targetX, adRectTransform.anchoredPosition3D.y, adRectTransform.anchoredPosition3D.z);
            }
            // A 0.001 s wait is shorter than a frame, so the loop advances about once per rendered
            // frame.
            yield return new WaitForSeconds(0.001f);
        }

        ADButtonTwo.SetActive(true);
        ADButtonOne.SetActive(false);

        //从大变小
        while (adRectTransform.anchoredPosition3D.x != firstPosition)
        {
            // ADButtonOne is inactive by now, so this loop moves its RectTransform back to the
            // starting x out of sight, ready for the next time it is shown; the snap threshold
            // here is 1 unit rather than 0.01.
            float coordinateX = Mathf.Lerp(adRectTransform.anchoredPosition3D.x, firstPosition, smoothing * Time.deltaTime);
            adRectTransform.anchoredPosition3D = new Vector3(coordinateX, adRectTransform.anchoredPosition3D.y, adRectTransform.anchoredPosition3D.z);
            if (Mathf.Abs(adRectTransform.anchoredPosition3D.x - firstPosition) < 1)
            {
                adRectTransform.anchoredPosition3D = new Vector3(firstPosition, adRectTransform.anchoredPosition3D.y, adRectTransform.anchoredPosition3D.z);
            }
            yield return new WaitForSeconds(0.001f);
        }
        // Both flags are set only after the reset finishes, so Update cannot dismiss the second
        // button while the first animation is still running.
        canClick = true;
        popUp = true;
        yield return null;
    }

    IEnumerator PlayADGetRevivalCoins2()
    {
        RectTransform adRectTransform = ADButtonTwo.GetComponent<RectTransform>();

        //获取物件到中央的距离!
        float targetX =-260f;
        float smoothing =  5;

        float firstPosition = adRectTransform.anchoredPosition3D.x;

        while (adRectTransform.anchoredPosition3D.x != targetX)
        {
            float coordinateX = Mathf.Lerp(adRectTransform.anchoredPosition3D.x, targetX, smoothing * Time.deltaTime);
            adRectTransform.anchoredPosition3D = new Vector3(coordinateX, adRectTransform.anchoredPosition3D.y, adRectTransform.anchoredPosition3D.z);
            if (Mathf.Abs(adRectTransform.anchoredPosition3D.x - targetX) < 0.01)
            {
                adRectTransform.anchoredPosition3D = new Vector3(targetX, adRectTransform.anchoredPosition3D.y, adRectTransform.anchoredPosition3D.z);
            }
            yield return new WaitForSeconds(0.001f);
        }

        // When the second button's click handler started this coroutine,
        // TimeManager.SetIsShowADButton(0) has already run by the time this line is reached.
        ADButtonOne.SetActive(SDK_Manager.instance.IsShow);
        ADButtonTwo.SetActive(false);

        // Returns the second button to its starting x while it is hidden.
        while (adRectTransform.anchoredPosition3D.x != firstPosition)
        {
            float coordinateX = Mathf.Lerp(adRectTransform.anchoredPosition3D.x, firstPosition, smoothing * Time.deltaTime);
            adRectTransform.anchoredPosition3D = new Vector3(coordinateX, adRectTransform.anchoredPosition3D.y, adRectTransform.anchoredPosition3D.z);
            if (Mathf.Abs(adRectTransform.anchoredPosition3D.x - firstPosition) < 1)
            {
                adRectTransform.anchoredPosition3D = new Vector3(firstPosition, adRectTransform.anchoredPosition3D.y, adRectTransform.anchoredPosition3D.z);
            }
            yield return new WaitForSeconds(0.001f);
        }
        // Clearing popUp stops Update from watching presses until the first button is clicked
        // again.
        popUp = false;
        canClick = true;
        yield return null;
    }


}
