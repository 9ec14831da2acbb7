using UnityEngine;

/// <summary>
/// One tile of the board. Lock lists of its coord: 0 the tiles touching its left side, 1 its right
/// side, 2 the tiles lying on it. A tile is on the board while MainScript.pieces holds it.
/// </summary>
public class TileScript : MonoBehaviour
{
    public GameObject CubeObj;
    public GameObject PlaneObj;
    public Layout.Coord coord;
    public int index;
    public bool selected = false;
    /// <summary>
    /// False once smartShuffle has given the tile its pair.
    /// </summary>
    public bool unpaired = true;

    private int tileID = -1;
    public int TileID {
        get { return tileID; }
        set {
            tileID = value;
            showFace();
        }
    }

    public bool isFree() {
        return isFree(false);
    }

    public bool isFreeSmartShuffle() {
        return isFree(true);
    }

    bool isFree(bool unpairedOnly) {
        if (anyLeft(coord.locks[2], unpairedOnly)) {
            return false;
        }
        return !anyLeft(coord.locks[0], unpairedOnly) || !anyLeft(coord.locks[1], unpairedOnly);
    }

    bool anyLeft(Layout.Lock l, bool unpairedOnly) {
        for (int j = 0; j < l.count; j++) {
            GameObject other = MainScript.pieces[l.tiles[j]];
            if (other != null && (!unpairedOnly || other.GetComponent<TileScript>().unpaired)) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Seasons (35..38) match each other, and so do flowers (39..42).
    /// </summary>
    public bool equal(TileScript other) {
        if (TileID == other.TileID) {
            return true;
        }
        if (TileID >= 35 && TileID <= 38 && other.TileID >= 35 && other.TileID <= 38) {
            return true;
        }
        return TileID >= 39 && TileID <= 42 && other.TileID >= 39 && other.TileID <= 42;
    }

    public void selectMe() {
        selected = true;
        CubeObj.GetComponent<Renderer>().material = GlobalVariables.Instance.CubeRedMat;
        PlaneObj.GetComponent<Renderer>().material = GlobalVariables.Instance.PlaneRedMat;
    }

    public void unselectMe() {
        selected = false;
        CubeObj.GetComponent<Renderer>().material = GlobalVariables.Instance.CubeBaseMat;
        PlaneObj.GetComponent<Renderer>().material = GlobalVariables.Instance.PlaneBaseMat;
    }

    public void updateMaterial() {
        unselectMe();
        showFace();
    }

    /// <summary>
    /// The face is the TileID's cell of the set's 6 x 8 tile sheet, set in the plane's UVs, so it
    /// stays whichever material the plane gets.
    /// </summary>
    void showFace() {
        if (PlaneObj == null || tileID < 1) {
            return;
        }
        float u = ((tileID - 1) % 6) / 6f;
        float v = ((tileID - 1) / 6) / 8f;
        PlaneObj.GetComponent<MeshFilter>().mesh.uv = new Vector2[] {
            new Vector2(u, v), new Vector2(u + 1 / 6f, v), new Vector2(u, v + 1 / 8f), new Vector2(u + 1 / 6f, v + 1 / 8f)
        };
    }
}
