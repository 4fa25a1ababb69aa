using UnityEngine;

/// <summary>
/// The flying stage's panel: the start banner and the boss warning.
/// </summary>
public class FlyRunPanel : MonoBehaviour
{
    public Transform flyStartTF;
    public Transform bossComeWarnTF;

    public void SetShowFlyStart()
    {
        flyStartTF.gameObject.SetActive(true);
    }

    public void SetShowBossComeWarn()
    {
        bossComeWarnTF.gameObject.SetActive(true);
    }
}
