/*
 * Starts loading the pending scene index asynchronously and resets it to -1, or loads scenes[1]
 * when nothing is pending.
 */
using UnityEngine;

public class CameraLoadingScene : MonoBehaviour {

	void Start () {
		if (GlobalVariables.Instance.currentLoadingScene != -1) {
			Application.LoadLevelAsync(GlobalVariables.Instance.scenes [GlobalVariables.Instance.currentLoadingScene]);
			GlobalVariables.Instance.currentLoadingScene = -1;
		} else {
			Application.LoadLevelAsync(GlobalVariables.Instance.scenes [1]);
		}
	}

	void Update () {
	
	}
}
