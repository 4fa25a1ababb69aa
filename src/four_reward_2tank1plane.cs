/*
 * Holds a table of weighted rewards and fills up to getNum display slots, each with a reward label
 * and amount picked by a roll from 1 to 99 against the rates.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[System.Serializable]
public class RewardDatasItem
{
    public Constant.T_IitemType rewardType;
    public int rewardNums;
    /// <summary>
    /// Width of this entry's roll band; an entry with rate 0 is never picked.
    /// </summary>
    public int rate;
    /// <summary>
    /// Marks an entry to skip; reset to false before every draw and left out of serialization.
    /// </summary>
    [NonSerialized]
    public bool beGet;
}

public class TreasureReward : MonoBehaviour
{
    public Transform[] rewardItems;
    public RewardDatasItem[] rewardDatas;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void BtnBack()
    {
        gameObject.SetActive(false);
    }
    public void BtnAgain()
    {

    }
    public void getTreasureReward(int getNum)
    {
        hideRewardItems();
        for (int i = 0; i < getNum; i++)
        {
            // Counts beyond the number of slots are ignored.
            if (i < rewardItems.Length)
            {
                rewardItems[i].gameObject.SetActive(true);
                addReward(i);
            }
        }
    }
    void addReward(int index)
    {
        // Roll is 1 to 99. Each entry takes the next rate-wide band from 1 up, so with rates 30 and
        // 70, rolls 1 to 30 give entry 0 and rolls 31 to 99 give entry 1.
        int randomNum = UnityEngine.Random.Range(1, 100);
        int rateAdd = 1;
        for (int i = 0; i < rewardDatas.Length; i++)
        {
            // An entry skipped for beGet still advances rateAdd, and a roll inside its band is
            // also below the end of the next band, so the next eligible entry takes it. If the
            // rates add up to less than 99, higher rolls match nothing and the slot keeps its
            // earlier text.
            if (randomNum < rateAdd + rewardDatas[i].rate && rewardDatas[i].rate != 0 && !rewardDatas[i].beGet)
            {
                // Diamond is the default label; only Gold and Enargy get labels of their own.
                string wordItem = "钻石X";
                if (rewardDatas[i].rewardType == Constant.T_IitemType.Gold)
                {
                    wordItem = "金币X";
                }
                else if (rewardDatas[i].rewardType == Constant.T_IitemType.Enargy)
                {
                    wordItem = "体力X";
                }
                // Child 0 holds the label and child 1 the amount.
                rewardItems[index].GetChild(0).gameObject.GetComponent<Text>().text = wordItem;
                rewardItems[index].GetChild(1).gameObject.GetComponent<Text>().text = rewardDatas[i].rewardNums.ToString();
                return;
            }
            rateAdd += rewardDatas[i].rate;
        }
    }
    void hideRewardItems()
    {
        for (int i = 0; i < rewardItems.Length; i++)
        {
            rewardItems[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < rewardDatas.Length; i++)
        {
            rewardDatas[i].beGet = false;
        }
    }
}
