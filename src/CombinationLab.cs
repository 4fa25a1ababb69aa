/*
 * Drives the transform button: a ring fills while energy is collected, shows a ready state when
 * full, and drains while the transformation is in use. Update dispatches on combinationType. In
 * 聚气中 it reads PlayerCombinationMgr's counts; in 使用中 it reads the duration, and when use ends it
 * breaks up the combination and restores the skill buttons. SetCombinationType allows only 聚气中 to
 * 聚气满 (ring full), 聚气满 to 使用中 (player can transform) and 使用中 to 聚气中 (ring empty), and it returns
 * true only when use starts. Update also shows a timed finger hint on the ready button in early
 * chapters.
 */
using UnityEngine;
using UnityEngine.UI;

public class CombinationLab : MonoBehaviour
{
    /// <summary>
    /// 聚气中未完成的状态显示
    /// </summary>
    public GameObject unFinishShowObj;
    /// <summary>
    /// 聚气完成状态显示
    /// </summary>
    public GameObject finishShowObj;
    /// <summary>
    /// 变身提示
    /// </summary>
    public GameObject transformAni;

    Transform myTF;
    /// <summary>
    /// 变身状态和按钮状态
    /// </summary>
    public CombinationType combinationType;

    public Image combinationProgressImg;

    /// <summary>
    /// 当前使用变身时间
    /// </summary>
    float curUseTime;

    bool beInShowDelay;
    bool beShowTeach;
    float showTime;
    float showDelay;

    void Awake()
    {
        myTF = transform;
    }
    void OnEnable()
    {
        combinationProgressImg.fillAmount = 0f;
        curUseTime = 0;
        transformAni.SetActive(false);
        unFinishShowObj.SetActive(true);
        finishShowObj.SetActive(false);

        beShowTeach = false;
        showDelay = 0;
        beInShowDelay = false;
        showTime = 0;
    }
    void Update()
    {
        switch (combinationType)
        {
            case CombinationType.聚气中:
                UpdateCombinationCollectProgress();
                break;
            case CombinationType.聚气满:
                break;
            case CombinationType.使用中:
                UpdateCombinationUseProgress();
                break;
            default:
                break;
        }
        ShowCombinationBtnTeach();
    }
    public bool SetCombinationType(CombinationType combType)
    {
        // The ready state is accepted only from 聚气中 with the ring exactly full;
        // UpdateCombinationCollectProgress clamps the ring to 1 before asking.
        if (combinationType == CombinationType.聚气中 && combinationProgressImg.fillAmount == 1 && combType == CombinationType.聚气满)
        {
            combinationType = combType;
            unFinishShowObj.SetActive(false);
            finishShowObj.SetActive(true);
        }
        else if (combinationType == CombinationType.聚气满 && combType == CombinationType.使用中)
        {
            // If the player cannot transform now, the state stays 聚气满 and false is returned.
            if (Player.self.CheckCanTransComb())
            {
                transformAni.SetActive(false);
                combinationType = combType;
                curUseTime = 0;
                PlayerCombinationMgr.Instance.SetStartTransCombina();
                return true;
            }
        }
        else if (combinationProgressImg.fillAmount == 0f & combinationType == CombinationType.使用中 && combType == CombinationType.聚气中)
        {
            combinationType = combType;
            unFinishShowObj.SetActive(true);
            finishShowObj.SetActive(false);
        }
        return false;
    }
    void UpdateCombinationCollectProgress()
    {
        if (combinationType != CombinationType.使用中)
        {
            // Example: 6 of 8 collected gives 0.75. Reaching or passing the maximum clamps the
            // ring to 1, switches to 聚气满 and shows the transform hint.
            combinationProgressImg.fillAmount = PlayerCombinationMgr.Instance.GetCombinationCollectN() * 1.0f / PlayerCombinationMgr.Instance.GetCombinationCollectMax()*1.0f;
            if (combinationProgressImg.fillAmount >= 1f)
            {
                combinationProgressImg.fillAmount = 1f;
                SetCombinationType(CombinationType.聚气满);
                transformAni.SetActive(true);
            }
        }
    }
    void UpdateCombinationUseProgress()
    {
        float useTime = PlayerCombinationMgr.Instance.GetCombinationUseTime();
        // A zero duration ends use at once instead of dividing by zero.
        if (useTime == 0)
        {
            SetCombinationUseOver();
        }
        else
        {
            // The drain pauses during the combination intro, a win, the endless reward and the
            // boss-entry camera. It uses Time.deltaTime, so it also stops while time is scaled to
            // zero.
            if (PlayerCombinationMgr.Instance.BeCombinationIng() && !PlayerCombinationMgr.Instance.beCombinaAni && !Data.self.isGameWin && !Data.self.isEndLessReward && !Data.self.BeBossComeCamera

                )
            {
                curUseTime += Time.deltaTime;
                // Example: a 10 s duration with 4 s used gives 0.6.
                combinationProgressImg.fillAmount = 1f - curUseTime / (useTime);
                if (combinationProgressImg.fillAmount <= 0f)
                {
                    // Once the ring is empty, ending waits while the player is in a special attack
                    // or skill phase. The ring stays at or below 0, so the end is retried every
                    // frame until those states clear.
                    if (Data.self.isGameWin || Data.self.BeBossComeCamera || Player.self.curStateType == Player.StateEnum.SpecialAttack || Player.self.curStateType == Player.StateEnum.Skill || Player.self.curStateType == Player.StateEnum.SkillPre || Player.self.curStateType == Player.StateEnum.SkillEnd)
                    {
                        return;
                    }
                    SetCombinationUseOver();
                }
            }
        }
    }
    void SetCombinationUseOver()
    {
        combinationProgressImg.fillAmount = 0f;
        PlayerCombinationMgr.Instance.DisintegrateCombination();
        SetCombinationType(CombinationType.聚气中);
        // Skill 0 restarts its cooldown from the current player's full SkillCD. Buttons 0 and 1
        // come back, and button 3 is hidden.
        float maxCD = (float)Data.self.PlayerPropertys[Data.self.curPlayerI].SkillPropertys[0].SkillCD;
        GamePanel.self.playerSkillCD[0] = maxCD;
        GamePanel.self.playerSkillIsInCD[0] = 0;
        GamePanel.self.playerSkillBtn[0].gameObject.SetActive(true);
        GamePanel.self.playerSkillBtn[1].gameObject.SetActive(true);
        GamePanel.self.playerSkillBtn[3].gameObject.SetActive(false);
    }

