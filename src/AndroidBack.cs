using UnityEngine;

public class AndroidBack : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SDK_Manager.instance.OnPressBack();
        }
    }
}
