/*
 * Each time it is enabled, deactivates every camera effect and shows only the one at the current
 * combination role index.
 */
using UnityEngine;

public class SetHTCameraAni : MonoBehaviour
{
    public GameObject[] aniCameraEffect;

    void OnEnable()
    {
        Hide();

        aniCameraEffect[PlayerCombinationMgr.Instance.GetCombinationRoleI()].SetActive(true);
    }

    void Hide()
    {
        for (int i = 0; i < aniCameraEffect.Length; i++)
        {
            aniCameraEffect[i].SetActive(false);
        }
    }
}
