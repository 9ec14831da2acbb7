/*
 * Destroys its GameObject at start, depending on killCondition and isOBRETIXVersion().
 * killMeIfOBRETIX removes it in that version, killMeIfNotOBRETIX removes it in every other
 * version, and None keeps it.
 */
using UnityEngine;

public class obretix : MonoBehaviour {

	public enum enumkillCondition
	{
		None,
		killMeIfOBRETIX,
		killMeIfNotOBRETIX,
	}

	public enumkillCondition killCondition;

	// Use this for initialization
	void Start () {
	    if (killCondition == enumkillCondition.killMeIfOBRETIX && GlobalVariables.Instance.isOBRETIXVersion()) {
			DestroyImmediate(gameObject);
		}
		if (killCondition == enumkillCondition.killMeIfNotOBRETIX && !GlobalVariables.Instance.isOBRETIXVersion()) {
			DestroyImmediate(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
