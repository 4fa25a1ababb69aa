/*
 * Plays the star rating. showStars hides all stars, then starts one coroutine for each of the
 * first nums stars, delayed 0.1 s, 0.3 s, 0.5 s and so on. Each coroutine plays that star's sound,
 * shows the star and, 0.1 s later, spawns StarsParticle from Data's UI pool at the matching
 * particlePos.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class SettleStars : MonoBehaviour {
    public Transform[] starsTF;
    public Transform[] particlePos;
    public GameObject StarsParticle;

    void hideTransform() {
        for (int i = 0; i < starsTF.Length; i++) {
            starsTF [i].gameObject.SetActive (false);
        }
    }

    public void showStars(int nums) {
        hideTransform();
        float dTime = 0.1f;
        for (int i = 0; i < starsTF.Length; i++) {
            // A nums above the star count shows every star; zero or less shows none.
            if (i < nums) {
                StartCoroutine (showStarAni (i, dTime));
                dTime = dTime + 0.2f;
            }
        }
    }

    IEnumerator showStarAni(int index, float delaytime) {
        yield return StartCoroutine (Data.self.GameDelayTime(delaytime));
        SoundEffectMgr.self.SetPlayEffectAC (SoundEffectMgr.self.E_Settle_Star[index]);
        starsTF [index].gameObject.SetActive (true);
        StartCoroutine (showParticleStar (index,0.1f));
    }

    IEnumerator showParticleStar(int index, float delaytime) {
        yield return StartCoroutine (Data.self.GameDelayTime (delaytime));
        if (StarsParticle) {
            Data.self.uiPool.SetSpawn (StarsParticle, particlePos[index].position, Quaternion.identity, null, true);
        }
    }
}
