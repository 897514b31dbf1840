using UnityEngine;
using UnityEngine.EventSystems;

public class PlayButton : MonoBehaviour, IPointerClickHandler
{
    public GameObject Player;
    public GameObject Panel;
    public GameObject Cube;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        GameStatusManager.Instance.SetGame();
        this.Player.SetActive(true);
        Panel.SetActive(false);
    }
}
