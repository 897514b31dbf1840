/*
 * Animates an object with two coroutines that restart themselves. ChangePositionY bobs it 0.1 up
 * and back every 0.8 seconds from Start onward. ChangePositionZ jolts it 1 unit forward and back
 * every 0.2 seconds while the pointer is held. Update starts the jolt loop once per press outside
 * UI and stops it on release. When the pointer is over UI, it also stops the loop on 40 successful
 * bullets or on game over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PaoTaiManage : MonoBehaviour
{
    private bool m_isTouch;

    private bool m_isRun = false;

    // Start is called before the first frame update
    void Start()
    {

        StartCoroutine(ChangePositionY());
    }

    // Update is called once per frame
    void Update()
    {
        // Passes the first touch's fingerId, or -1 for the mouse when there are no touches, so
        // presses on UI elements don't start the jolt loop.
        if (EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1) == false)
        {
            if (Input.GetMouseButtonDown(0))
            {
                m_isTouch = true;
            }


            // m_isRun lets only one ChangePositionZ chain start per press.
            if (m_isTouch && !m_isRun)
            {
                m_isRun = true;
                StartCoroutine("ChangePositionZ");
            }

            if (Input.GetMouseButtonUp(0))
            {
                m_isTouch = false;
                StopCoroutine("ChangePositionZ");
                m_isRun = false;
            }
        }
        else
        {
            if (GameSceneManage.m_bulletNumberSuccess == 40 || FuHuoManage.isGameOver == true || Input.GetMouseButtonUp(0))
            {
                m_isTouch = false;
                StopCoroutine("ChangePositionZ");
                m_isRun = false;
            }
        }
    }



    //协程
    IEnumerator ChangePositionZ()
    {
        if (m_isRun)
        {
            float x_old = gameObject.transform.position.x;
            float y_old = gameObject.transform.position.y;
            float z_old = gameObject.transform.position.z;
            gameObject.transform.position = new Vector3(x_old, y_old, z_old + 1);
            yield return new WaitForSeconds(0.1f);
            float x_new = gameObject.transform.position.x;
            float y_new = gameObject.transform.position.y;
            float z_new = gameObject.transform.position.z;
            gameObject.transform.position = new Vector3(x_new, y_new, z_new - 1);
            yield return new WaitForSeconds(0.1f);



            // Restarting by string name matters here: StopCoroutine with a name stops only
            // coroutines that were started by that name.
            StartCoroutine("ChangePositionZ");  // //在此方法中使用方法名 自己开启自己
        }
    }



    //循环上下移动
    IEnumerator ChangePositionY()
    {
        float x_old = gameObject.transform.position.x;
        float y_old = gameObject.transform.position.y;
        float z_old = gameObject.transform.position.z;
        gameObject.transform.position = new Vector3(x_old, y_old + 0.1f, z_old);
        yield return new WaitForSeconds(0.4f);
        // Reading the position again after the wait keeps any movement made by other code in the
        // meantime.
        float x_new = gameObject.transform.position.x;
        float y_new = gameObject.transform.position.y;
        float z_new = gameObject.transform.position.z;
        gameObject.transform.position = new Vector3(x_new, y_new - 0.1f, z_new);
        yield return new WaitForSeconds(0.4f);


        StartCoroutine(ChangePositionY());  // //在此方法中使用方法名 自己开启自己
    }
}
