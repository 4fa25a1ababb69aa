using UnityEngine;

/// <summary>
/// The combo hit banner: plays the animation of the hit type for showTime seconds, then hides.
/// </summary>
public class GameDoubleHit : MonoBehaviour
{
    public Animator myAnimator;
    public float showTime = 1f;

    float curShowTime;

    public void showHitAni(HitAniType aniType)
    {
        gameObject.SetActive(true);
        myAnimator.Play(aniType.ToString());
        curShowTime = showTime;
    }

    void Update()
    {
        curShowTime -= Time.deltaTime;
        if (curShowTime <= 0)
        {
            gameObject.SetActive(false);
        }
    }
}
