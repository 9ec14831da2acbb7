// Stand-in for NGUI, a third-party Unity asset that no registry serves: a small working replacement
// with only the members the game's scripts use, written from their calls.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIFont : MonoBehaviour { }

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text = "";
    public UIFont font;
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UISlicedSprite : UISprite { }

public class UIImageButton : MonoBehaviour
{
    public string normalSprite, hoverSprite, pressedSprite;
}

/// <summary>A disabled button takes no press.</summary>
public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
}

public class UIPanel : MonoBehaviour
{
    public Vector4 clipRange;
}

public class UIDraggablePanel : MonoBehaviour
{
    public bool springEnabled = true;
    public void DisableSpring() { springEnabled = false; }
}

public class UIDraggableCamera : MonoBehaviour { }

public class UIDragPanelContents : MonoBehaviour
{
    public UIDraggablePanel draggablePanel;
}

public class UIRoot : MonoBehaviour { }

public class UIAtlas : MonoBehaviour
{
    public class Sprite
    {
        public string name;
    }
    public List<Sprite> spriteList = new List<Sprite>();
}

/// <summary>Lays out its active children in cells, maxPerLine to a row (0: one row).</summary>
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200, cellHeight = 200;
    public int maxPerLine;

    public void Reposition()
    {
        int x = 0, y = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            child.localPosition = new Vector3(cellWidth * x, -cellHeight * y, child.localPosition.z);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }
    }
}

public static class NGUITools
{
    /// <summary>The camera whose culling mask holds the layer.</summary>
    public static Camera FindCameraForLayer(int layer)
    {
        return Camera.allCameras.FirstOrDefault(c => (c.cullingMask & (1 << layer)) != 0);
    }

    /// <summary>The speaker is a device: this prints the clip's name.</summary>
    public static void PlaySound(AudioClip clip, float volume = 1f, float pitch = 1f)
    {
        Debug.Log("sound: " + (clip == null ? "none" : clip.name));
    }
}
