/*
 * Lets a UI event hide this object by deactivating its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddNoteManage : MonoBehaviour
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
