using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The on-screen stick: while it is held, joystickCenter is pushed from the background's centre by
/// the drag (at most the background's radius); GamePanel reads isClick and the side of the push.
/// </summary>
public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler, IEndDragHandler
{
    public RectTransform joystickBackground;
    public RectTransform joystickCenter;

    [System.NonSerialized]
    public bool isClick;

    Vector2 pressPos;

    public void OnPointerDown(PointerEventData eventData)
    {
        isClick = true;
        pressPos = eventData.position;
        joystickCenter.anchoredPosition = joystickBackground.anchoredPosition;
    }

    public void OnDrag(PointerEventData eventData)
    {
        isClick = true;
        Vector2 offset = eventData.position - pressPos;
        float radius = joystickBackground.rect.width / 2;
        float length = Mathf.Sqrt(offset.x * offset.x + offset.y * offset.y);
        if (length > radius)
        {
            offset = offset * (radius / length);
        }
        joystickCenter.anchoredPosition = joystickBackground.anchoredPosition + offset;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        OnEndDrag(eventData);
    }

    // Also called with null by GamePanel to let go of the stick.
    public void OnEndDrag(PointerEventData eventData)
    {
        isClick = false;
        joystickCenter.anchoredPosition = joystickBackground.anchoredPosition;
    }
}
