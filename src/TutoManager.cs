using UnityEngine;

/// <summary>
/// The tutorial's pages, shown from the first. MainScript.hideTuto closes it.
/// </summary>
public class TutoManager : MonoBehaviour
{
    public static TutoManager instance;
    public GameObject[] pages;

    void Awake() {
        instance = this;
    }

    public void initTuto() {
        for (int i = 0; i < pages.Length; i++) {
            pages[i].SetActive(i == 0);
        }
    }
}
