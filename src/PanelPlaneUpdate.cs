/*
 * Drives the plane upgrade screen. Opening it stores whether the caller came from chapter
 * selection, and activation then triggers OnEnable, which hides the child views and brings them
 * back in stages from a coroutine. The left and right controls cycle Data.self.curFollowCI through
 * 0 to Data.MaxFollowC - 1, save it, and play a slide-out/slide-in on the carport roles. The
 * canClick flag blocks the click handlers while either animation runs. Back hides this panel,
 * reopens PanelSelectPlane with the stored flag and moves the carport camera out.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PanelPlaneUpdate : PanelBase
{
    #region Fields

    private const string panelName = "PanelPlaneUpdate";

    /// <summary>
    /// Shared instance that OpenPanel reuses; OnDestroy clears it, so the next OpenPanel looks the
    /// panel up again through UiMgr.
    /// </summary>
    public static PanelPlaneUpdate self;
    public RectTransform thisTF;
    public PropertyDetials propertyDetials;
    public SelectPoint selectPoints;
    public PlaneBtnContrl planeBtnContrl;
    public SlideEventTrigger slideEventTrigger;
    public Transform btnBackTF;
    /// <summary>
    /// Remembered from OpenPanel and handed back to PanelSelectPlane.OpenPanel when the player
    /// leaves with Back.
    /// </summary>
    private bool showSelectChapter;

    #endregion 关键字

    #region Properties

    [Header("属性")]
    #endregion 属性

    #region Components

    [Header("组件")]
    //按钮
    public Button btnBack;
    public Button btnLeft;
    public Button btnRight;
    public Button btnUnLock;
    public Button btnUpLv;
    public Button btnMaxLevel;

    #endregion 组件

    #region Events

    #endregion 事件

    #region Public Methods

    #region Action

    #region Open

    /// <summary>
    /// True only when an instance exists and its own GameObject is active; the state of its parents
    /// is not checked.
    /// </summary>
    public static bool bePanelActive()
    {
        if (self == null || !self.gameObject.activeSelf) return false;
        else return true;
    }

    /// <summary>
    /// Resolves the instance on first use only. Activating it afterwards runs OnEnable, which
    /// refreshes the details and starts the intro animation.
    /// </summary>
    public static void OpenPanel(bool showSelectChapter)
    {
        if (self == null)
        {
            Transform panelTF = UiMgr.self.GetPanel(panelName);
            self = panelTF.GetComponent<PanelPlaneUpdate>();
        }

        self.openPanel(showSelectChapter);
    }

    #endregion 打开面板

    #endregion 操作

    #region Function

    private void Awake()
    {
        // Swipes map to the same left/right handlers as the arrow buttons, and a tap plays the
        // selected role's special animation.
        slideEventTrigger.setMoveAction(BtnLeft, BtnRight, BtnClickRole);
        AddEventListener(new GameObject[] { btnBack.gameObject, btnLeft.gameObject, btnRight.gameObject, btnUnLock.gameObject, btnUpLv.gameObject, btnMaxLevel.gameObject });
        SetControlPhoneBack();
    }

    private void OnEnable()
    {
        // Passes false so the details refresh without rebuilding the carport roles.
        showDetials(false);
        initPanelAni();
    }

    private void OnDisable()
    {
        // Clears any tips still on screen when the panel is hidden.
        UiMgr.self.panelShowTips.HideAll();
    }

    void OnDestroy()
    {
        self = null;
    }

    private void openPanel(bool showSelectChapter)
    {
        // Stored before SetActive, because activation runs OnEnable straight away.
        this.showSelectChapter = showSelectChapter;
        gameObject.SetActive(true);
    }

    private void initPanel()
    {
        propertyDetials.gameObject.SetActive(false);
        planeBtnContrl.gameObject.SetActive(false);
        btnBackTF.gameObject.SetActive(false);
    }

    private void initPanelAni()
    {
        // Input stays blocked until showInitPanelAni finishes, which is 0.5 seconds later.
        canClick = false;
        initPanel();
        StartCoroutine(showInitPanelAni());
    }

    /// <summary>
    /// Staggered intro: the details appear at once, the control buttons appear after 0.3 s with
    /// their own animation, and the back button appears after 0.5 s in total, when clicks are
    /// re-enabled.
    /// </summary>
    IEnumerator showInitPanelAni()
    {
        propertyDetials.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        planeBtnContrl.gameObject.SetActive(true);
        planeBtnContrl.showInitAni();
        yield return new WaitForSeconds(0.2f);
        btnBackTF.gameObject.SetActive(true);
        canClick = true;
    }

    protected override void OnButtonClick(GameObject go)
    {
        if (!canClick) return;
        // Every accepted click plays the back sound, whichever button was pressed.
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        if (go == btnBack.gameObject)
        {
            BtnBack();
        }
        if (go == btnLeft.gameObject)
        {
            BtnLeft();
        }
        else if (go == btnRight.gameObject)
        {
            BtnRight();
        }
        else if (go == btnUnLock.gameObject)
        {
            planeBtnContrl.BtnUnLock();
        }
        else if (go == btnUpLv.gameObject)
        {
            planeBtnContrl.BtnUpdateLV();
        }
        else if (go == btnMaxLevel.gameObject)
        {
            planeBtnContrl.BtnMaxLevel();
        }
    }

    public override void BtnBack()
    {
        // Back is ignored while the carport camera is still moving in.
        if (PanelCarport.self.camerachange.cameraMoveType == CameraMoveType.MOVEIN)
            return;
        PageLog page = new PageLog(PageEnum.Page_Btn, "返回", LogmentPathEnum.Path_SelectPlane);
        Logment.self.setPageGoto(page);
        gameObject.SetActive(false);
        PanelSelectPlane.OpenPanel(showSelectChapter, true, false);
        PanelCarport.self.setCameraMoveChange(CameraMoveType.MOVEOUT);

    }

    public void BtnUpdate()
    {

    }

    public void BtnLeft()
    {
        if (PanelCarport.self.camerachange.cameraMoveType == CameraMoveType.MOVEIN)
            return;
        if (!canClick) return;
        // Wraps below zero. Example: with MaxFollowC 5, index 0 becomes -1 and is reset to 4.
        Data.self.curFollowCI--;
        if (Data.self.curFollowCI < 0) Data.self.curFollowCI = Data.MaxFollowC - 1;
        changeRoleShow(false);
    }

    public void BtnRight()
    {
        if (PanelCarport.self.camerachange.cameraMoveType == CameraMoveType.MOVEIN)
            return;
        if (!canClick) return;
        Data.self.curFollowCI++;
        // Wraps past the end. Example: with MaxFollowC 5, index 4 becomes 5 and is reset to 0.
        if (Data.self.curFollowCI >= Data.MaxFollowC) Data.self.curFollowCI = 0;
        changeRoleShow(true);
    }

    public void BtnClickRole()
    {
        if (!canClick) return;
        PanelCarport.self.planeCarport.ShowSpecialAni();
    }

    //显示当前选中的飞机相关信息
    public void showDetials(bool change)
    {
        // Only a real selection change rebuilds the carport roles for the new index. The buttons,
        // dots and stats are refreshed in every case.
        if (change)
        {
            PanelCarport.self.planeCarport.ShowChangeRoles(Data.self.curFollowCI);
        }
        planeBtnContrl.showBtn(true);

        selectPoints.init(Data.self.curFollowCI, Data.MaxFollowC);
        propertyDetials.showDetials(RoleType.T_Plane, Data.self.curFollowCI);
    }
    #endregion

    #region 筛选角色
    #region 滑动按钮

    //换选择的飞机重新赋值
    private void changeRoleShow(bool right)
    {
        // Locks input and saves the new index before the animation starts, so the choice is
        // persisted even if the animation is cut short.
        canClick = false;
        Data.self.SetSaveData();
        StartCoroutine(roleShowMoveAni(right));
    }

    /// <summary>
    /// Moving right sends the current roles out to the left and brings the new ones in from the
    /// right; moving left mirrors this. The roles are swapped through showDetials(true) at 0.3 s
    /// while they are off screen, and input returns after 0.7 s in total.
    /// </summary>
    IEnumerator roleShowMoveAni(bool right)
    {
        //切换显示的飞机
        if (right)
        {
            PanelCarport.self.planeCarport.moveLeftOutRoles();
        }
        else
        {
            PanelCarport.self.planeCarport.moveRightOutRoles();
        }
        yield return new WaitForSeconds(0.3f);
        showDetials(true);
        if (right)
        {
            PanelCarport.self.planeCarport.moveRightInRoles();
        }
        else
        {
            PanelCarport.self.planeCarport.moveLeftInRoles();
        }
        yield return new WaitForSeconds(0.4f);
        canClick = true;
    }
    #endregion

    #endregion

    #endregion Methods
}
