/*
 * Hides the game panel while this object is enabled and shows it again when disabled, when a panel
 * exists.
 */
using UnityEngine;

public class TransCameraEffect : MonoBehaviour
{
    public Animator cameraAnimator;
    private AnimatorStateInfo curAnimatorStateInfo;

    private void OnEnable()
    {
        if (GamePanel.self)
        {
            GamePanel.self.SetDisAppear();
        }
    }

    private void OnDisable()
    {
        if (GamePanel.self)
        {
            GamePanel.self.SetAppear();
        }
    }
}
