/*
 * Moves the carport's role holder in and out of view for the role browsing panels and shows the
 * chosen role model. Awake clones one model per entry of the shared plane or tank list into the
 * matching rolesItem slot, then records the holder's resting position and its distance to the UI
 * camera. ShowChangeRoles sets roleI, which the move, rotation and special-animation methods then
 * act on, so it must run before them. Move-out tweens the holder to a view corner. Move-in jumps
 * it to a corner, or above its rest point for tanks 5 and 6, tweens it back and then plays the
 * role's appear animation.
 */
using UnityEngine;
using DG.Tweening;

public class CarportRoles : MonoBehaviour {
	/// <summary>
	/// Display objects indexed by roleI; hideRoles deactivates all of them before one is shown
	/// again.
	/// </summary>
	public Transform[] uiRoles;

    /// <summary>
    /// Parent slot for each clone; CloneRole indexes it with the same i as the shared role list, so
    /// it needs at least that many entries.
    /// </summary>
    public Transform[] rolesItem;

    /// <summary>
    /// Clones made in Awake; each clone's UiRole is told its own index through setRoleI.
    /// </summary>
    private Transform[] roles;

    //camera 对象
    public Transform controlCamera;
    //ui 触发对象
    public UICamera cameraTF;
    //角色的动画移动时间
    public float MoveOutTime;
    public float MoveInTime;

    [KV.VisibilityWithEnum("roleType", true, (int)RoleType.T_Tank)]
    public AudioClip Tank6ComeInAudio;
    [KV.VisibilityWithEnum("roleType", true, (int)RoleType.T_Tank)]
    public AudioClip Tank7ComeInAudio;
    [KV.VisibilityWithEnum("roleType", true, (int)RoleType.T_Tank)]
    public Transform Tank6ComeInAni;
    [KV.VisibilityWithEnum("roleType", true, (int)RoleType.T_Tank)]
    public Transform Tank7ComeInAni;
    
    /// <summary>
    /// Resting world position captured in Awake; every move-in tweens back to this point.
    /// </summary>
    private Vector3 initPos;
    private Vector3 initTank6ComeAni;

    private float moveTime;
    private bool beMoveOut;
    private bool beMoveIn;
    private int roleI;
    /// <summary>
    /// Depth at which GetCorners is sampled, so exit and entry points lie in the holder's plane.
    /// </summary>
    private float distance;
    public RoleType roleType;

    void Awake() {
        CloneRole();
    }

    void OnEnable() {
        if (Tank6ComeInAni) {
            Tank6ComeInAni.gameObject.SetActive(false);
        }
        if (Tank7ComeInAni) {
            Tank7ComeInAni.gameObject.SetActive(false);
        }
    }

    //克隆出来所有的角色
    void CloneRole()
    {
        if (roleType == RoleType.T_Plane) {
            roles = new Transform[CommonObj.self.UiRole_Plane.Length];
        } else {
            roles = new Transform[CommonObj.self.UiRole_Tank.Length];
        }
        
        for (int i = 0; i < roles.Length; i++) {
            // A plane holder clones from UiRole_Plane and a tank holder from UiRole_Tank, so the
            // list used matches the array length chosen above.
            roles[i] = Instantiate(roleType != RoleType.T_Tank ? CommonObj.self.UiRole_Plane[i] : CommonObj.self.UiRole_Tank[i]);
            roles[i].SetParent(rolesItem[i], false);
            roles[i].GetComponent<UiRole>().setRoleI(i);
        }
        //记录下当前的位置
        initPos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        
        // Measured once in Awake; later camera or holder moves do not update it.
        distance = Vector3.Distance(transform.position, cameraTF.transform.position);

        if (Tank6ComeInAni) {
            initTank6ComeAni = new Vector3(Tank6ComeInAni.position.x, Tank6ComeInAni.position.y, Tank6ComeInAni.position.z);
        }
    }

    void Update()
    {
        if (Tank6ComeInAni) {
            // Pins the tank 6 entry effect to its Awake position on every frame, so tweening the
            // holder does not drag it along.
            Tank6ComeInAni.position = initTank6ComeAni;
        }
    }

    //移入角色
    public void moveRightInRoles()
    {
        // Tanks 5 and 6 drop in from above instead of sliding in from the side.
        if (roleI == 5 || roleI == 6) {
            if (roleType == RoleType.T_Tank) {
                // Default fall time is twice MoveOutTime (0.5 gives 1.0), replaced by the role's
                // downTM when both are active and beBinXue is set.
                float downMoveTime = MoveOutTime * 2;
                if (Tank6ComeInAudio && roleI == 5) {
                    SoundEffectMgr.self.SetPlayEffectAC(Tank6ComeInAudio);
                } else if (Tank7ComeInAudio && roleI == 6) {
                    SoundEffectMgr.self.SetPlayEffectAC(Tank7ComeInAudio);
                }

                if (roleI == 5 && Tank6ComeInAni) {
                    Tank6ComeInAni.gameObject.SetActive(true);
                } else if (roleI == 6 && Tank7ComeInAni) {
                    Tank7ComeInAni.gameObject.SetActive(true);
                }

                if (roles[roleI].gameObject.activeSelf && gameObject.activeSelf &&
                roles[roleI].GetComponent<UiRole>().beBinXue) {
                    downMoveTime = roles[roleI].GetComponent<UiRole>().downTM;
                }
                // Starts 18 units above the rest point; InExpo keeps the fall slow at first and
                // fast at the end.
                DoRoleMoveIn(initPos, initPos + new Vector3(0, 18, 0), downMoveTime, Ease.InExpo);
                return;
            }
        }
       
        Vector3[] cornersList = cameraTF.GetCorners(distance);
        // Corner entry 3, at the holder's current height, is the entry point for this direction;
        // moveLeftInRoles uses entry 0.
        Vector3 newpos = new Vector3(cornersList[3].x, transform.position.y, cornersList[3].z);
        DoRoleMoveIn(initPos, newpos, MoveOutTime,Ease.Linear);
    }

