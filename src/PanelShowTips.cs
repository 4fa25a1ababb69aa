/*
 * Spawns pooled tip prefabs under this object at rectTrans's anchored position and keeps them in
 * specialAniList while they play. Each spawn activates this object, and each prefab's completion
 * callback removes and recycles its own entry. Update also recycles any entry whose parent object
 * is inactive, then hides this object once the list is empty. HideAll recycles everything at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提示   主要为 角色升级
/// </summary>
public class PanelShowTips : MonoBehaviour
{
    public RectTransform rectTrans;

    public GameObject showRoleUpLvAni;
    public GameObject showWordTips;
    public GameObject flowerChangePropAni;
    /// <summary>
    /// Holds the tips currently on screen; this object stays active only while the list is
    /// non-empty.
    /// </summary>
    List<GameObject> specialAniList = new List<GameObject>();

    private void Update()
    {
        checkRoleUpLvAni();
    }

    public void ShowRoleUpLvAni()
    {
        GameObject ani = Data.self.uiPool.SetSpawn(showRoleUpLvAni, Vector3.zero, Quaternion.identity, transform, true);
        // Copies the x and y of rectTrans and forces z to 0, so every tip starts from the same
        // spot.
        ani.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(rectTrans.anchoredPosition3D.x, rectTrans.anchoredPosition3D.y, 0);
        specialAniList.Add(ani);
        gameObject.SetActive(true);
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_UpLV_Ani);
        // The callback both unlists and recycles the tip, so a finished tip does not wait for the
        // Update sweep.
        ani.GetComponent<ShowTips>().CheckAni(()=> {
            specialAniList.Remove(ani);
            Pool.SetRecycleOrDestroy(ani);
        });

    }

    public void ShowFlowerChangePropAni()
    {
        GameObject ani = Data.self.uiPool.SetSpawn(flowerChangePropAni, Vector3.zero, Quaternion.identity, transform, true);
        ani.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(rectTrans.anchoredPosition3D.x, rectTrans.anchoredPosition3D.y, 0);
        specialAniList.Add(ani);
        gameObject.SetActive(true);
        // Uses the same level-up sound as ShowRoleUpLvAni.
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_UpLV_Ani);
        ani.GetComponent<ShowTips>().CheckAni(() => {
            specialAniList.Remove(ani);
            Pool.SetRecycleOrDestroy(ani);
        });

    }


    public void ShowWordTips(string word)
    {
        GameObject go = Data.self.uiPool.SetSpawn(showWordTips, Vector3.zero, Quaternion.identity, transform, true);
        go.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(rectTrans.anchoredPosition3D.x, rectTrans.anchoredPosition3D.y, 0);
        specialAniList.Add(go);
        gameObject.SetActive(true);
        // No sound here; ShowWordTips runs its own rise and fade and calls back at the end.
        go.GetComponent<ShowWordTips>().ShowWordTip(word, () => {
            specialAniList.Remove(go);
            Pool.SetRecycleOrDestroy(go);
        });
    }

    void checkRoleUpLvAni()
    {
        // Walks backwards so that removing an entry does not shift the ones still to be visited.
        for (int i = specialAniList.Count - 1; i >= 0; i--)
        {
            GameObject go = specialAniList[i];
            if (!go.transform.parent.gameObject.activeSelf)
            {
                specialAniList.Remove(go);
                Pool.SetRecycleOrDestroy(go);
            }
        }

        if(specialAniList.Count <= 0)
        {
            gameObject.SetActive(false);
        }
    }

    public void HideAll()
    {
        for (int i = specialAniList.Count - 1; i >= 0; i--)
        {
            GameObject go = specialAniList[i];
            specialAniList.Remove(go);
            Pool.SetRecycleOrDestroy(go);
        }

        if (specialAniList.Count <= 0)
        {
            gameObject.SetActive(false);
        }
    }

}
