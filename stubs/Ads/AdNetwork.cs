// Stand-in for the ad network behind SDKManager: shows no ad, and every video counts as played to the end.
namespace Ads
{
    public static class AdNetwork
    {
        public static void ShowScreenAd(int placeId)
        {
        }

        public static void PlayVideo(int placeId, System.Action<bool> onEnd)
        {
            onEnd(true);
        }
    }
}
