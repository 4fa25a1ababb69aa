/*
 * Holds two tip behaviours driven by PanelShowTips. ShowTips reports completion through a stored
 * callback, either when its role-up animation on layer 0 has played to the end or when its parent
 * object is inactive. ShowWordTips slides a text up, holds it, fades its CanvasGroup out, hides
 * itself and then calls back.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 展示提示
/// </summary>
public class ShowTips : MonoBehaviour
{

    public Transform Tip_roleUpLvTF;

    public Animator ani_roleUpLv;
    AnimatorStateInfo stateinfo_roleUpLv;
    /// <summary>
    /// Set by CheckAni; Update may invoke it on any frame where an end condition holds, and the
    /// caller's callback recycles this object.
    /// </summary>
    System.Action checkAction;

    void Start()
    {   
    }

    // Update is called once per frame
    private void Update()
    {
        updateRoleUpLvAni();

        if (!transform.parent.gameObject.activeSelf)
        {
            if (checkAction != null)
            {
                checkAction();
            }
        }
    }


    public void CheckAni(System.Action checkAction)
    {
        this.checkAction = checkAction;
    }

    /// <summary>
    /// 展示角色升级
    /// </summary>
    public void showRoleUpLv()
    {
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_UpLV_Ani);
        Tip_roleUpLvTF.gameObject.SetActive(true);
    }

    void updateRoleUpLvAni()
    {
        // There is nothing to check until showRoleUpLv activates the tip object.
        if (!Tip_roleUpLvTF.gameObject.activeSelf)
        {
            return;
        }
        stateinfo_roleUpLv = ani_roleUpLv.GetCurrentAnimatorStateInfo(0);
        // normalizedTime reaches 1 when the current state has played through once, and it keeps
        // rising past 1 for looping states.
        if (stateinfo_roleUpLv.normalizedTime >= 1)
        {
            if (checkAction != null)
            {
                checkAction();
            }
        }
    }



}

public class ShowWordTips : MonoBehaviour
{
    public RectTransform thisTF;
    public Text wordTip;
    Action endAction;

    Vector3 initPos;

    void Start()
    {
        // Captured once in Start, so every later ShowWordTip restarts from the prefab's own
        // position.
        initPos = new Vector3(thisTF.anchoredPosition3D.x, thisTF.anchoredPosition3D.y, thisTF.anchoredPosition3D.z);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowWordTip(string tip,Action action)
    {
        gameObject.SetActive(true);
        thisTF.anchoredPosition3D = new Vector3(initPos.x, initPos.y, initPos.z);
        wordTip.text = tip;
        endAction = action;
        //未隐藏动画前透明度为1
        transform.GetComponent<CanvasGroup>().alpha = 1;
        StartCoroutine(wordAni());
    }

    IEnumerator wordAni()
    {
         // The 0.3 s tween to 100 units higher is not awaited; it runs during the first part of
         // the one-second hold.
         thisTF.DOAnchorPos3D(thisTF.anchoredPosition3D + new Vector3(0, 100, 0), 0.3f);
        //停留1秒
        yield return StartCoroutine(Data.self.GameDelayTime(1f));

         transform.GetComponent<CanvasGroup>().alpha = 1;   //尝试 在动画过程中  正常走完这一步
      while(transform.GetComponent<CanvasGroup>().alpha > 0)
        {
            // At 0.05 per frame the fade takes about 20 frames, so its length depends on frame
            // rate.
            transform.GetComponent<CanvasGroup>().alpha -= 0.05f;
            yield return null;
        }
        yield return StartCoroutine(Data.self.GameDelayTime(0.3f));
        // Hides the tip before the callback, which recycles the object through PanelShowTips.
        thisTF.gameObject.SetActive(false);
        if (endAction != null)
        {
            endAction();
        }

    }

}