    void ShowCombinationBtnTeach()
    {
        // Hints appear only while savePassChapterI + 2 is at most 7, that is, savePassChapterI of
        // 5 or lower.
        if (Data.self.savePassChapterI + 2 > 7)
        {
            return;
        }
        // An active teach panel, or a free hint attached somewhere else, resets the cycle into the
        // waiting phase.
        if (PanelTeach.bePanelActive()|| (PanelTeach.self && PanelTeach.self.beShowFreeTeach && PanelTeach.self.freeTeachParent != myTF))
        {
            beShowTeach = false;
            showDelay = 0;
            beInShowDelay = true;
            showTime = 0;
            return;
        }
        // When the button is not ready or the transform teach flag is set, the cycle resets and
        // any hint attached to this button is removed.
        if (combinationType != CombinationType.聚气满|| GamePanel.self.beTeachBtnTransform)
        {
            beShowTeach = false;
            showDelay = 0;
            beInShowDelay = true;
            showTime = 0;
            if (PanelTeach.self && PanelTeach.self.beShowFreeTeach && PanelTeach.self.freeTeachParent == myTF)
            {
                PanelTeach.self.SetFreeTeach(null, Vector3.zero, false, TeachFingerDic.F_LeftDown);
            }
            return;
        }

        // The cycle waits 5 s, shows the finger hint at offset (-40, 50) for 5 s, hides it, and
        // then waits again.
        if (beInShowDelay)
        {
            showDelay += Time.deltaTime;
            if (showDelay>= 5)
            {
                showDelay = 0;
                beInShowDelay = false;
                beShowTeach = false;
            }
            return;
        }
        if (!beShowTeach)
        {
            beShowTeach = true;
            showTime = 0;
            PanelTeach.self.SetFreeTeach(transform, new Vector3(-40, 50, 0), true, TeachFingerDic.F_LeftDown);
        }
        if (beShowTeach)
        {
            showTime += Time.deltaTime;
            if (showTime >= 5)
            {
                beShowTeach = false;
                beInShowDelay = true;
                PanelTeach.self.SetFreeTeach(null, Vector3.zero, false, TeachFingerDic.F_LeftDown);
            }

        }
    }
}
