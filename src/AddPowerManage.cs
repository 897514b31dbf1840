/*
 * Lets a UI event hide this object by deactivating its GameObject.
 */
using UnityEngine;

public class AddPowerManage : MonoBehaviour
{
	void Start ()
    {
		
	}
	
	void Update ()
    {
		
	}

    public void hideSelf()
    {
        gameObject.SetActive(false);
    }
}
