/*
 * Sets the orthographic camera size from the screen's long side and its long-to-short ratio,
 * compared with a 5:3 base.
 */
using UnityEngine;

public class NGUICameraEx : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		float baseratio = 5f/3;
		float baseresize = 800f;
		
        float screenRatio = 1f;
        float size = 1f;
		
        if(Screen.width>Screen.height)
        {
           screenRatio = Screen.width/(float)Screen.height;
		   // For 1920x1080, the ratio is 1.778, so the size is 800/1920 × 1.778/1.667 ≈ 0.444.
		   size = ((baseresize/Screen.width)*(screenRatio/baseratio));
	    }
		else
		{
		   screenRatio = Screen.height/(float)Screen.width;
		   size = ((baseresize/Screen.height)*(screenRatio/baseratio));
		}
        GetComponent<Camera>().orthographicSize = size;
	}
	
	
	// Update is called once per frame
	void Update ()
	{

	
	}
}
