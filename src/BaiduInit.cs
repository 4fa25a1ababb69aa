using UnityEngine;

/// <summary>
/// The Baidu channel SDK object: present only in that channel's build.
/// </summary>
public class BaiduInit : MonoBehaviour
{
    public static BaiduInit self;

    void Awake()
    {
        if (InitSet.self.buildChannel == BuildChannnel.百度)
            self = this;
    }

    // The SDK's pause screen; the stand-in channel shows nothing.
    public void Pause()
    {
    }
}
