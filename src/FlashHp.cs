using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FlashHp : MonoBehaviour
{
    Image FlashIma;
    void Awake()
    {
        FlashIma = GetComponent<Image>();
    }
    void OnEnable()
    {
        // Color takes 0 to 1 channels, so 255 clamps to white; the loop fades alpha in and out
        // every 0.5 s.
        FlashIma.DOColor(new Color(255, 255, 255,0), 0.5f).SetLoops(-1, LoopType.Yoyo);
    }

    void OnDisable()
    {
        // Stops the loop and restores full opacity so the next enable starts the fade from visible.
        FlashIma.DOKill();
        FlashIma.color = new Color(255, 255, 255, 255);
    }
    void Update()
    {

    }
}
