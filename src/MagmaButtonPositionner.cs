/*
 * Lays out a row of menu buttons at y -266. While ads are shown, six buttons sit 70 units apart
 * from -175 to +175. Once ads are removed, the no-ads and restore buttons are destroyed and the
 * other four are spread over the row. Update reruns this layout when ad removal takes effect while
 * noAds still exists. In Amazon builds it also keeps the promo, game center, restore and no-ads
 * objects inactive.
 */
using UnityEngine;

public class MagmaButtonPositionner : MonoBehaviour
{
	public bool BuildForAmazon;
	
	public GameObject appOfDay;
	public GameObject share;
	public GameObject facebook;
	public GameObject gameCenter;
	public GameObject noAds;
	public GameObject restorePurchase;
	public GameObject promo;
	
	void Start ()
	{
		if(!GlobalVariables.Instance.shouldRemoveAdd())
		{
            appOfDay.transform.localPosition = new Vector3(-175, -266, 0);
            gameCenter.transform.localPosition = new Vector3(-105, -266, 0);
            share.transform.localPosition = new Vector3(-35, -266, 0);
            facebook.transform.localPosition = new Vector3(+35, -266);
            restorePurchase.transform.localPosition = new Vector3(+105, -266);
            noAds.transform.localPosition = new Vector3(+175, -266);

		}else
		{
			// Once destroyed, these objects compare equal to null in Unity on later frames. That
			// makes the noAds check in Update fail, so the layout is not rerun every frame.
			Destroy(noAds);
			Destroy(restorePurchase);
			
			if(appOfDay!=null)
			{
                appOfDay.transform.localPosition = new Vector3(-105, -266, 0);
			}
			if(gameCenter!=null)
			{
                gameCenter.transform.localPosition = new Vector3(-32, -266, 0);
			}
			if(share!=null)
			{
                share.transform.localPosition = new Vector3(+38, -266, 0);
			}
			if(facebook!=null)
			{
				facebook.transform.localPosition = new Vector3(+107, -266);
			}
			
		}
		
		
	}
	
	public void repositionNow()
	{
		Start();	
	}
	
	void Update()
	{
		//if paid, we remove the remove ad and restore purchase button automatically.
		if(noAds!=null && GlobalVariables.Instance.shouldRemoveAdd())
		{
			repositionNow();	
		}
		
		if(BuildForAmazon)
		{
			if(promo.activeSelf)
			{
				promo.gameObject.SetActiveRecursively(false);
			}
			
			if(gameCenter.activeSelf)
			{
				gameCenter.gameObject.SetActiveRecursively(false);
			}
			
			if(restorePurchase.activeSelf)
			{
				restorePurchase.gameObject.SetActiveRecursively(false);
			}
			
			if(noAds.activeSelf)
			{
				noAds.gameObject.SetActiveRecursively(false);
			}
		}
	}

}