    //移入角色
    public void moveLeftInRoles()
    {
        if (roleI == 5 || roleI == 6) {
            if (roleType == RoleType.T_Tank) {
                float downMoveTime = MoveOutTime * 2;
                if (Tank6ComeInAudio && roleI == 5) {
                    SoundEffectMgr.self.SetPlayEffectAC(Tank6ComeInAudio);
                } else if (Tank7ComeInAudio && roleI == 6) {
                    SoundEffectMgr.self.SetPlayEffectAC(Tank7ComeInAudio);
                }

                if (roleI == 5 && Tank6ComeInAni) {
                    Tank6ComeInAni.gameObject.SetActive(true);
                } else if (roleI == 6 && Tank7ComeInAni) {
                    Tank7ComeInAni.gameObject.SetActive(true);
                }
                
                if (roles[roleI].gameObject.activeSelf && gameObject.activeSelf &&
                roles[roleI].GetComponent<UiRole>().beBinXue) {
                    downMoveTime = roles[roleI].GetComponent<UiRole>().downTM;
                }
                DoRoleMoveIn(initPos, initPos + new Vector3(0, 18, 0), downMoveTime, Ease.InExpo);
                return;
            }
        }

        Vector3[] cornersList = cameraTF.GetCorners(distance);
        Vector3 newpos = new Vector3(cornersList[0].x, transform.position.y, cornersList[0].z);
        DoRoleMoveIn(initPos, newpos, MoveOutTime, Ease.Linear);
    }

    /// <summary>
    /// Snaps to newPos, then tweens to inPos; the appear animation plays only if both the role and
    /// this holder are still active when the tween ends.
    /// </summary>
    private void DoRoleMoveIn(Vector3 inPos, Vector3 newPos, float moveTM, Ease ease = Ease.Linear)
    {
        transform.position = newPos;
        transform.DOMove(inPos, moveTM).SetEase(ease).OnComplete(delegate () {
            if (roles[roleI].gameObject.activeSelf && gameObject.activeSelf) {
                roles[roleI].GetComponent<UiRole>().showRoleAppear(null, true);
            }
        });
    }

    //移出角色
    public void moveRightOutRoles()
    {
        Vector3[] cornersList = cameraTF.GetCorners(distance);
        Vector3 newpos = new Vector3(cornersList[3].x, transform.position.y, cornersList[3].z);
        transform.DOMove(newpos, MoveOutTime);
    }

    //移出角色
    public void moveLeftOutRoles()
    {
        Vector3[] cornersList = cameraTF.GetCorners(distance);
        Vector3 newpos = new Vector3(cornersList[0].x, transform.position.y, cornersList[0].z);
        transform.DOMove(newpos, MoveOutTime);
    }

    //选角色的时候变化角色的朝向使其永远正对着镜头
    public Tween SetRoleRotationRound()
    {
        // A -360 degree turn with FastBeyond360 spins the model fully once every 5 seconds, and
        // Restart with -1 loops it forever; the tween is returned so the caller can stop it.
        Vector3 angles = uiRoles[roleI].localEulerAngles + new Vector3(0, -360, 0);
        return uiRoles[roleI].DOLocalRotate(angles, 5, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Restart);
    }

    //显示角色
    public void ShowChangeRoles(int index) {
        roleI = index;
        hideRoles();
        PanelCarport.self.camerachange.SetRoundSelf(true);
        uiRoles[index].gameObject.SetActive(true);
        // Tank 2 faces 30 degrees off the camera's yaw and the rest 60: with a camera yaw of 90,
        // tank 2 gets 60 and the others 30.
        if (roleType == RoleType.T_Tank && index == 2) {
            //三号坦克会有点偏
            uiRoles[index].eulerAngles = new Vector3(0, cameraTF.transform.eulerAngles.y - 30, 0);
        } else {
            uiRoles[index].eulerAngles = new Vector3(0, cameraTF.transform.eulerAngles.y - 60, 0);
        }
        
        // tank7Ani is switched only for a tank holder: on for index 6, off for any other tank.
        if (roleType == RoleType.T_Tank && index == 6) {
            PanelCarport.self.tank7Ani.SetActive(true);
        } else if (roleType == RoleType.T_Tank) {
            PanelCarport.self.tank7Ani.SetActive(false);
        }
    }

    //显示角色
    public void ShowTanks(int roleI) {
        // Uses its parameter and leaves the roleI field unchanged, so later move and rotation
        // calls still act on the last ShowChangeRoles index.
        hideRoles();
        uiRoles[roleI].gameObject.SetActive(true);
        roles[roleI].GetComponent<UiRole>().showRoleStand();
    }

    void hideRoles()
    {
        for (int i = 0; i < uiRoles.Length; i++) {
            uiRoles[i].gameObject.SetActive(false);
        }
    }

    public void ShowSpecialAni() {
        roles[roleI].GetComponent<UiRole>().SetShowSpecialAni();
    }
}
