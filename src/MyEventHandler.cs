/*
 * Receives Android plugin callbacks and forwards them: app-of-the-day readiness goes to
 * AppOfTheDayU5, product prices go to PluginScript, and purchases go to the paid-state handling. A
 * purchase list is handled one entry at a time through Inapp_onPurchase.
 */
using UnityEngine;
using System;
using AndroidPlugin;

public class MyEventHandler : EventHandler
{
	public override void Mmusia_AppOfTheDayReady(string key) 
	{
        if(AppOfTheDayU5.Instance)
        {
			AppOfTheDayU5.Instance.AppOfTheDayReady(key);
        }
	}

	public override void Inapp_onProductDetails(System.Collections.Generic.List<Inapp.ProductDetails> data)
	{
		Debug.Log("Inapp_onProductDetails");

        foreach(Inapp.ProductDetails tmp in data)
        {
            PluginScript.Instance.retrievePrice(tmp.productId,tmp.price);
        }
	}

    public override void Inapp_onPurchaseDetails(System.Collections.Generic.List<Inapp.PurchaseDetails> data)
    {
		data.ForEach(Inapp_onPurchase);
    }

	public override void Inapp_onPurchase(Inapp.PurchaseDetails data)
	{	
		Debug.Log("Inapp_onPurchase "+data.verified+" "+ PluginScript.Instance.testInapp + " "+data.purchaseState+ " "+data.productId);

		if(data.verified == PluginScript.Instance.testInapp)
			return;

		// A purchaseState of "0" maps to no payment and "2" maps to a refund. Any other string
		// counts as bought. Only a bought state whose product id matches the configured Android
		// product marks the game as paid.
		PluginProps.InAppType inapptype = data.purchaseState=="0" ? PluginProps.InAppType.InAppNoPayment : data.purchaseState=="2" ? PluginProps.InAppType.InAppRefound : PluginProps.InAppType.InAppBuyed;
		bool valid = inapptype==PluginProps.InAppType.InAppBuyed;
		if(valid && data.productId == GlobalVariables.Instance.androidInAppPurchaseName)
		{
			GlobalVariables.Instance.PaidAndroidInApp();
			if(PluginScript.Instance!=null)
			{
				// pub is set true only for the hidePub(0) call and reset to false right after it.
				PluginScript.Instance.pub = true;
				PluginScript.Instance.hidePub(0);
				PluginScript.Instance.pub = false;
				PluginScript.Instance.track("InApp/PurchaseOK");
			}
		}
	}
}
