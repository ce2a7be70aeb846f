using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    /// <summary>
    /// The selection frame of each weapon cell, by weapon index.
    /// </summary>
    public GameObject[] weaponFrames;

    public void SelectWeaponFrame(int from, int to)
    {
        weaponFrames[from].SetActive(false);
        weaponFrames[to].SetActive(true);
    }
}
