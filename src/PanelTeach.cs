using System;
using UnityEngine;

/// <summary>
/// The tutorial overlay: one step at a time points its finger at a target until the step is ended,
/// and a free finger hint can sit on any target.
/// </summary>
public class PanelTeach : PanelBase
{
    private const string panelName = "PanelTeach";
    public static PanelTeach self;
    public Transform teachFingerTX;
    public Transform freeTeachTF;
    // The tap-anywhere area; it ends a step that has no target.
    public GameObject btnScene;
    // Indexed by TeachEnum: the chapter from which a step may be shown.
    public int[] teachChapters;
    [NonSerialized]
    public TeachEnum teachEnum;
    [NonSerialized]
    public bool beShowFreeTeach;
    [NonSerialized]
    public Transform freeTeachParent;

    void Awake()
    {
        self = this;
        AddEventListener(btnScene);
        // Hidden until a step opens it.
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        self = null;
    }

    public static bool bePanelActive()
    {
        if (self == null || !self.gameObject.activeSelf)
        {
            return false;
        }
        return true;
    }

    // Shows the step unless teaching is switched off, the step was taught, or the chapter has not reached it.
    public static bool OpenPanel(TeachEnum teach, Transform target, int chapterI)
    {
        if (InitSet.self.beCancleTeach || TeachMgr.self.CheckTeachOver(teach))
            return false;
        if (self == null)
        {
            Transform obj = UiMgr.self.GetPanel(panelName);
            self = obj.GetComponent<PanelTeach>();
        }
        if (chapterI < self.teachChapters[(int)teach])
            return false;
        self.openPanel(teach, target);
        return true;
    }

    void openPanel(TeachEnum teach, Transform target)
    {
        // Going on to another step leaves the step on show taught (the death step goes on to the free upgrade or repair).
        if (teachEnum != TeachEnum.Teach_Null && teachEnum != teach)
        {
            TeachMgr.self.setTeachTimes(teachEnum, 1);
        }
        teachEnum = teach;
        gameObject.SetActive(true);
        teachFingerTX.gameObject.SetActive(target != null);
        if (target != null)
        {
            teachFingerTX.position = target.position;
        }
    }

    void Update()
    {
        // Moving the joystick is what the move step asks for.
        if (teachEnum == TeachEnum.Teach_Move && GamePanel.bePanelActive() && GamePanel.self.joystick.isClick)
        {
            SetEndTeach(TeachEnum.Teach_Move);
        }
    }

    protected override void OnButtonClick(GameObject go)
    {
        if (go == btnScene && (!teachFingerTX.gameObject.activeSelf || teachEnum == TeachEnum.Teach_Move))
        {
            SetEndTeach(teachEnum);
        }
    }

    // Records the step as taught; the panel closes when it is the step on show.
    public void SetEndTeach(TeachEnum teach)
    {
        TeachMgr.self.setTeachTimes(teach, 1);
        if (teach != teachEnum)
            return;
        teachEnum = TeachEnum.Teach_Null;
        gameObject.SetActive(false);
        // The level start waits for the move step (Player.cs).
        if (teach == TeachEnum.Teach_Move && GamePanel.bePanelActive())
        {
            GamePanel.self.setStartTaskAni();
        }
    }

    // The free finger moves under the target at the offset while shown, and home when hidden.
    public void SetFreeTeach(Transform parent, Vector3 offset, bool show, TeachFingerDic dic = TeachFingerDic.F_LeftDown)
    {
        beShowFreeTeach = show && parent != null;
        freeTeachParent = beShowFreeTeach ? parent : null;
        freeTeachTF.SetParent(beShowFreeTeach ? parent : transform, false);
        freeTeachTF.localPosition = offset;
        freeTeachTF.gameObject.SetActive(beShowFreeTeach);
        SetFingerDic(freeTeachTF, dic);
    }

    public void SetTeachFingerDic(TeachFingerDic dic, bool show)
    {
        teachFingerTX.gameObject.SetActive(show);
        SetFingerDic(teachFingerTX, dic);
    }

    // The finger image points down-left; the other directions mirror it.
    void SetFingerDic(Transform finger, TeachFingerDic dic)
    {
        bool right = dic == TeachFingerDic.F_RightDown || dic == TeachFingerDic.F_RightUp;
        bool up = dic == TeachFingerDic.F_LeftUp || dic == TeachFingerDic.F_RightUp;
        finger.localScale = new Vector3(right ? -1 : 1, up ? -1 : 1, 1);
    }
}
