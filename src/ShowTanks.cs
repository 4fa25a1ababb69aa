using UnityEngine;

/// <summary>
/// Holds the tank models of a settle or reward view and shows one of them.
/// </summary>
public class ShowTanks : MonoBehaviour
{
    public Transform[] uiTank;

    public void showTanks(int roleI)
    {
        for (int i = 0; i < uiTank.Length; i++)
        {
            uiTank[i].gameObject.SetActive(i == roleI);
        }
    }
}
