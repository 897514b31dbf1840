/*
 * Destroys every child placed under this object about two seconds after Update finds it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Waste : MonoBehaviour
{
    Transform cubeTransform;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (transform.childCount > 0)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                StartCoroutine(DeleteWaste(transform.GetChild(i).gameObject));
            }
        }

    }

    /// <summary>
    /// The wait is in scaled game time.
    /// </summary>
    IEnumerator DeleteWaste(GameObject waste)
    {
        yield return new WaitForSeconds(2f);
        Destroy(waste);
    }
}
