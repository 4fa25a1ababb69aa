/*
 * Drives the change in which the current player and its FollowC companion merge into a combined
 * mech and later split back. Kills add to a collect counter whose cap comes from the per-role
 * config. SetStartTransCombina picks the role and starts a staged animation that Update advances
 * through transCombinaIndex, ending in ChangePlayerCombination, which hides and stores the
 * original pair and spawns the combined prefab. DisintegrateCombination reverses this, so it needs
 * ChangePlayerCombination to have run first.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One entry per combination role, indexed 0 to 2 by combinationRoleI; the normal and endless
/// fields supply the collect cap and use time for each game mode.
/// </summary>
[System.Serializable]
public class PlayerCombinationConfig
{
    public Data.PlayerProperty playerProperty;
    [CNName("普通模式聚集总数", false)]
    public int nomalModeCollectMax;
    [CNName("普通模式合体使用时间", false)]
    public float nomalModeUseTime;
    [CNName("无尽模式聚集总数", false)]
    public int endLessModeCollectMax;
    [CNName("无尽模式合体使用时间", false)]
    public float endLessModeUseTime;

    /// <summary>
    /// Added to FollowC's current height above the player when SetStartTransCombina picks the point
    /// that FollowC flies to.
    /// </summary>
    [CNName("飞机高度偏移", false)]
    public float followcOffestY;
    /// <summary>
    /// Seconds that stage 1 lasts, with FollowC orbiting and sinking, before the transform effect
    /// spawns.
    /// </summary>
    [CNName("跳起等待时间", false)]
    public float jumpStayTime = 2;
    [CNName("飞机旋转速度", false)]
    public float followCRotationSpeed = 3;
    [CNName("飞机下降速度",false)]
    public float followCDownSpeed = 10;

    /// <summary>
    /// Seconds between spawning the transform effect and calling ChangePlayerCombination.
    /// </summary>
    [CNName("等待一定时间合体机甲出现", false)]
    public float delayTransCombinaTM = 0.5f;

  
}
public class PlayerCombinationMgr : MonoBehaviour
{
    /// <summary>
    /// Set in Awake without a check, so the manager that awoke last is the one returned.
    /// </summary>
    private static PlayerCombinationMgr mInstance;

    [CNName("击中Boss可聚集", false)]
    public int killBossCollectN;
    [CNName("杀死小怪可聚集", false)]
    public int killEnemyCollectN;

    public List<PlayerCombinationConfig> combinationConfig;

    /// <summary>
    /// Animation stage read by UpdateCombinaAni: 1 orbits FollowC, 2 counts down to the swap, and
    /// any other value does nothing.
    /// </summary>
    [System.NonSerialized]
    public int transCombinaIndex;

    //if player has been combination
    private bool beCombinationIng;
    /// <summary>
    /// Chosen in SetStartTransCombina from curPlayerI; GetCombinationUseTime and
    /// GetCombinationRoleI read whatever value that call last left.
    /// </summary>
    private int combinationRoleI;
    private int combinationCollectNum;

    /// <summary>
    /// The original player and companion, kept hidden during combination and restored as
    /// Player.self and FollowC.self on splitting.
    /// </summary>
    [System.NonSerialized]
    public Player combPlayer;
    [System.NonSerialized]
    public FollowC combFollowC;

    /// <summary>
    /// Ring effect spawned at the start, recycled when stage 1 ends.
    /// </summary>
    private GameObject followCTransformRoundAni;

    [System.NonSerialized]
    public bool beCombinaAni;
    private float curTransEffectTM;
    private float curJumpStayTime;
    /// <summary>
    /// FollowC's position in the previous frame, so stage 1 can face it along its own movement.
    /// </summary>
    private Vector3 lastFollowCV3;

    public static PlayerCombinationMgr Instance
    {
        get
        {
            // Only logs when no manager has awoken; the caller still gets null.
            if (mInstance == null)
            {
                Debug.Log("未在GameManager中添加ChangeTogtherMgr");
            }
            return mInstance;
        }
    }

    private void Awake()
    {
        mInstance = this;
    }

    private void Update()
    {
        UpdateCombinaAni();
    }

    #region 调用
    public void InitCombination()
    {
        combinationCollectNum = 0;
        beCombinationIng = false;
    }

    /// <summary>
    /// 获取聚集上限值
    /// </summary>
    /// <returns></returns>
    public int GetCombinationCollectMax()
    {
        // curPlayerI 4, 5 and 6 map to configs 0, 1 and 2, and any other value uses entry 0.
        // Example: curPlayerI 5 in endless mode returns
        // combinationConfig[1].endLessModeCollectMax. A game mode other than these two gives 1.
        int combinationIndex = 0;
        if (Data.self.curPlayerI == 4)
        {
            combinationIndex = 0;
        }
        else if (Data.self.curPlayerI == 5)
        {
            combinationIndex = 1;
        }
        else if (Data.self.curPlayerI == 6)
        {
            combinationIndex = 2;
        }

        if (Data.self.curGameMode == GameMode.普通模式)
        {
            //普通模式
            return combinationConfig[combinationIndex].nomalModeCollectMax;
        }
        else if (Data.self.curGameMode == GameMode.无尽模式)
        {
            return combinationConfig[combinationIndex].endLessModeCollectMax;
        }

        return 1;
    }
    /// <summary>
    /// 获取聚集值
    /// </summary>
    /// <returns></returns>
    public int GetCombinationCollectN()
    {
        return combinationCollectNum;
    }

    public void SetCombinationCollectN(int index,int add ,bool beMax = false)
    {
        // Adds rather than sets; with beMax it adds the endless-mode cap of the config at index,
        // whatever the current mode, and ignores add.
        combinationCollectNum += (beMax ==true ? combinationConfig[index].endLessModeCollectMax : add);
    }

    public void AddCombinationCollect(int add)
    {
        //判断合体角色状态
        if (Data.self.curPlayerI < 4)
            return;

        combinationCollectNum += add;
    }

    /// <summary>
    /// 是否玩家正在合体
    /// </summary>
    /// <returns></returns>
    public bool BeCombinationIng()
    {
        return beCombinationIng;
    }

    /// <summary>
    /// 获取合体使用时间
    /// </summary>
    /// <returns></returns>
    public float GetCombinationUseTime()
    {
        // Reads combinationRoleI as set by the last SetStartTransCombina; any other game mode
        // gives 0.
        if (Data.self.curGameMode == GameMode.普通模式)
        {
            //普通模式
            return combinationConfig[combinationRoleI].nomalModeUseTime;
        }
        else if (Data.self.curGameMode == GameMode.无尽模式)
        {
            return combinationConfig[combinationRoleI].endLessModeUseTime;
        }

        return 0;
    }

    public int GetCombinationRoleI()
    {
        return combinationRoleI;
    }

    /// <summary>
    /// 玩家合体操作
    /// </summary>
    public void ChangePlayerCombination()
    {
        beCombinationIng = true;
        Player.self.SetDisappear();
        FollowC.self.SetDisappear();
        // Saved before the Instantiate below so DisintegrateCombination can bring the hidden pair
        // back.
        combPlayer = Player.self;
        combFollowC = FollowC.self;
        // With colliders off, the hidden originals collide with nothing while combined.
        combPlayer.thisCapsuleCollider.enabled = false;
        combFollowC.thisCapsuleCollider.enabled = false;

        // Spawns the mech for the chosen role at the player's position, outside the pool.
        Instantiate(GamePlayers.self.playerCombination[combinationRoleI], Player.self.myTF.position, Quaternion.identity);

        // Player.self is read again after the Instantiate, and the saved original's rotation,
        // scale, body position and facing are copied onto it.
        Player.self.myTF.rotation = combPlayer.myTF.rotation;
        Player.self.myTF.localScale = combPlayer.myTF.localScale;

        Player.self.MyTFBody.position = combPlayer.MyTFBody.position;
        Player.self.SetRotation(combPlayer.isLookRight);
        Player.self.combinationRoleI = combinationRoleI;
        CameraMgr.self.SetFollowTarget(Player.self.transform);

        if (GamePanel.self)
        {
            GamePanel.self.GetSkillCD();
        }

        Player.self.SetStartTransform();

        //音效
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_HT_Effect);
    }

    /// <summary>
    /// 玩家解体
    /// </summary>
    public void DisintegrateCombination()
    {
        // Resets the counter so collecting starts again from zero after splitting.
        combinationCollectNum = 0;
        beCombinationIng = false;
        // The original takes the mech's position, rotation and scale before the mech is destroyed,
        // so the player reappears where the mech stood.
        combPlayer.myTF.position = Player.self.myTF.position;
        combPlayer.myTF.rotation = Player.self.myTF.rotation;
        combPlayer.myTF.localScale = Player.self.myTF.localScale;

        combPlayer.thisCapsuleCollider.enabled = true;
        combFollowC.thisCapsuleCollider.enabled = true;

        combPlayer.SetRotation(Player.self.isLookRight);
      
        // Destroy takes effect at the end of the frame; the static references point back at the
        // originals right after this call.
        Destroy(Player.self.gameObject);
        Player.self = combPlayer;
        FollowC.self = combFollowC;

        Player.self.SetAppear();
        CameraMgr.self.SetFollowTarget(Player.self.transform);

        FollowC.self.setPlayerself(Player.self);
        FollowC.self.SetAppear();

        Data.self.objectPool.SetSpawn(CommonObj.self.transformBreakEffect, Player.self.bodyCenterV3, Quaternion.identity);

        //音效
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_HT_Break);
    }

    /// <summary>
    /// 开始播放转换动画
    /// </summary>
    public void SetStartTransCombina()
    {
        // Same mapping as GetCombinationCollectMax, but any other curPlayerI keeps the previous
        // combinationRoleI.
        if (Data.self.curPlayerI == 4)
        {
            combinationRoleI = 0;
        }
        else if (Data.self.curPlayerI == 5)
        {
            combinationRoleI = 1;
        }
        else if (Data.self.curPlayerI == 6)
        {
            combinationRoleI = 2;
        }

        // Stage 0 does nothing in UpdateCombinaAni; the orbit stage begins only when
        // transCombinaIndex becomes 1, which no method in this class does.
        transCombinaIndex = 0;
        beCombinaAni = true;
        Player.self.SetState(Player.StateEnum.TransJump);
        FollowC.self.SetAnimParam(FollowC.StateEnum.Move);

        // Scaling to zero hides the companion's HP bar without deactivating it.
        FollowC.self.MyHPTF.transform.localScale = Vector3.zero;

        Data.self.objectPool.SetSpawn(CommonObj.self.tramsHTcameraEffect, Player.self.myTF.position, Quaternion.identity);

        followCTransformRoundAni = Data.self.objectPool.SetSpawn(CommonObj.self.followCTransformRoundEffect,FollowC.self.transformAroundAniEffect.position,Quaternion.identity);
        if (followCTransformRoundAni.GetComponent<MoveWithObj>())
        {
            followCTransformRoundAni.GetComponent<MoveWithObj>().SetTarget(FollowC.self.transformAroundAniEffect);
        }

        Data.self.beBtnDisable = true;

        curJumpStayTime = combinationConfig[combinationRoleI].jumpStayTime;
        // Seeds stage 1's movement direction with the starting position.
        lastFollowCV3 = FollowC.self.myTF.position;
        Vector3 followCOffset = FollowC.self.myTF.position -Player.self.myTF.position;

        // Keeps FollowC's height offset plus followcOffestY and puts it 15 units along z on the
        // side it was already on. Example: FollowC 3 above and 2 behind (z -2) with followcOffestY
        // 1 gives player + (0, 4, -15).
        Vector3 targetPos = Player.self.myTF.position + new Vector3(0, followCOffset.y + combinationConfig[combinationRoleI].followcOffestY, followCOffset.z > 0 ?15 : -15);

        FollowC.self.myTF.LookAt(targetPos);
        // LookAt first, so FollowC faces the target during the 0.5 s DOTween move.
        FollowC.self.myTF.DOMove(targetPos, 0.5f);

        //音效
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_HT_Player_Speak[combinationRoleI]);
    }

    private void UpdateCombinaAni()
    {
        if (!beCombinaAni)
            return;

        // After the swap, beCombinaAni stays true, but -1 matches no case, so nothing more runs.
        switch (transCombinaIndex)
        {
            case 1:
                //播飞机转的动画
                // Turns followCRotationSpeed degrees a frame at 30 frames a second, whatever the frame rate.
                FollowC.self.myTF.RotateAround(Player.self.myTF.position, Vector3.up, combinationConfig[combinationRoleI].followCRotationSpeed * 30 * Time.deltaTime);
                // Sinks at followCDownSpeed units per second in world space while orbiting.
                FollowC.self.myTF.Translate(Vector3.down * combinationConfig[combinationRoleI].followCDownSpeed * Time.deltaTime, Space.World);
                // Faces FollowC along the path it moved since the previous frame.
                FollowC.self.myTF.rotation = Quaternion.LookRotation(FollowC.self.myTF.position - lastFollowCV3, Vector3.up);
                lastFollowCV3 = FollowC.self.myTF.position;

                curJumpStayTime -= Time.deltaTime;

                if (curJumpStayTime <= 0)
                {
                    //进入变换特效
                    transCombinaIndex = 2;
                    curTransEffectTM = 0;

                    // Role 1's effect is placed 5 units back in z; the other roles spawn it at the
                    // body.
                    Data.self.objectPool.SetSpawn(CommonObj.self.transCombinAni[combinationRoleI], Player.self.MyTFBody.position + new Vector3(0,0,combinationRoleI == 1 ? -5 : 0), Quaternion.identity);
                    // Stage 2 waits this long. Example: 0.5 makes the swap happen about half a
                    // second after the effect spawns.
                    curTransEffectTM = combinationConfig[combinationRoleI].delayTransCombinaTM;

                    Pool.SetRecycleOrDestroy(followCTransformRoundAni);
                }
                break;
            case 2:
                curTransEffectTM -= Time.deltaTime;

                if (curTransEffectTM <= 0)
                {
                    // Setting -1 ends both stages, so ChangePlayerCombination runs only once per
                    // animation.
                    transCombinaIndex = -1;
                    ChangePlayerCombination();
                }
                break;
        }
    }
    #endregion
}
