using UnityEngine;

/// <summary>
/// The Oppo channel SDK object. No build channel is Oppo's, so self stays null.
/// </summary>
public class OppoInit : MonoBehaviour
{
    public static OppoInit self;

    // The channel's interstitial ad; nothing to show outside that channel.
    public void InterstitialAd()
    {
    }
}
