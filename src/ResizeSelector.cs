/*
 * Narrows Selector to 0.7 width and the GridSelector clip width to 500 in portrait, and uses 1 and
 * 700 in landscape. It rechecks whenever Screen.orientation differs from the value stored at the
 * last run.
 */
using UnityEngine;

public class ResizeSelector : MonoBehaviour {

	public UIPanel Selector;
	public UIPanel GridSelector;
	public UIGrid Grid;

	private ScreenOrientation orientation;

	void Awake(){
		setOrientation();
	}

	void Update () {
		if (Screen.orientation != orientation ){
			setOrientation();
		}
	}

	private void setOrientation(){
		if (Screen.width < Screen.height) {
			Selector.transform.localScale = new Vector3(0.7f, 1f, 1f);
			var range = GridSelector.clipRange;
			range.z = 500f;
			GridSelector.clipRange = range;
		} else {
			Selector.transform.localScale = new Vector3(1f, 1f, 1f);
			var range = GridSelector.clipRange;
			range.z = 700f;
			GridSelector.clipRange = range;
		}
		orientation = Screen.orientation;
	}
}
