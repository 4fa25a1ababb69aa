using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Maps roles to their analytics item ids and keeps the path of the open UI.
/// </summary>
public class LogmentMgr : MonoBehaviour
{
    public enum RoleLogmentType
    {
        Buy,
        UpLv,
        MaxLv,
        Relive,
    }

    public static LogmentMgr self;

    static readonly LogmentItemEnum[] tankItems =
    {
        LogmentItemEnum.Item_SP_RoleT_0, LogmentItemEnum.Item_SP_RoleT_1, LogmentItemEnum.Item_SP_RoleT_2,
        LogmentItemEnum.Item_SP_RoleT_3, LogmentItemEnum.Item_SP_RoleT_4, LogmentItemEnum.Item_SP_RoleT_5,
        LogmentItemEnum.Item_SP_RoleT_7,
    };
    static readonly LogmentItemEnum[] planeItems =
    {
        LogmentItemEnum.Item_SP_RoleP_0, LogmentItemEnum.Item_SP_RoleP_1, LogmentItemEnum.Item_SP_RoleP_2,
        LogmentItemEnum.Item_SP_RoleP_3, LogmentItemEnum.Item_SP_RoleP_4, LogmentItemEnum.Item_SP_RoleP_6,
    };

    // The open UI paths, the last one on top.
    [System.NonSerialized] public List<LogmentPathEnum> uiPaths = new List<LogmentPathEnum>();

    void Awake()
    {
        self = this;
        DontDestroyOnLoad(gameObject);
    }

    // A role has one item id; what was done to it (buy, level, revive) is logged beside it.
    public LogmentItemEnum GetRoleEnumType(RoleType roleType, int roleI, RoleLogmentType type)
    {
        return (roleType == RoleType.T_Tank ? tankItems : planeItems)[roleI];
    }

    public string GetLogmentPathName(LogmentPathEnum path)
    {
        return path.ToString();
    }

    public Role GetLogmentItemRole(int item)
    {
        return GetLogmentItemRole((LogmentItemEnum)item);
    }

    // null when the item is not a role.
    public Role GetLogmentItemRole(LogmentItemEnum item)
    {
        int i = System.Array.IndexOf(tankItems, item);
        if (i >= 0)
        {
            return new Role { roleType = RoleType.T_Tank, roleI = i };
        }
        i = System.Array.IndexOf(planeItems, item);
        if (i >= 0)
        {
            return new Role { roleType = RoleType.T_Plane, roleI = i };
        }
        return null;
    }

    public void changeUIPath(LogmentPathEnum path, bool open)
    {
        if (open)
        {
            uiPaths.Add(path);
        }
        else if (uiPaths.LastIndexOf(path) >= 0)
        {
            uiPaths.RemoveAt(uiPaths.LastIndexOf(path));
        }
    }
}
