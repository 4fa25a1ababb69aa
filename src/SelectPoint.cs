using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The row of page dots under a role list: one dot per role, the selected one lit.
/// </summary>
public class SelectPoint : MonoBehaviour
{
    public Sprite onSprite;
    public Sprite offSprite;

    [System.NonSerialized]
    public int curIndex;

    public void init(int index, int count)
    {
        curIndex = index;
        for (int i = transform.childCount; i < count; i++)
        {
            new GameObject("point").AddComponent<Image>().transform.SetParent(transform, false);
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform point = transform.GetChild(i);
            point.gameObject.SetActive(i < count);
            point.name = i == index ? "point_on" : "point";
            point.GetComponent<Image>().sprite = i == index ? onSprite : offSprite;
        }
    }
}
