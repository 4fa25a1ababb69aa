/*
 * Plays the pop-in tips for cards used before a level and runs the shield that a card grants.
 * SetCardTip checks three card flags in Data and starts one staggered coroutine per active card.
 * For the shield card, it also spawns pooled shield effects on the player and the follower.
 * tipAniIndex counts the running tip animations; when the last one finishes, Update keeps the tips
 * up for allCardTipShowTM and then hides them. Separately, shield time counts once Data signals
 * its start, and after playerShieldCardTime both effects are recycled and the shield flag is
 * cleared.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CardControlEffect : MonoBehaviour
{
    public GameObject useCardTip;
    public Transform[] cardTips;
    public Transform[] cardTipPartical;
    [CNName("每个卡片出现间隔时间", false)]
    public float cardTipAniDelay;
    [CNName("卡片提示时间", false)]
    public float allCardTipShowTM;

    bool beCardTipAni = false;
    bool beCardTipAniOver = false; 
    int curCardTip;
    float delayCardTip;

    GameObject playerShieldEffect_T = null, playerShieldEffect_P = null;
    bool beShowPlayerShield = false;
    float showShieldTM;

    int tipAniIndex;

    // Update is called once per frame
    void Update()
    {
        // The shield timer advances every frame, independent of the tip display.
        UpdatePlayerShield();

        if (beCardTipAniOver)
        {
            delayCardTip += Tool.deltaTime;
            if (delayCardTip >= allCardTipShowTM) {
                beCardTipAniOver = false;
                useCardTip.SetActive(false);
            }
        }
    }
    void HideTransform()
    {
        useCardTip.SetActive(false);
        // cardTipPartical is indexed in step with cardTips, so it must be at least as long.
        for (int i = 0; i < cardTips.Length; i++)
        {
            cardTips[i].gameObject.SetActive(false);
            cardTipPartical[i].gameObject.SetActive(false);
        }
    }


    public void SetCardTip()
    {
        curCardTip = 0;
        tipAniIndex = 0;
        beCardTipAni = true;
        beCardTipAniOver = false;
        delayCardTip = 0;
        float delay = 0;
        bool beShowCardTip = false;
        HideTransform();
        useCardTip.SetActive(true);
        gameObject.SetActive(true);
        // Index 0 goes with the AddCoin flag, 1 with Shield and 2 with AddTime. Each shown tip
        // starts cardTipAniDelay after the previous one; for example, two tips with a 0.3 delay
        // start at 0 s and 0.3 s.
        for (int i = 0; i < cardTips.Length; i++)
        {
            bool beShow = false;
            if (Data.self.beUseCardAddCoin && i == 0)
            {
                beShow = true;
            }
            if (Data.self.beUseCardShield && i == 1)
            {
                beShow = true;
                SetPlayerShield();
            }
            if (Data.self.beUseCardAddTime && i == 2)
            {
                beShow = true;
            }

            if (beShow)
            {
                StartCoroutine(showCardTip(cardTips[i], i, delay));
                delay += cardTipAniDelay;
                beShowCardTip = true;
            }
        }
        // If no card flag is set, the tip and this object are hidden again right after being
        // shown.
        useCardTip.SetActive(beShowCardTip);
        gameObject.SetActive(beShowCardTip);
    }

    IEnumerator showCardTip(Transform item, int index, float delay)
    {
        // The counter is incremented before the first yield, so every started tip is counted
        // during SetCardTip before any tip can finish and set the over flag.
        tipAniIndex++;
        yield return new WaitForSeconds(delay);

        item.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        item.gameObject.SetActive(true);
        cardTipPartical[index].gameObject.SetActive(true);
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_PropItem);
        // The scale bounces to 1.2, 0.9, 1.05 and then 1, taking 0.4 s in total; only the final
        // step decrements the counter.
        item.DOScale(1.2f, 0.2f).OnComplete(() =>
        {
            item.DOScale(0.9f, 0.1f).OnComplete(() =>
            {
                item.DOScale(1.05f, 0.05f).OnComplete(() =>
                {
                    item.DOScale(1f, 0.05f).OnComplete(() =>
                    {
                        tipAniIndex--;
                        if (tipAniIndex <= 0)
                        {
                            beCardTipAniOver = true;
                        }
                    });
                });
            });
        });
    }


    void SetPlayerShield()
    {
        if (!Data.self.beUseCardShield) {
            return;
        }
        beShowPlayerShield = true;
        gameObject.SetActive(true);
        // Each effect is spawned only if it is not already present and its prefab is set, so a
        // repeat call keeps the existing effects and just restarts the timer.
        if (playerShieldEffect_T == null&& Data.self.PlayerShieldEffect!=null)
        {
            playerShieldEffect_T = AddPlayerShield(Data.self.PlayerShieldEffect, Player.self.shieldParent.position, Player.self.shieldParent, Player.self.shieldPos);
        }
        if (playerShieldEffect_P == null && Data.self.PlaneShieldEffect!=null)
        {
            playerShieldEffect_P = AddPlayerShield(Data.self.PlaneShieldEffect, FollowC.self.shieldParent.position, FollowC.self.shieldParent, FollowC.self.shieldPos);
            // The follower's effect gets its rotation and scale reset under its new parent.
            playerShieldEffect_P.transform.localEulerAngles = new Vector3(0,0,0);
            playerShieldEffect_P.transform.localScale = new Vector3(1,1,1);
        }

        showShieldTM = 0;
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_PropShieldApp);
    }
    GameObject AddPlayerShield(GameObject shieldEffect,Vector3 pos,Transform shieldParent,Vector3 localPos)
    {
        // The effect is taken from the pool under the given parent, and its local position is
        // zeroed so it sits at the parent's origin. A PlayerShield component, if present, then
        // places itself using localPos.
        GameObject go = Data.self.objectPool.SetSpawn(shieldEffect, pos, Quaternion.identity, shieldParent, true);
        go.SetActive(true);
        go.transform.localPosition = Vector3.zero;
        if (go.GetComponent<PlayerShield>())
        {
            go.GetComponent<PlayerShield>().SetShieldPosition(localPos);
        }
        return go;
    }
    void UpdatePlayerShield()
    {
        // Time only accumulates once Data.bePlayerShieldStartTime is set, so the countdown does
        // not begin at spawn.
        if (beShowPlayerShield && Data.self.bePlayerShieldStartTime)
        {
            showShieldTM += Tool.deltaTime;
            if (showShieldTM >= Data.self.playerShieldCardTime)
            {
                beShowPlayerShield = false;
                if (playerShieldEffect_T)
                {
                    Pool.SetRecycleOrDestroy(playerShieldEffect_T);
                }
                playerShieldEffect_T = null;
                if (playerShieldEffect_P)
                {
                    Pool.SetRecycleOrDestroy(playerShieldEffect_P);
                }
                playerShieldEffect_P = null;
                Data.self.beUseCardShield = false;
            }
        }
    }
}
