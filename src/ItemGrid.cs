/*
 * A table tile in the selection grid. Setting TableName shows the name in upper case, setItem
 * fills the lower label with the table's best time, and a tap stores the table and switches
 * scenes.
 */
using UnityEngine;

public class ItemGrid : MonoBehaviour {

	public GameObject UILabelTableName;
	public GameObject UILabelNew;
	public GameObject UILabelUnder;
	public GameObject UISlicedSprite;

	private string _tableName;
	public string TableName { 
		get {return _tableName;}
		set {
			_tableName = value; 
			UILabelTableName.GetComponent<UILabel>().text = _tableName.ToUpperInvariant(); 
		} 
	}

	void Start () {
	}

	void Update () {
	}

	/// <summary>
	/// A tap on the item plays its table: through the Loading scene, as MainScript goes back.
	/// </summary>
	void OnClick(){
		GlobalVariables.Instance.TableToLoad = _tableName;
		// Index 2 is picked up by CameraLoadingScene.Start, which loads scenes[2] asynchronously
		// and then clears the index.
		GlobalVariables.Instance.currentLoadingScene = 2;
		Application.LoadLevel(GlobalVariables.Instance.scenes[0]);
	}

	public void setItem(){
        // This reads _tableName, so TableName must be set before this is called.
        float t = Common.getBestTimeTable(_tableName);
		if (t == 0f) {
			UILabelUnder.GetComponent<UILabel>().text = string.Empty;
		} else {
			// The label's current text serves as the format string, so its {0} placeholder
			// receives the formatted time. A best time of exactly 0 blanks the label instead.
			UILabelUnder.GetComponent<UILabel>().text = string.Format(UILabelUnder.GetComponent<UILabel>().text, Common.FormatSeconds(t, false));
		}
	}

}
