/*
 * Switches the table-selection view between landscape and portrait layouts: camera aspects, the
 * clipped panel's range, tile scale, scrollbar background width and grid cell layout.
 * setOrientation runs in Awake and Start, from Update whenever the width-to-height ratio changes,
 * and from MainHomeCamera when table selection opens.
 */
using UnityEngine;

public class ResizeGridSelection : MonoBehaviour {

	public GameObject UISlicedSprite;
	public GameObject UITiledSprite; 
	public UIRoot UISelectTableUIV2;
	public UIPanel UIPanelClipped;
	public UIGrid grid;
	public GameObject windowRoot;
    public GameObject scrollBar;
    public GameObject BackgroundScrollbar;
	/// <summary>
	/// The ratio used by the last setOrientation call, which Update compares with the current
	/// screen.
	/// </summary>
	private float ratioScreen;

	void Awake(){
		setOrientation();
	}

	void Start () {
		setOrientation();
		UIPanelClipped.GetComponent<UIDraggablePanel>().DisableSpring();
	}

	void Update(){
		if (ratioScreen != (float)Screen.width / Screen.height) {
			ratioScreen = (float)Screen.width / Screen.height;
			setOrientation();
		}
	}
	
	public void setOrientation(){

		//camera
		if (Screen.width > Screen.height) {
			foreach ( Camera c in Camera.allCameras){
				// Every camera except the main one and those tagged HomeCam gets a fixed 5:3
				// aspect, or 3:5 in portrait. The main camera gets the real ratio, for example
				// 1920 / 1080 ≈ 1.78.
				if (c != Camera.main && c.tag != "HomeCam"){
					c.aspect = 5f/3f;  //1.6666666f
				}
			}
			Camera.main.aspect = (float)Screen.width / Screen.height;
		} else {
			foreach ( Camera c in Camera.allCameras){
				if (c != Camera.main && c.tag != "HomeCam"){
					c.aspect = 3f/5f;  //0.6f
				}
			}
			Camera.main.aspect = (float)Screen.width / Screen.height;
		}
		
		if (Screen.width > Screen.height) {
			UIPanelClipped.transform.localPosition = new Vector3(0,UIPanelClipped.transform.localPosition.y,UIPanelClipped.transform.localPosition.z);
			UIPanelClipped.clipRange = new Vector4 (400.0f, 6.786255f, 740.0f, 320.0f);
			// FindGameObjectsWithTag returns only active objects, so tiles that are inactive at
			// this moment keep their old scale.
			GameObject[] tablesViewGrid  = GameObject.FindGameObjectsWithTag("ItemTableSelectionViewGrid");
			for (int i = 0; i < tablesViewGrid.Length; i++) {
				tablesViewGrid[i].transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
			}
            BackgroundScrollbar.transform.localScale = new Vector3(720f,30.0f,0f);
			grid.transform.localPosition = new Vector3 (116.02f, 81f, grid.transform.localPosition.z);
			grid.cellWidth = 150f;
			grid.cellHeight = 150f;
			// Landscape uses 150-unit cells with maxPerLine 2. Portrait uses 100×110 cells with
			// maxPerLine 3 and half-size tiles.
			grid.maxPerLine = 2;
			grid.Reposition();
		} else {
			UIPanelClipped.transform.localPosition = new Vector3(0,UIPanelClipped.transform.localPosition.y,UIPanelClipped.transform.localPosition.z);
			UIPanelClipped.clipRange = new Vector4 (145f, 20f, 280f, 360f);
			GameObject[] tablesViewGrid  = GameObject.FindGameObjectsWithTag("ItemTableSelectionViewGrid");
			for (int i = 0; i < tablesViewGrid.Length; i++) {
				tablesViewGrid[i].transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
			}
            BackgroundScrollbar.transform.localScale = new Vector3(220f, 30.0f, 0f);
			grid.transform.localPosition = new Vector3 (grid.transform.localPosition.x, 140f, grid.transform.localPosition.z);
			grid.cellWidth = 100f;
			grid.cellHeight = 110f;
			grid.maxPerLine = 3;
			grid.Reposition();
		}
		// Stored after every run, including the calls from Awake and Start, so Update does not run
		// it again until the ratio changes.
		ratioScreen = (float)Screen.width / Screen.height;
	}
}
