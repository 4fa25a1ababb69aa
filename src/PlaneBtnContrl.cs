/*
 * Builds the action buttons under the shown plane and handles their clicks. showBtn reads the
 * current slot from Data.self, caches the slot, its level and its RoleCost, and chooses the unlock
 * layout (currency, RMB price or debris) or the owned layout (upgrade, max level, repair, level-up
 * effects). The click handlers act on that cached slot, so showBtn must run first. After a
 * purchase, updatePanelDetials refreshes whichever of PanelSelectPlane or PanelPlaneUpdate is
 * active, which runs showBtn again; btnType, set by showBtn, decides what showInitAni animates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlaneBtnContrl : MonoBehaviour
{
    /// <summary>
    /// 按钮位置
    /// </summary>
    public RectTransform thisTF;

    /// <summary>
    /// 解锁按钮
    /// </summary>
    public Transform btnUnLockTF;

    /// <summary>
    /// 升级按钮
    /// </summary>
    public ShowCostBtn btnUpdate;

    /// <summary>
    /// 最大级按钮
    /// </summary>
    public Transform btnMaxLevelTF;

    /// <summary>
    /// 修理按钮
    /// </summary>
    public Transform btnRepair;

    /// <summary>
    /// 金币解锁按钮
    /// </summary>
    public ShowCostBtn costUnLock;

    /// <summary>
    /// Receives the same cost type and amount as costUnLock on each showBtn call.
    /// </summary>
    public ShowCostBtn costUnLock_KS;  //快手充值接口要求单独接入支付渠道

    /// <summary>
    /// 升级满级按钮
    /// </summary>
    public ShowCostBtn[] costMaxLv;

    /// <summary>
    /// 碎片解锁按钮
    /// </summary>
    public Transform unLockDebris;

    /// <summary>
    /// 碎片解锁文本
    /// </summary>
    public Text unLockDebrisCost;

    /// <summary>
    /// 碎片解锁图片
    /// </summary>
    public Image unLockDebrisImg;

    /// <summary>
    /// 点特效
    /// </summary>
    public Transform upLVDianTF;

    /// <summary>
    /// 呼吸
    /// </summary>
    public Animator upLVAniBreath;

    /// <summary>
    /// 光动画
    /// </summary>
    public Transform upLVAniLight;

    /// <summary>
    /// 当前角色解锁消耗
    /// </summary>
    private RoleCost roleCost;

    /// <summary>
    /// 当前角色标识
    /// </summary>
    private int curFollowC;

    /// <summary>
    /// 当前角色等级
    /// </summary>
    private int curFollowCLv;

    /// <summary>
    /// 初始位置
    /// </summary>
    private Vector3 initPos;

    /// <summary>
    /// 按钮类型
    /// </summary>
    private int btnType;

    /// <summary>
    /// 角色下一级按钮
    /// </summary>
    private bool beHideUpLvBtn;

    /// <summary>
    /// 购买委托
    /// </summary>
    static System.Action buyAction;

    /// <summary>
    /// 升级委托
    /// </summary>
    static System.Action upLevelAction;

    /// <summary>
    /// 万能碎片升级委托
    /// </summary>
    static System.Action debrisUpLevelAction;

    // Use this for initialization
    void Awake()
    {
        // Stored once so showInitAni can put the button row back at its layout position before
        // animating.
        initPos = new Vector3(thisTF.anchoredPosition3D.x, thisTF.anchoredPosition3D.y, thisTF.anchoredPosition3D.z);
    }

    /// <summary>
    /// 显示初始化动画
    /// </summary>
    public void showInitAni()
    {
        thisTF.anchoredPosition3D = new Vector3(initPos.x, initPos.y, initPos.z);

        btnUnLockTF.gameObject.SetActive(false);
        btnUpdate.gameObject.SetActive(false);
        btnMaxLevelTF.gameObject.SetActive(false);
        // btnType 0 (locked) animates the unlock button; an owned plane animates upgrade and then
        // max level.
        if (btnType == 0)
        {
            StartCoroutine(showBtnAni(true));
        }
        else if (curFollowCLv < RoleCostData.self.MaxLevel)
        {
            StartCoroutine(showBtnAni(false));
        }
    }

    /// <summary>
    /// 显示按钮动画
    /// </summary>
    /// <returns>The show upLV btn.</returns>
    IEnumerator showBtnAni(bool buy)
    {
        if (buy)
        {
            btnUnLockTF.gameObject.SetActive(true);
            yield return null;
        }
        else if ((int)Data.self._saveFollowC[curFollowC].level < RoleCostData.self.MaxLevel || (!beHideUpLvBtn))
        {
            // Upgrade appears first and the max-level button 0.2 s later, when the plane is below
            // MaxLevel or hiding is not requested.
            btnUpdate.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            btnMaxLevelTF.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 如果当前角色的功能已经升到最大级，并且有下一级的强化按钮，那么隐藏下一级强化按钮
    /// </summary>
    /// <param name="beHideUpLVBtn">If set to <c>true</c> be hide upLvBtn.</param>
    public void showBtn(bool beHideUpLVBtn)
    {
        this.beHideUpLvBtn = beHideUpLVBtn;
        this.curFollowC = Data.self.curFollowCI;
        curFollowCLv = (int)Data.self._saveFollowC[curFollowC].level;
        // Clamped so upLVCost is indexed below MaxLevel, e.g. with MaxLevel 10 a level of 10 reads
        // upLVCost[9]; beMaxLevel further down still tests the unclamped level.
        if (curFollowCLv >= RoleCostData.self.MaxLevel)
        {
            curFollowCLv = RoleCostData.self.MaxLevel - 1;
        }
        roleCost = RoleCostData.self.buyPlaneCost[curFollowC];

        // All buttons start hidden so buttons from the previous plane never stay visible.
        hideTransform();


        if (curFollowCLv == 0)
        {
            btnType = 0;
            //解锁按钮
            btnUnLockTF.gameObject.SetActive(true);
            Constant.T_IitemType _type = RoleCostData.self.buyPlaneCost[curFollowC].buyRoleCost.costType;
            // RMB costs show the price stored in PaymentData under the plane's SdkId, cast to int;
            // other types show costNum directly.
            if (_type == Constant.T_IitemType.RMB)
            {///渠道为100为RMB
                int _sdkID = RoleCostData.self.buyPlaneCost[curFollowC].buyRoleCost.SdkId;

                costUnLock.setShowBtn(_type, (int)PaymentData.self.DicData[_sdkID].Price);
                costUnLock_KS.setShowBtn(_type, (int)PaymentData.self.DicData[_sdkID].Price);
            }
            else
            {
                costUnLock.setShowBtn(_type, RoleCostData.self.buyPlaneCost[curFollowC].buyRoleCost.costNum);
                costUnLock_KS.setShowBtn(_type, RoleCostData.self.buyPlaneCost[curFollowC].buyRoleCost.costNum);
            }


            //显示万能碎片按钮
            if (roleCost.beUseDebris)
            {
                unLockDebris.gameObject.SetActive(true);

                // The label shows owned over needed debris, e.g. 3 of 20 gives "(3/20" followed by
                // padding spaces and ")".
                unLockDebrisCost.text = "(" + Data.self.planeDebris[curFollowC] + "/" + roleCost.costDedirsNum + "          )";
                unLockDebrisImg.sprite = Constant.self.planeDebrisImg[curFollowC];

                // With enough debris both cost buttons switch to the debris price; slot 2 shows
                // qufiFeiji and every other slot ranjiChipFeiji.
                if (Data.self.planeDebris[curFollowC] >= roleCost.costDedirsNum)
                {
                    costUnLock.setShowBtn(curFollowC == 2 ? Constant.T_IitemType.qufiFeiji : Constant.T_IitemType.ranjiChipFeiji, roleCost.costDedirsNum);
                    costUnLock_KS.setShowBtn(curFollowC == 2 ? Constant.T_IitemType.qufiFeiji : Constant.T_IitemType.ranjiChipFeiji, roleCost.costDedirsNum);
                }
            }
            else
            {
                unLockDebris.gameObject.SetActive(false);
            }
        }
        else
        {
            //已解锁
            btnType = 1;
            unLockDebris.gameObject.SetActive(false);

            //修理按钮
            bool _isHideRepairBtn = false;//是否隐藏修理按钮
            //角色是否满级
            bool beMaxLevel = (int)Data.self._saveFollowC[curFollowC].level < RoleCostData.self.MaxLevel ? false : true;

            // Repair is hidden only when beRepairBtn is on, HP is at least MaxHp and the plane is
            // below max level; at max level repair stays available.
            if (AldeniaManager.self.beRepairBtn && (int)Data.self._saveFollowC[curFollowC].Hp >= (int)Data.self._saveFollowC[curFollowC].MaxHp && beMaxLevel != true)
            {
                _isHideRepairBtn = true;
            }

            //升级按钮
            if ((beMaxLevel != true) || beHideUpLVBtn != true)
            {
                // Upgrade shows unless the plane is maxed and beHideUpLVBtn is true; its cost is
                // read at the clamped level.
                btnUpdate.gameObject.SetActive(true);

                btnUpdate.setShowBtn(RoleCostData.self.upLVCost[curFollowCLv].costType, RoleCostData.self.upLVCost[curFollowCLv].costNum);
            }

            //升级最大级按钮
            if ((beMaxLevel != true) || beHideUpLVBtn != true)
            {
                if (btnMaxLevelTF != null)
                {
                    if (PanelSelectPlane.bePanelActive())
                    {
                        // On the select screen the max-level button takes the repair button's
                        // place and is visible exactly when repair is hidden; other screens show
                        // both.
                        btnMaxLevelTF.gameObject.SetActive(_isHideRepairBtn);
                    }
                    else
                    {
                        //修改满级问题（解锁直接升级显示问题）
                        btnMaxLevelTF.gameObject.SetActive(true);
                    }

                }
                //满级按钮
                for (int i = 0; i < costMaxLv.Length; i++)
                {
                    if (costMaxLv[i])
                    {
                        // Each assigned max-level cost button shows maxLevelCost's type with the
                        // price of PaymentData entry 10.
                        costMaxLv[i].setShowBtn(RoleCostData.self.maxLevelCost.costType, (int)PaymentData.self.DicData[10].Price);
                    }
                }
            }

            //修理按钮（角色满级了还可以修理）
            if (PanelSelectPlane.bePanelActive())
            {
                if (btnRepair != null)
                {
                    btnRepair.gameObject.SetActive(!_isHideRepairBtn);
                }
            }
            else
            {
                //修改满级问题（解锁直接升级显示问题）
                if (btnRepair != null)
                {
                    btnRepair.gameObject.SetActive(true);
                }

            }

            //特效显示
            if ((int)Data.self._saveFollowC[curFollowC].level < RoleCostData.self.MaxLevel)
            {
                // Level-up effects play only while the plane can still level up; each part is
                // optional and null-checked.
                if (upLVDianTF)
                {
                    upLVDianTF.gameObject.SetActive(true);
                }
                if (upLVAniBreath)
                {
                    upLVAniBreath.enabled = true;
                }
                if (upLVAniLight)
                {
                    upLVAniLight.gameObject.SetActive(true);
                }
            }
            else
            {
                if (upLVDianTF)
                {
                    upLVDianTF.gameObject.SetActive(false);
                }
                if (upLVAniBreath)
                {
                    upLVAniBreath.enabled = false;
                }
                if (upLVAniLight)
                {
                    upLVAniLight.gameObject.SetActive(false);
                }
            }
        }
    }

    private void hideTransform()
    {
        // The null checks let a layout leave out any of these four buttons.
        if (btnUnLockTF != null)
        {
            btnUnLockTF.gameObject.SetActive(false);
        }
        if (btnUpdate != null)
        {
            btnUpdate.gameObject.SetActive(false);
        }
        if (btnMaxLevelTF != null)
        {
            btnMaxLevelTF.gameObject.SetActive(false);
        }
        if (btnRepair != null)
        {
            btnRepair.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// 更新升级面板的属性和隐藏按钮
    /// </summary>
    private void updatePanelDetials()
    {
        // If both panels are active, both refresh; showDetials(false) runs showBtn again without
        // redrawing the models.
        if (PanelSelectPlane.bePanelActive())
        {
            PanelSelectPlane.self.showDetials(false);
        }
        if (PanelPlaneUpdate.bePanelActive())
        {
            PanelPlaneUpdate.self.showDetials(false);
        }
    }

    /// <summary>
    /// 属性升级按钮
    /// </summary>
    public void BtnLoadProperty()
    {
        // Ignored while the camera is moving, so the update panel cannot open in the middle of a
        // transition.
        if (PanelCarport.self.camerachange.cameraMoveType != CameraMoveType.NOMAL)
        {
            return;
        }

        Logment.self.setPageGoto(new PageLog(PageEnum.Page_Btn, "升级", LogmentPathEnum.Path_PlaneUpdate));

        // The select panel hides first, the update panel receives its showSelectChapter, and then
        // the camera moves in.
        PanelSelectPlane.self.exitPanel();
        PanelPlaneUpdate.OpenPanel(PanelSelectPlane.self.showSelectChapter);
        PanelCarport.self.setCameraMoveChange(CameraMoveType.MOVEIN, 0, null);
    }


    /// <summary>
    /// 解锁按钮单击(实际上是进去购买界面)
    /// </summary>
    public void BtnUnLock()
    {
        //碎片购买
        if (roleCost.beUseDebris)
        {
            // Enough debris unlocks at once: the debris cost is subtracted as a negative amount,
            // the plane goes up one level (0 to 1) and the panels refresh. Without enough debris,
            // or when debris is not allowed, the purchase flow runs and refreshes only on success.
            if (Data.self.planeDebris[curFollowC] >= roleCost.costDedirsNum)
            {
                Data.self.upateGameSaveData(roleCost.debrisType, -roleCost.costDedirsNum);
                Data.self.UpRoleLv(RoleType.T_Plane, curFollowC, 1);
                updatePanelDetials();
            }
            else
            {
                //没有碎片的时候购买角色
                Data.self.unLockGameRoleBuy(RoleType.T_Plane, curFollowC, () =>
                {
                    updatePanelDetials();
                }, () =>
                {
                });
            }
        }
        else
        {
            Data.self.unLockGameRoleBuy(RoleType.T_Plane, curFollowC, () =>
            {
                updatePanelDetials();
            }, () =>
            {
            });
        }
    }

    /// <summary>
    /// 升级按钮
    /// </summary>
    public void BtnUpdateLV()
    {
        Data.self.upLVGameRoleBuy(RoleType.T_Plane, curFollowC, false, () =>
        {
            updatePanelDetials();
        }, () =>
        {
        });
    }

    /// <summary>
    /// 升级最大级按钮
    /// </summary>
    public void BtnMaxLevel()
    {
        // Success refreshes the panels; the failure callback does nothing.
        Data.self.maxLVGameRoleBuy(RoleType.T_Plane, curFollowC, () =>
        {
            updatePanelDetials();
        }, () =>
        {
        });
    }

    /// <summary>
    /// 修理按钮
    /// </summary>
    public void BtnRepair()
    {
        Logment.self.setPageGoto(new PageLog(PageEnum.Page_Btn, "修复", LogmentPathEnum.Path_RepairTip));


        // Uses Data.self.curFollowCI rather than the cached curFollowC; the two match once showBtn
        // has run for the current slot.
        PanelRepairTips.OpenPanel(RoleType.T_Plane, Data.self.curFollowCI);
    }

    /// <summary>
    /// 修理回调函数
    /// </summary>
    void consumeRepair()
    {
        // Saves first, then rebuilds the buttons of the active panel through updatePanelDetials.
        Data.self.SetSaveData();
        updatePanelDetials();
    }
}
