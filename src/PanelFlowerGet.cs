/*
 * Shows the role won from a flower exchange, picking the tank or plane preview and the matching
 * sprite, and closes itself after a delay. openPanel stores the role before it activates the
 * object, and activation triggers OnEnable, which draws that role and starts the exit timer, so
 * the role has to be set first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 小红花领奖
/// </summary>
public class PanelFlowerGet : PanelBase
{
    public const string panelName = "PanelFlowerGet";
    public static PanelFlowerGet self;
    /// <summary>坦克 </summary>
    public ShowTanks showTanks;
    /// <summary>飞机 </summary>
    public ShowPlanes showPlane;
    public Image RewardRoleIMG;
    public Sprite[] RewardRoleSPRs;

    private Role role;

    /// <summary>
    /// Blocks ExitPanel until the first second has passed; it is reset on each enable.
    /// </summary>
    private bool beExit;

    /// <summary>
    /// 每次显示的都是最上面的
    /// </summary>
    public static bool bePanelActive()
    {
        if (self == null
            || !self.gameObject.activeSelf)
        {
            return false;
        }
        return true;
    }

    public static void OpenPanel(Role role)
    {
        if (self == null)
        {
            Transform panel = UiMgr.self.GetPanel(panelName);
            if (panel)
                self = panel.GetComponent<PanelFlowerGet>();
        }
        self.openPanel(role);
    }

    void OnEnable()
    {
        beExit = false;
        OpenRewardRole(role);
        StartCoroutine(DelayExit());
    }

    void OnDestroy()
    {
        self = null;
    }

    public void openPanel(Role role)
    {
        this.role = role;
        gameObject.SetActive (true);
	}

    public void ExitPanel()
    {
        if (!beExit)
        {
            return;
        }
        gameObject.SetActive (false);
	}

    private void OpenRewardRole(Role mRole)
    {
        showTanks.gameObject.SetActive(false);
        showPlane.gameObject.SetActive(false);
        if (mRole.roleType == RoleType.T_Tank)
        {
            showTanks.gameObject.SetActive(true);
            showTanks.showTanks(mRole.roleI);
        }
        else
        {
            showPlane.gameObject.SetActive(true);
            showPlane.showPlanes(mRole.roleI);
        }
        // RewardRoleSPRs[0] is used for tanks and [1] for any other role type, so the array needs
        // two entries.
        RewardRoleIMG.sprite = mRole.roleType == RoleType.T_Tank ? RewardRoleSPRs[0] : RewardRoleSPRs[1];
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_LotteryGet);
    }

    IEnumerator DelayExit()
    {
        // After one second ExitPanel is allowed to act; three seconds later the panel closes
        // itself, four seconds after it opened.
        yield return new WaitForSeconds(1f);
        beExit = true;
        yield return new WaitForSeconds(3f);
        ExitPanel();
    } 
}
