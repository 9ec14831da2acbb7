/*
 * Relays this object's OnClick message to AppOfTheDayU5.Instance.Clicked.
 */
using UnityEngine;

public class ClickAOTD : MonoBehaviour {

    void OnClick()
    {
        AppOfTheDayU5.Instance.Clicked();
    }
}
