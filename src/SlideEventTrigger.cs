using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A swipe area over the garage models: a swipe to the right calls the left (previous) action, a
/// swipe to the left the right (next) one, and a touch that hardly moves is a click.
/// </summary>
public class SlideEventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public float slideDistance = 50f;

    Action leftAction;
    Action rightAction;
    Action clickAction;
    Vector2 downPos;

    public void setMoveAction(Action left, Action right, Action click)
    {
        leftAction = left;
        rightAction = right;
        clickAction = click;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        downPos = eventData.position;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        float dx = eventData.position.x - downPos.x;
        Action action = dx >= slideDistance ? leftAction : dx <= -slideDistance ? rightAction : clickAction;
        if (action != null)
        {
            action();
        }
    }
}
