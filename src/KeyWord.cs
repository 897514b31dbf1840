/*
 * Lazily creates one shared KeyWord that holds a single public string, isShowOrNot.
 */
using UnityEngine;

public class KeyWord
{
    private static KeyWord _instance;
    public static KeyWord instance
    {
        get
        {
            if (_instance == null)
                _instance = new KeyWord();
            return _instance;
        }
        
    }

    public string isShowOrNot;

   
}
