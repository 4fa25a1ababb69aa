/*
 * Keeps item counts in two places. Coins and diamonds go through Data's saveCoin and saveDiamond
 * fields and SetSaveData. Every other item is stored as a PlayerPrefs int keyed "Item" plus its
 * numeric id. GetItem finds or builds a named entry and fills in the current count. UseItem checks
 * the count, subtracts from it and sends a consume record to Logment.
 */
using System;
using UnityEngine;

/// <summary>
/// Item counts kept in the save; coins and diamonds are the ones Data keeps.
/// </summary>
public class ItemManager : MonoBehaviour
{
    [Serializable]
    public class Item
    {
        public LogmentItemEnum id;
        public string name;
        /// <summary>
        /// Refreshed from storage on every GetItem call.
        /// </summary>
        [NonSerialized] public int Count;
    }

    static ItemManager instance;
    public static ItemManager GetInstance
    {
        get { return instance; }
    }

    // The display names of the items that are not roles.
    public Item[] items;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public Item GetItem(int id)
    {
        return GetItem((LogmentItemEnum)id);
    }

    public Item GetItem(LogmentItemEnum id)
    {
        // Array.Find returns the first entry with that id, or null.
        Item item = Array.Find(items, i => i.id == id);
        if (item == null)
        {
            // A role is named by its role name.
            Role role = LogmentMgr.self.GetLogmentItemRole(id);
            // The name comes from the role's index into Constant's name arrays, or from the enum
            // name when the item is no role. The built entry is not added to items.
            item = new Item { id = id, name = role == null ? id.ToString()
                : (role.roleType == RoleType.T_Tank ? Constant.self.tankNamesStr : Constant.self.planeNamesStr)[role.roleI] };
        }
        item.Count = GetCount(id);
        return item;
    }

    public void AddItem(int id, int num)
    {
        AddItem((LogmentItemEnum)id, num);
    }

    public void AddItem(LogmentItemEnum id, int num)
    {
        SetCount(id, GetCount(id) + num);
    }

    // Refused, with nothing changed, when fewer than num are owned.
    public bool UseItem(LogmentItemEnum id, int num, LogData logData)
    {
        if (GetCount(id) < num)
        {
            return false;
        }
        SetCount(id, GetCount(id) - num);
        // The spent item's numeric id is passed as the record's last argument.
        Logment.self.setConsumeLog(new ConsumeLog(logData.itemId, logData.costType, logData.costNum, logData.itemType, (int)id));
        return true;
    }

    int GetCount(LogmentItemEnum id)
    {
        switch (id)
        {
            case LogmentItemEnum.Item_Coins:
                return Data.self.saveCoin;
            case LogmentItemEnum.Item_Diamond:
                return Data.self.saveDiamond;
        }
        // Example: an id of 12 reads the key "Item12", which gives 0 if it was never set.
        return PlayerPrefs.GetInt("Item" + (int)id, 0);
    }

    void SetCount(LogmentItemEnum id, int count)
    {
        switch (id)
        {
            case LogmentItemEnum.Item_Coins:
                Data.self.saveCoin = count;
                Data.self.SetSaveData();
                return;
            case LogmentItemEnum.Item_Diamond:
                Data.self.saveDiamond = count;
                Data.self.SetSaveData();
                return;
        }
        PlayerPrefs.SetInt("Item" + (int)id, count);
        // Writes the change to disk right away.
        PlayerPrefs.Save();
    }
}
