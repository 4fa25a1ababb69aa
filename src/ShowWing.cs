/*
 * Plays a wing through the Open, Idle and DisAppear animator states, then recycles it to the pool
 * or deactivates it. OnEnable restarts at Open or Idle depending on beHasOpen. Update moves on
 * when a clip finishes or the idle time runs out, and drives openAniEffect each frame while that
 * effect is active.
 */
using UnityEngine;

public class ShowWing : MonoBehaviour
{
    public Animator myAnimator;

    [CNName("停留时间",false)]
    public float idleTM;
    [CNName("是否有出现动画",false)]
    public bool beHasOpen;
    [CNName("是否有消失动画",false)]
    public bool beHasDisAppear;

    public bool beDestroyPool;

    private float curIdleTm;

    /// <summary>
    /// The values 0, 1 and 2 are written to the animator's StateI integer.
    /// </summary>
    private enum WingEnum
    {
        Open,
        Idle,
        DisAppear
    }

    private WingEnum curWingEnum;

    public AddAnimaEffect openAniEffect;

    private void OnEnable()
    {
        if (openAniEffect)
        {
            openAniEffect.SetInitAnima();
        }
        curIdleTm = 0;


        if (beHasOpen)
        {
            SetState(WingEnum.Open);
        }
        else
        {
            SetState(WingEnum.Idle);
        }
    }

    private void SetState(WingEnum wing)
    {
        curWingEnum = wing;
        if (myAnimator)
        {
            myAnimator.SetInteger("StateI", (int)wing);
        }

        switch (wing)
        {
            case WingEnum.Open:
                if (openAniEffect)
                {
                    openAniEffect.SetAddAnima(myAnimator, "Open");
                }
                break;
        }
    }
    private void Update()
    {
        AnimatorStateInfo AnimatorStateInfo = myAnimator.GetCurrentAnimatorStateInfo(0);

        switch (curWingEnum)
        {
            case WingEnum.Open:
                // A normalizedTime of 1 or more means the clip has played through at least once.
                if (AnimatorStateInfo.IsName("Open") && AnimatorStateInfo.normalizedTime >= 1)
                {
                    SetState(WingEnum.Idle);
                }
                break;
            case WingEnum.Idle:
                // Idle time builds only while the animator is actually in the Idle state, so a
                // transition into it does not count.
                if (AnimatorStateInfo.IsName("Idle"))
                {
                    curIdleTm += Tool.deltaTime;
                    // Example: idleTM 2 leaves after just over two seconds in Idle; without a
                    // DisAppear animation the wing goes straight to recycling or hiding.
                    if (curIdleTm > idleTM && idleTM != -1)
                    {
                        if (beHasDisAppear)
                        {
                            SetState(WingEnum.DisAppear);
                        }
                        else
                        {
                            if (beDestroyPool)
                            {
                                Pool.SetRecycleOrDestroy(gameObject);
                            }
                            else
                            {
                                gameObject.SetActive(false);
                            }
                        }
                    }
                }
                break;
            case WingEnum.DisAppear:
                if (AnimatorStateInfo.IsName("DisAppear") && AnimatorStateInfo.normalizedTime >= 1)
                {
                    if (beDestroyPool)
                    {
                        Pool.SetRecycleOrDestroy(gameObject);
                    }
                    else
                    {
                        gameObject.SetActive(false);
                    }
                }
                break;
        }

        if (openAniEffect && openAniEffect.gameObject.activeSelf)
        {
            openAniEffect.UpdateAnima();
        }
    }
}
