using System;
using System.Collections.Generic;
using Ads;
using UnityEngine;

/// <summary>
/// The game's wrapper of the ad network: screen ads at their places, rewarded videos with a
/// callback, and which ad pushes are switched on.
/// </summary>
public class SDKManager : MonoBehaviour
{
    public static SDKManager instance;
    // The ad pushes that are on; none as shipped.
    public List<PushType> openAdTypes = new List<PushType>();
    [NonSerialized] public AdPlayResultCode adResType;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void OpenScreenAdvertisement(int placeId)
    {
        AdNetwork.ShowScreenAd(placeId);
    }

    public bool GetADType(PushType pushType)
    {
        return openAdTypes.Contains(pushType);
    }

    // A video played to the end calls success; one closed early calls fail.
    public void OnVideoGiftPackgeClick(int videoId, Action success, Action fail)
    {
        AdNetwork.PlayVideo(videoId, played =>
        {
            adResType = played ? AdPlayResultCode.ADPlayED : AdPlayResultCode.AdPlayResult_ClickAdClose;
            if (played)
                success();
            else
                fail();
        });
    }
}
