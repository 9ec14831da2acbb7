/*
 * After the first frame ends, fits every camera not on layer 10 to a 16:9 viewport centred on
 * screen, using the last entry of Screen.resolutions as the window aspect.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// It also runs in the editor, so camera rects change outside play mode.
/// </summary>
[ExecuteInEditMode ()]
public class RatioFix : MonoBehaviour
{

    Resolution[] resolutions;

    void Start()
    {
        StartCoroutine("Do");
    }

    IEnumerator Do()
    {
        yield return new WaitForEndOfFrame();
        resolutions = Screen.resolutions;

        float targetaspect = 16.0f / 9.0f;

        float windowaspect = (float)resolutions[resolutions.Length - 1].width / resolutions[resolutions.Length - 1].height;
        float scaleheight = windowaspect / targetaspect;
        Camera[] camArray = FindObjectsOfType(typeof(Camera)) as Camera[];

        foreach (Camera camera in camArray)
        {
            if(camera.gameObject.layer == 10)
                continue;

            // At 4:3, scaleheight is 1.333/1.778 = 0.75, so the rect gets height 0.75 and y 0.125,
            // leaving bars at top and bottom. When the aspect is wider than 16:9, the width
            // shrinks instead.
            if (scaleheight < 1.0f)
            {
                Rect rect = camera.rect;
                rect.width = 1.0f;
                rect.height = scaleheight;
                rect.x = 0;
                rect.y = (1.0f - scaleheight) / 2.0f;
                camera.rect = rect;
            }
            else
            { 
                float scalewidth = 1.0f / scaleheight;
                Rect rect = camera.rect;
                rect.width = scalewidth;
                rect.height = 1.0f;
                rect.x = (1.0f - scalewidth) / 2.0f;
                rect.y = 0;
                camera.rect = rect;
            }
        }
    }
}
