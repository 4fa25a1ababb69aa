/*
 * Holds four assignable transforms; its Start and Update do nothing.
 */
using UnityEngine;
using DG.Tweening;
public class CombShow : MonoBehaviour
{
    public Transform comb0;
    public Transform comb1;
    public Transform comb2;
    public Transform comb3;

    private void Start()
    {
    }
    void Update()
    {

    }
}
