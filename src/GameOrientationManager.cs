/*
 * Shows a landscape GUI root when the screen is wider than tall and a portrait root otherwise. It
 * sets this at start and again shortly after Update sees the width-to-height quotient change.
 */
using UnityEngine;
using System.Collections;

public class GameOrientationManager : MonoBehaviour
{
	public GameObject GUIBaseLandscape;
	public GameObject GUIBasePortrait;
	float ratioScreen;
	
	void Start ()
	{
		setOrientationNow();
	}

	void Update ()
	{	
		// This is integer division: 1920/1080 gives 1 and 1080/1920 gives 0, so only a change in
		// that whole quotient starts the switch.
		if(ratioScreen!=(Screen.width/Screen.height))
		{
			Debug.Log("Changement d'orientation ! : "+Screen.orientation);
			ratioScreen = (Screen.width/Screen.height);
			StartCoroutine("setOrientation");
		}	
	}
	
	IEnumerator setOrientation()
	{
		yield return new WaitForSeconds(0.01f);
		
		setOrientationNow();
	}
	
	void setOrientationNow()
	{
		ratioScreen = (Screen.width/Screen.height);
		
		if(Screen.width>Screen.height)
        {
			GUIBaseLandscape.SetActiveRecursively(true);
			GUIBasePortrait.SetActiveRecursively(false);
		}else
		{
			GUIBaseLandscape.SetActiveRecursively(false);
			GUIBasePortrait.SetActiveRecursively(true);
		}
	}
}
