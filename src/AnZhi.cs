using UnityEngine;

/// <summary>
/// The AnZhi channel SDK object: present only in that channel's build.
/// </summary>
public class AnZhi : MonoBehaviour
{
    public static AnZhi self;

    void Awake()
    {
        if (InitSet.self.buildChannel == BuildChannnel.安智)
            self = this;
    }
}
