using UnityEngine;

/// <summary>
/// The 360 channel SDK object: present only in that channel's build.
/// </summary>
public class SanLiuLing : MonoBehaviour
{
    public static SanLiuLing self;

    void Awake()
    {
        if (InitSet.self.buildChannel == BuildChannnel.QH_360)
            self = this;
    }
}
