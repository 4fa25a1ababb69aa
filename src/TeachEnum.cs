using UnityEngine;

public enum TeachEnum
{
    /// <summary>
    /// Zero value, so an unset TeachEnum field reads as Teach_Null. Inserting entries above 13
    /// shifts every later implicit number.
    /// </summary>
    Teach_Null,
    /// <summary>
    ///  1.移动
    /// </summary>
    Teach_Move,
    /// <summary>
    /// 2.攻击
    /// </summary>
    Teach_Attack,
    /// <summary>
    /// 3.初步认识木字旁
    /// </summary>
    Teach_Word1,
    /// <summary>
    /// 4. 技能按钮引导
    /// </summary>
    Teach_Tank1_Skill,
    /// <summary>
    /// 5. 认识木字 引诱前进
    /// </summary>
    Teach_YSQ,
    /// <summary>
    /// 6.坦克死亡后的引导
    /// </summary>
    Teach_Dead_UP,
    // 进入主界面
    Teach_FreeUp,
   // 救助动物
    Teach_SaveAnimal1,

    Teach_SaveAnimal2,

    Teach_TryRole1,

    Teach_TryRole2,

    /// <summary>
    /// Fixed at 13, so 12 is never produced; entries after this count on from 14, with
    /// Teach_Relive_Free 14 and 教学_对战点击屏幕 20.
    /// </summary>
    Teach_UpLV_Back = 13,

    Teach_Relive_Free,
    /// <summary>
    /// 飞行模式下的大招教学
    /// </summary>
    Teach_FlyModelSkill,
    /// <summary>
    /// 飞行模式下的移动教学
    /// </summary>
    Teach_FlyModelMove,
     /// <summary>
     /// 飞行模式下的输入教学
     /// </summary>
    Teach_FlyMoveWord,

    Teach_EndLess,
    // 新手教学 对战模式
    教学_对战模式 ,
    // 点击屏幕进入
    教学_对战点击屏幕,

}

public enum TeachLimit
{
    Click_Btn,
    Click_Scene,
    Limit_Time
}

public enum TeachFingerDic
{
    F_LeftDown,
    F_RightDown,
    F_LeftUp,
    F_RightUp
}
