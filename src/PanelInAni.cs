using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A panel's opening: it scales up from nothing, then calls back.
/// </summary>
public class PanelInAni : MonoBehaviour
{
    public float inTime = 0.3f;

    public void SetInAni(Action back)
    {
        transform.localScale = Vector3.zero;
        transform.DOScale(1f, inTime).OnComplete(() => back()).SetUpdate(true);
    }
}
