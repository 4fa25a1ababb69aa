/*
 * Defines plain log records that take a snapshot of game state when they are constructed: DeathLog
 * for the end of a battle and ConsumeLog for a spend. Both read the chapter level from Logment and
 * player data from Data.self. Their string fields pack several values joined by '_' in a fixed
 * order.
 */
using UnityEngine;
using LitJson;

public class DeathLog
{
    public int score; // 分数
    public int distance;   // 距离
    public int capterLevel;   // 战役等级
    public int reviveCnt;  //复活总次数
    public string itemConsume;  //关卡消费道具次数
    public int diamond; // 拥有晶石数量
    public int result; // 战斗结果
    public string itemHave;  //身上有的道具和数量
    public int achieveStar; //达成星级
    public int coinGet;//获得金币总量
    public int capterTime; // 战斗时间
    public int hard;   // 当前关卡星级
    public string heroProperty; //英雄的状态



    /// <summary>
    /// relivenum is stored as reviveCnt, distance is always 0, and the crystal count is truncated
    /// from saveDiamond to an int.
    /// </summary>
    public DeathLog(int score, int relivenum, string itemconsume, int result, int stars, int getcoins, int captertime)
    {
        this.score = score;
        this.distance = 0;
        this.capterLevel = Logment.GetChapterLevel();
        this.reviveCnt = relivenum;
        this.itemConsume = itemconsume;
        this.diamond = (int)Data.self.saveDiamond;
        this.result = result;
        this.itemHave = Data.self.GetPlayerHasItems(false);//每次灭亡时，身上有的道具数量 
        this.achieveStar = stars; //死亡是，达成的星级
        this.coinGet = getcoins;  //死亡时   总共获得的金币的数量
        this.capterTime = captertime; //战斗时间
        // Packs the enum value of the current tank, then its level, then a fixed suffix. Example:
        // enum value 3 at level 12 gives "3_12_0_0_0_0_0_0_1".
        this.heroProperty = (int)LogmentMgr.self.GetRoleEnumType(RoleType.T_Tank, Data.self.curPlayerI, LogmentMgr.RoleLogmentType.Buy) + "_" + Data.self._savePlayers[Data.self.curPlayerI].level + "_0_0_0_0_0_0_1";
    }
}
public class ConsumeLog
{
    public int itemID;  //物品ID
    public int capterLevel;    //战役等级
    public int capterMaxLevel;    //战役等级
    public int ConsumeCardNum;  //消费卡的数量
    public int consumeDiamond;  //消费白钻
    public string consumeItem;//消费项目   1 金币 2，星宝石，3空，4钻石

    /// <summary>
    /// capterMaxLevel is savePassChapterI + 2, so 3 gives 5. The cost type enum is stored as an int
    /// in ConsumeCardNum, and ConsumeNum is stored in consumeDiamond.
    /// </summary>
    public ConsumeLog(LogmentItemEnum ItemId, CostTypeEnum consumeCardNum, int ConsumeNum, ItemTypeEnum ConsumeType, int ConsumeItemLevel)
    {
        this.itemID = (int)ItemId;
        this.capterLevel = Logment.GetChapterLevel();
        this.capterMaxLevel = Data.self.savePassChapterI + 2;
        this.ConsumeCardNum = (int)consumeCardNum;
        this.consumeDiamond = ConsumeNum;
        Role item_role = LogmentMgr.self.GetLogmentItemRole(ItemId);
        if (item_role != null)
        {
            // A role with roleType 0 uses the current player's level and any other role uses the
            // current follower's level; when no role is found, the else branch uses the player's
            // level.
            int role_level = (int)((int)item_role.roleType == 0 ? Data.self._savePlayers[Data.self.curPlayerI].level : Data.self._saveFollowC[Data.self.curFollowCI].level);
            // Example: ConsumeType 2, item 7, item level 3 and role level 10 give "2_7_3_0_10_1".
            this.consumeItem = (int)ConsumeType + "_" + (int)ItemId + "_" + ConsumeItemLevel + "_" + 0 + "_" + role_level + "_" + 1;

        }
        else
        {
            this.consumeItem = (int)ConsumeType + "_" + (int)ItemId + "_" + ConsumeItemLevel + "_" + 0 + "_" + Data.self._savePlayers[Data.self.curPlayerI].level.ToString() + "_" + 1;
        }
    }

    /// <summary>
    /// Same as the first constructor, except that the item level written into consumeItem is always
    /// 1.
    /// </summary>
    public ConsumeLog(int ItemId, CostTypeEnum consumeCardNum, int ConsumeNum, ItemTypeEnum ConsumeType)
    {
        this.itemID = ItemId;
        this.capterLevel = Logment.GetChapterLevel();
        this.capterMaxLevel = Data.self.savePassChapterI + 2;
        this.ConsumeCardNum = (int)consumeCardNum;
        this.consumeDiamond = ConsumeNum;
        Role item_role = LogmentMgr.self.GetLogmentItemRole(ItemId);
        if (item_role != null)
        {
            int role_level = (int)((int)item_role.roleType == 0 ? Data.self._savePlayers[Data.self.curPlayerI].level : Data.self._saveFollowC[Data.self.curFollowCI].level);
            this.consumeItem = (int)ConsumeType + "_" + ItemId + "_" + 1 + "_" + 0 + "_" + role_level + "_" + 1;

        }
        else
        {
            this.consumeItem = (int)ConsumeType + "_" + ItemId + "_" + 1 + "_" + 0 + "_" + Data.self._savePlayers[Data.self.curPlayerI].level.ToString() + "_" + 1;
        }
    }

    /// <summary>
    /// The role is looked up by ItemId, but useItemId is what goes into the second field of
    /// consumeItem.
    /// </summary>
    public ConsumeLog(int ItemId, CostTypeEnum consumeCardNum, int ConsumeNum, ItemTypeEnum ConsumeType, int useItemId)
    {
        this.itemID = ItemId;
        this.capterLevel = Logment.GetChapterLevel();
        this.capterMaxLevel = Data.self.savePassChapterI + 2;
        this.ConsumeCardNum = (int)consumeCardNum;
        this.consumeDiamond = ConsumeNum;
        Role item_role = LogmentMgr.self.GetLogmentItemRole(ItemId);
        if (item_role != null)
        {
            int role_level = (int)((int)item_role.roleType == 0 ? Data.self._savePlayers[Data.self.curPlayerI].level : Data.self._saveFollowC[Data.self.curFollowCI].level);
            this.consumeItem = (int)ConsumeType + "_" + useItemId + "_" + 1 + "_" + 0 + "_" + role_level + "_" + 1;

        }
        else
        {
            this.consumeItem = (int)ConsumeType + "_" + useItemId + "_" + 1 + "_" + 0 + "_" + Data.self._savePlayers[Data.self.curPlayerI].level.ToString() + "_" + 1;
        }
    }
}
