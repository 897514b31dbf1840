/*
 * The stacking game's moving block. While the game is on it slides back and forth over the top of
 * the stack (the children of Cubes), along x and z in turn, and a tap on the game area drops it:
 * the part over the top cube stays as a new cube of the stack in the player's colour, the overhang
 * falls into Waste, and a near-exact drop snaps onto the top and shows the perfect sprite. The
 * block keeps the size that stayed and rises one layer. A drop that misses the top ends the game.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Player : MonoBehaviour
{
    public GameObject waste;
    public GameObject perfectSprite;
    // 来回移动的速度和离顶部方块中心的最远距离
    public float speed = 4f;
    public float range = 4f;
    // 偏差不超过这个值就算完美落下
    public float perfectDistance = 0.1f;

    private bool isMoveX = true;
    private float direction = 1;

    void Update()
    {
        if (GameStatusManager.Instance.gameState != GameStatusManager.GameState.GAME)
        {
            return;
        }
        Transform top = Top();
        float offset = Offset(top) + direction * speed * Time.deltaTime;
        if (Mathf.Abs(offset) >= range)
        {
            offset = Mathf.Clamp(offset, -range, range);
            direction = -direction;
        }
        SetOffset(top, offset);

        if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
        {
            Drop();
        }
    }

    /// <summary>
    /// 新的一局：清空方块堆，分数和层数归零，方块回到底座上方，大小和底座一样
    /// </summary>
    public void ResetPlayer()
    {
        Transform cubes = Cubes.instance.transform;
        for (int i = cubes.childCount - 1; i >= 0; i--)
        {
            GameObject cube = cubes.GetChild(i).gameObject;
            cube.transform.SetParent(null);
            Destroy(cube);
        }
        ScoreManager.Instance.score = 0;
        ScoreManager.Instance.stepNumber = 0;
        isMoveX = true;
        direction = 1;
        transform.localScale = cubes.lossyScale;
        transform.position = cubes.position + Vector3.up;
        SetOffset(cubes, -range);
        GameStatusManager.Instance.isCameraMobile = true;
    }

    /// <summary>
    /// 回退一步：去掉最上面的方块，玩家回到那一层，大小和那个方块一样
    /// </summary>
    public void ReturnStep()
    {
        Transform cubes = Cubes.instance.transform;
        Transform last = cubes.GetChild(cubes.childCount - 1);
        last.SetParent(null);
        isMoveX = !isMoveX;
        transform.localScale = last.lossyScale;
        transform.position = last.position;
        SetOffset(Top(), -range);
        Destroy(last.gameObject);
        ScoreManager.Instance.score--;
        ScoreManager.Instance.stepNumber--;
    }

    private void Drop()
    {
        Transform top = Top();
        float offset = Offset(top);
        float width = isMoveX ? transform.localScale.x : transform.localScale.z;
        float kept = width - Mathf.Abs(offset);
        if (kept <= 0)
        {
            GameStatusManager.Instance.gameState = GameStatusManager.GameState.GAMEOVER;
            return;
        }
        if (Mathf.Abs(offset) <= perfectDistance)
        {
            offset = 0;
            kept = width;
            GameObject perfect = Instantiate(perfectSprite, top.position + new Vector3(0, 0.51f, 0), perfectSprite.transform.rotation);
            perfect.SetActive(true);
            Destroy(perfect, 1f);
        }
        else
        {
            float side = offset > 0 ? 1 : -1;
            GameObject piece = Piece(top, offset / 2 + side * width / 2, Mathf.Abs(offset));
            piece.AddComponent<Rigidbody>();
            piece.transform.SetParent(waste.transform);
        }
        GameObject cube = Piece(top, offset / 2, kept);
        cube.transform.SetParent(Cubes.instance.transform);

        ScoreManager.Instance.score++;
        ScoreManager.Instance.stepNumber++;
        ColorManager.Instance.ChangeColor();
        ColorManager.Instance.ChangeBackGroundColor();

        transform.localScale = cube.transform.lossyScale;
        transform.position = cube.transform.position + Vector3.up;
        isMoveX = !isMoveX;
        direction = 1;
        SetOffset(cube.transform, -range);
    }

    /// <summary>
    /// 在玩家这一层造一块方块：中心在顶部方块中心偏移 offset 处，沿移动方向的宽度为 width
    /// </summary>
    private GameObject Piece(Transform top, float offset, float width)
    {
        GameObject piece = GameObject.CreatePrimitive(PrimitiveType.Cube);
        piece.GetComponent<Renderer>().material.color = GetComponent<Renderer>().material.color;
        Vector3 size = transform.localScale;
        Vector3 pos = transform.position;
        if (isMoveX)
        {
            size.x = width;
            pos.x = top.position.x + offset;
        }
        else
        {
            size.z = width;
            pos.z = top.position.z + offset;
        }
        piece.transform.localScale = size;
        piece.transform.position = pos;
        return piece;
    }

    private Transform Top()
    {
        Transform cubes = Cubes.instance.transform;
        return cubes.childCount > 0 ? cubes.GetChild(cubes.childCount - 1) : cubes;
    }

    private float Offset(Transform top)
    {
        return isMoveX ? transform.position.x - top.position.x : transform.position.z - top.position.z;
    }

    private void SetOffset(Transform top, float offset)
    {
        Vector3 pos = transform.position;
        if (isMoveX)
        {
            pos.x = top.position.x + offset;
            pos.z = top.position.z;
        }
        else
        {
            pos.z = top.position.z + offset;
            pos.x = top.position.x;
        }
        transform.position = pos;
    }
}
