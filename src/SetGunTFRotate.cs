/*
 * Finds the Biont on this object or a parent, then checks its animator state each frame.
 */
using UnityEngine;

public class SetGunTFRotate : MonoBehaviour
{
    Biont myBiont;

    private void Awake()
    {
        myBiont = GetComponentInParent<Biont>();
    }
    void Start()
    {

    }

    void Update()
    {
        if (myBiont.curAnimatorStateInfo.IsName("Attack"))
        {
        }
    }
}
