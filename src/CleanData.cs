/*
 * At start, destroys its own GameObject when that object holds nothing besides its Transform and
 * this component.
 */
using UnityEngine;

public class CleanData : MonoBehaviour
{
    void Start()
    {
        //1个Transform 1个MonoBehavior
        if (GetComponents(typeof(Component)).Length == 2)
        {
            DestroyImmediate(gameObject);
        }
    }
}
