using UnityEngine;

/// <summary>
/// A group of tab buttons; the selected tab shows its highlight.
/// </summary>
public class SelectButton : MonoBehaviour
{
    public Transform[] selectTFs;

    [System.NonSerialized]
    public int curIndex;

    public void SetSelectButton(int index)
    {
        curIndex = index;
        for (int i = 0; i < selectTFs.Length; i++)
        {
            selectTFs[i].gameObject.SetActive(i == index);
        }
    }
}
