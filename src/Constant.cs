using System;
using UnityEngine;

/// <summary>
/// Item types with their display names and icons, role names and images, and the roles pushed per
/// chapter.
/// </summary>
public class Constant : MonoBehaviour
{
    // RMB must stay 2: GoldBuyData shows its sdkId for costType 2.
    public enum T_IitemType
    {
        Diamonds,
        Coins,
        RMB,
        Vit,
        Gold,
        Enargy,
        小红花,
        抽奖券_普通,
        抽奖券_特殊,
        抽奖券_大抽奖,
        Debris_Role1_3_TTC,
        Debris_Role1_4_ZDC,
        Debris_Role2_3_ZCJ,
        Debris_Role2_4_WLJ,
        qufiFeiji,
        ranjiChipFeiji,
    }

    [Serializable]
    public class PushRole
    {
        public RoleType roleType;
        public int chapter;
        public int roleI;
    }

    public static Constant self;

    public string[] tankNamesStr;
    public string[] planeNamesStr;
    public Sprite[] tankNamesImg;
    public Sprite[] starLvImg;
    public Sprite[] planeDebrisImg;
    // Indexed by T_IitemType.
    public string[] objStrs;
    public Sprite[] itemIcons;
    // roleI is 1-based, as the select panels read it.
    public PushRole[] pushRoles;

    // Indexed by T_IitemType. Debris types map to the role items that Data.upateGameSaveData counts as debris.
    static readonly LogmentItemEnum[] itemEnums =
    {
        LogmentItemEnum.Item_Diamond, LogmentItemEnum.Item_Coins, LogmentItemEnum.Item_Diamond,
        LogmentItemEnum.Item_RuleEnargy, LogmentItemEnum.Item_Coins, LogmentItemEnum.Item_RuleEnargy,
        LogmentItemEnum.Item_Prop_Flower, LogmentItemEnum.抽奖券_普通, LogmentItemEnum.抽奖券_特殊,
        LogmentItemEnum.抽奖券_大抽奖, LogmentItemEnum.Item_SP_RoleT_3, LogmentItemEnum.Item_SP_RoleT_4,
        LogmentItemEnum.Item_SP_RoleP_3, LogmentItemEnum.Item_SP_RoleP_4, LogmentItemEnum.Item_SP_RoleP_3,
        LogmentItemEnum.Item_SP_RoleP_4,
    };

    void Awake()
    {
        self = this;
        DontDestroyOnLoad(gameObject);
    }

    public Sprite GetItemIcon(T_IitemType type)
    {
        return itemIcons[(int)type];
    }

    public Sprite GetItemIcon(LogmentItemEnum type)
    {
        return GetItemIcon(GetItem_T_ItemType(type));
    }

    public LogmentItemEnum GetItem_ItemEnum(T_IitemType type)
    {
        return itemEnums[(int)type];
    }

    // The first type that maps to the item; Coins for items with no type of their own.
    public T_IitemType GetItem_T_ItemType(LogmentItemEnum item)
    {
        int i = Array.IndexOf(itemEnums, item);
        return i < 0 ? T_IitemType.Coins : (T_IitemType)i;
    }

    public string getObjStr(T_IitemType type)
    {
        return objStrs[(int)type];
    }

    // The 1-based role pushed when the given chapter is reached, or -1.
    public int GetPushRole(RoleType roleType, int chapter)
    {
        foreach (PushRole push in pushRoles)
        {
            if (push.roleType == roleType && push.chapter == chapter)
            {
                return push.roleI;
            }
        }
        return -1;
    }
}
