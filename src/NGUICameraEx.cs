using UnityEngine;

public class NGUICameraEx : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// Fits the orthographic size so the long side scales against a 5:3, 800-unit base. At
		// 1920x1080, the ratio is 1.778, giving 800/1920 × (1.778/1.667) ≈ 0.444. At 800x480, the
		// result is exactly 1.
		float baseratio = 5f/3;
		float baseresize = 800f;
		
        float ratio = 1f;
        float ratio1 = 1f;
        float ratio2 = 1f;
		
        if(Screen.width>Screen.height)
        {
           ratio = baseratio;
           ratio1 = Screen.width/(float)Screen.height;
		   ratio2 = ((baseresize/((float)Screen.width))*(ratio1/ratio));
	    }
		else
		{
           ratio = baseratio;
		   ratio1 = Screen.height/(float)Screen.width;
		   ratio2 = ((baseresize/((float)Screen.height))*(ratio1/ratio));
		}
        GetComponent<Camera>().orthographicSize = ratio2;
	}
	
	
	// Update is called once per frame
	void Update ()
	{

	
	}
}
