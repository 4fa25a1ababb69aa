using UnityEngine;

//提示下一关去右边的标示
/// <summary>
/// 弃用了
/// </summary>
public class GoRight : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {
    }

    //设置标示显示 不显示
    public void showGoRight(bool beshow)
    {
        // Showing or hiding this object is the whole of the sign's behaviour.
        gameObject.SetActive(beshow ? true : false);
    }
}
