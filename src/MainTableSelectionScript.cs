/*
 * Fills grid with one tile per atlas sprite, names each tile after its sprite without the .mhx or
 * .mha extension, and then lays the grid out. Unlike MainHomeCamera, it skips no sprite, keeps
 * scale 1, and never calls setItem, so each lower label keeps its prefab text.
 */
using UnityEngine;

public class MainTableSelectionScript : MonoBehaviour
{

    public UIGrid grid;
    public GameObject prefabItemTableSelection;

    public UIAtlas atlas;

    void Start()
    {
        //fill tableselectiongrid
        for (int i = 0; i < atlas.spriteList.Count; i++)
        {
            GameObject newTableSelection = Instantiate(prefabItemTableSelection) as GameObject;
            ItemGrid itemGridScript = newTableSelection.GetComponent<ItemGrid>();
            itemGridScript.UISlicedSprite.GetComponent<UISlicedSprite>().spriteName = atlas.spriteList[i].name;
            newTableSelection.transform.parent = grid.transform;
            newTableSelection.transform.localScale = new Vector3(1, 1, 1);
            newTableSelection.transform.localPosition = new Vector3(135 * (i + 1), 0, 0);
            itemGridScript.TableName = atlas.spriteList[i].name.Replace(".mhx", string.Empty).Replace(".mha", string.Empty);
        }
        grid.Reposition();
    }

    void Update()
    {
    }
}
