/*
 * showBtn reads the selected tank from Data.self and caches its index, clamped level, cost row,
 * button type and hide flag, then sets which of the unlock, upgrade, max-level and repair buttons
 * show and what prices they carry. showInitAni replays the entry from those cached values. The
 * button handlers act on the cached tank and cost, so showBtn has to run first; roleCost stays
 * null until it does. After an unlock or purchase, updatePanelDetials redraws whichever tank panel
 * is open.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tank version of PlaneBtnContrl: the unlock, upgrade, max-level and repair buttons for the
/// selected tank; the handlers act on the tank of the last showBtn call.
/// </summary>
public class TanksBtnCntrl : MonoBehaviour
{
    public RectTransform thisTF;
    public Transform btnUnLockTF;
    public ShowCostBtn btnUpdate;
    public Transform btnMaxLevelTF;
    public Transform btnRepair;
    public ShowCostBtn costUnLock;
    public ShowCostBtn[] costMaxLv;
    public Transform unLockDebris;
    public Text unLockDebrisCost;
    public Image unLockDebrisImg;

    private RoleCost roleCost;
    private int curPlayer;
    private int curPlayerLv;
    private Vector3 initPos;
    // 0 locked, 1 unlocked.
    private int btnType;
    private bool beHideUpLvBtn;

    void Awake()
    {
        // Captured once so that showInitAni can return the panel to its scene position before each
        // replay.
        initPos = thisTF.anchoredPosition3D;
    }

    public void showInitAni()
    {
        thisTF.anchoredPosition3D = initPos;
        btnUnLockTF.gameObject.SetActive(false);
        btnUpdate.gameObject.SetActive(false);
        btnMaxLevelTF.gameObject.SetActive(false);
        // btnType is whatever the last showBtn left; before any showBtn call it is 0, so the
        // unlock button shows.
        if (btnType == 0)
        {
            btnUnLockTF.gameObject.SetActive(true);
        }
        else if (curPlayerLv < RoleCostData.self.MaxLevel)
        {
            // After showBtn's clamp curPlayerLv is at most MaxLevel - 1, so every unlocked tank
            // takes this branch and showBtnAni makes the real level test.
            StartCoroutine(showBtnAni());
        }
    }

    IEnumerator showBtnAni()
    {
        // curPlayerLv is clamped below MaxLevel, so the saved level decides whether a maxed tank hides them.
        if ((int)Data.self._savePlayers[curPlayer].level < RoleCostData.self.MaxLevel || !beHideUpLvBtn)
        {
            btnUpdate.gameObject.SetActive(true);
            // This is scaled time: while Time.timeScale is 0 the max-level button does not appear
            // until play resumes.
            yield return new WaitForSeconds(0.2f);
            btnMaxLevelTF.gameObject.SetActive(true);
        }
    }

    public void showBtn(bool beHideUpLVBtn)
    {
        beHideUpLvBtn = beHideUpLVBtn;
        curPlayer = Data.self.curPlayerI;
        curPlayerLv = (int)Data.self._savePlayers[curPlayer].level;
        // Clamped so the upLVCost lookup stays in range.
        if (curPlayerLv >= RoleCostData.self.MaxLevel)
        {
            // With MaxLevel 10 and a saved level of 10 the index becomes 9, so upLVCost needs at
            // least MaxLevel entries.
            curPlayerLv = RoleCostData.self.MaxLevel - 1;
        }
        roleCost = RoleCostData.self.buyTankCost[curPlayer];
        // All four buttons go off first, so each branch below only turns on what it needs.
        hideTransform();

        // Level 0 is a locked tank; any higher level is an owned one.
        if (curPlayerLv == 0)
        {
            btnType = 0;
            btnUnLockTF.gameObject.SetActive(true);
            Constant.T_IitemType costType = roleCost.buyRoleCost.costType;
            // RMB prices come from the payment data of the cost's SdkId.
            costUnLock.setShowBtn(costType, costType == Constant.T_IitemType.RMB ? (int)PaymentData.self.DicData[roleCost.buyRoleCost.SdkId].Price : roleCost.buyRoleCost.costNum);
            unLockDebris.gameObject.SetActive(roleCost.beUseDebris);
            if (roleCost.beUseDebris)
            {
                unLockDebrisCost.text = "(" + Data.self.tankDebris[curPlayer] + "/" + roleCost.costDedirsNum + "          )";
                unLockDebrisImg.sprite = Constant.self.GetItemIcon(roleCost.debrisType);
                if (Data.self.tankDebris[curPlayer] >= roleCost.costDedirsNum)
                {
                    // With enough debris the shown price switches to the debris cost, under the
                    // same test BtnUnLock uses to pick the debris path.
                    costUnLock.setShowBtn(roleCost.debrisType, roleCost.costDedirsNum);
                }
            }
        }
        else
        {
            btnType = 1;
            unLockDebris.gameObject.SetActive(false);
            // Uses the unclamped saved level, since curPlayerLv never reaches MaxLevel.
            bool beMaxLevel = (int)Data.self._savePlayers[curPlayer].level >= RoleCostData.self.MaxLevel;
            // On the select screen a tank below max level at full Hp shows max level instead of repair.
            bool _isHideRepairBtn = AldeniaManager.self.beRepairBtn && (int)Data.self._savePlayers[curPlayer].Hp >= (int)Data.self._savePlayers[curPlayer].MaxHp && !beMaxLevel;
            // The upgrade row shows unless the tank is maxed and the caller asked to hide it.
            if (!beMaxLevel || !beHideUpLVBtn)
            {
                btnUpdate.gameObject.SetActive(true);
                btnUpdate.setShowBtn(RoleCostData.self.upLVCost[curPlayerLv].costType, RoleCostData.self.upLVCost[curPlayerLv].costNum);
                btnMaxLevelTF.gameObject.SetActive(!PanelSelectTank.bePanelActive() || _isHideRepairBtn);
                for (int i = 0; i < costMaxLv.Length; i++)
                {
                    // The cost type comes from maxLevelCost, but the figure comes from the
                    // PaymentData entry with key 10, for every entry of costMaxLv.
                    costMaxLv[i].setShowBtn(RoleCostData.self.maxLevelCost.costType, (int)PaymentData.self.DicData[10].Price);
                }
            }
            // On the select panel, when the upgrade row is shown, repair and max level are
            // opposites: a true _isHideRepairBtn shows max level and hides repair, a false one the
            // reverse. Off that panel both show.
            btnRepair.gameObject.SetActive(!PanelSelectTank.bePanelActive() || !_isHideRepairBtn);
        }
    }

    private void hideTransform()
    {
        btnUnLockTF.gameObject.SetActive(false);
        btnUpdate.gameObject.SetActive(false);
        btnMaxLevelTF.gameObject.SetActive(false);
        btnRepair.gameObject.SetActive(false);
    }

    private void updatePanelDetials()
    {
        // Both panels are checked separately, so each one that is open redraws.
        if (PanelSelectTank.bePanelActive())
        {
            PanelSelectTank.self.showDetials(false);
        }
        if (PanelTankUpdate.bePanelActive())
        {
            PanelTankUpdate.self.showDetials(false);
        }
    }

    public void BtnLoadProperty()
    {
        // Ignored while the carport camera is moving.
        if (PanelCarport.self.camerachange.cameraMoveType != CameraMoveType.NOMAL)
        {
            return;
        }
        Logment.self.setPageGoto(new PageLog(PageEnum.Page_Btn, "升级", LogmentPathEnum.Path_Update));
        // The select panel closes, then the update panel opens with the select panel's chapter
        // flag, and only then does the camera move in.
        PanelSelectTank.self.exitPanel();
        PanelTankUpdate.OpenPanel(PanelSelectTank.self.showSelectChapter);
        PanelCarport.self.setCameraMoveChange(CameraMoveType.MOVEIN, 0, null);
    }

    // Unlock with enough debris pays the debris; otherwise it goes through the buy tips.
    public void BtnUnLock()
    {
        if (roleCost.beUseDebris && Data.self.tankDebris[curPlayer] >= roleCost.costDedirsNum)
        {
            // The debris are taken first, then the level goes from 0 to 1, which unlocks the tank.
            Data.self.upateGameSaveData(roleCost.debrisType, -roleCost.costDedirsNum);
            Data.self.UpRoleLv(RoleType.T_Tank, curPlayer, 1);
            updatePanelDetials();
        }
        else
        {
            // Falls back to Data's unlock purchase, handing it updatePanelDetials and an empty
            // callback.
            Data.self.unLockGameRoleBuy(RoleType.T_Tank, curPlayer, updatePanelDetials, () => { });
        }
    }

    public void BtnUpdateLV()
    {
        Data.self.upLVGameRoleBuy(RoleType.T_Tank, curPlayer, false, updatePanelDetials, () => { });
    }

    public void BtnMaxLv()
    {
        Data.self.maxLVGameRoleBuy(RoleType.T_Tank, curPlayer, updatePanelDetials, () => { });
    }

    public void BtnRepair()
    {
        Logment.self.setPageGoto(new PageLog(PageEnum.Page_Btn, "修复", LogmentPathEnum.Path_RepairTip));
        // Reads Data.self.curPlayerI directly, not the curPlayer cached by showBtn.
        PanelRepairTips.OpenPanel(RoleType.T_Tank, Data.self.curPlayerI);
    }
}
