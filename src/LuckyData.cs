using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lucky draw: what a draw costs and the reward tables, weighted by percent.
/// </summary>
public class LuckyData : MonoBehaviour
{
    public static LuckyData self;

    // 0: the normal draw, 1: the special draw.
    public CostLuckyDatas[] costLuckyDatas;
    public List<RewardDatas> nomalRewardDatas;
    public List<RewardDatas> specialRewardDatas;
    // Two entries, one of which a multiple draw gives once.
    public RewardDatas[] fixRewardDatas;

    void Awake()
    {
        self = this;
        DontDestroyOnLoad(gameObject);
    }
}
