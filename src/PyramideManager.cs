/*
 * While enabled, turns on the first child of the bacteria entry for the profile level, counted
 * from one and capped at the last entry; disabling turns it off.
 */
using UnityEngine;
using UnityEngine.UI;

public class PyramideManager : MonoBehaviour
{
    public GameObject[] bacteria;

    private int arrowNumber;

    void OnEnable()
    {
        arrowNumber = DataManager.Instance.Profile.level - 1;
        if (arrowNumber >= bacteria.Length)
            arrowNumber = bacteria.Length - 1;
        bacteria[arrowNumber].transform.GetChild(0).gameObject.SetActive(true);
    }
    void OnDisable()
    {
        bacteria[arrowNumber].transform.GetChild(0).gameObject.SetActive(false);
    }
}
