using UnityEngine;

public class Cubes : MonoBehaviour
{
    // 创建 Cubes 单实例
    public static Cubes instance;

    // 当该脚本初始化时创建 Cubes 单实例
    void Awake()
    {
        instance = this;
    }
}
