/*
 * Covers the remove-ads purchase: how plugin purchase events are judged, how the paid state
 * survives a restart, and what changes in the game and the menu once it is paid. Events go through
 * the first MyEventHandler in the scene, or directly to GlobalVariables.onBuyAndroid.
 * shouldRemoveAdd is the common check throughout, and restarts reuse the data string returned by
 * Play.Start.
 */
using System.Collections.Generic;
using System.Reflection;
using AndroidPlugin;
using UnityEngine;
using Xunit;

public class PurchaseTests
{
    static Inapp.PurchaseDetails Purchase(bool verified, string state, string product)
    {
        return new Inapp.PurchaseDetails { verified = verified, purchaseState = state, productId = product };
    }

    /// <summary>
    /// The product id that counts as the remove-ads purchase comes from GlobalVariables and not
    /// from a fixed string.
    /// </summary>
    static string RemoveAds { get { return GlobalVariables.Instance.androidInAppPurchaseName; } }

    static MyEventHandler Handler()
    {
        return (MyEventHandler)Object.FindObjectsOfType(typeof(MyEventHandler))[0];
    }

    [Fact]
    public void AVerifiedPurchaseRemovesTheAdsAndIsKeptAtTheNextStart()
    {
        string data = Play.Start();
        string deal = Play.Output(() => Play.Game());
        Assert.False(GlobalVariables.Instance.shouldRemoveAdd());
        Assert.Contains("plugin: showPub", deal);
        float matchesY = Camera.main.GetComponent<MainScript>().LabelMatches.transform.localPosition.y;

        // A purchase is accepted when its verified flag is the opposite of testInapp and its state
        // is "1". The following test shows that the other combinations are ignored.
        string paid = Play.Output(() => Handler().Inapp_onPurchase(Purchase(!PluginScript.Instance.testInapp, "1", RemoveAds)));
        Assert.True(GlobalVariables.Instance.shouldRemoveAdd());
        Assert.Contains("plugin: hidePub", paid);

        Play.Restart(data);
        Assert.True(GlobalVariables.Instance.shouldRemoveAdd());
        deal = Play.Output(() => Play.Game());
        Assert.DoesNotContain("plugin: showPub", deal);
        // Once paid, the banner is no longer shown and LabelMatches sits 72 units higher than it
        // did in the first deal.
        Assert.Equal(matchesY + 72, Camera.main.GetComponent<MainScript>().LabelMatches.transform.localPosition.y);
    }

    [Fact]
    public void TestOtherProductNotBoughtAndRefundedEventsChangeNothing()
    {
        Play.Start();
        Play.Game();
        bool test = PluginScript.Instance.testInapp;
        // Only one field differs from an accepted purchase in each entry: the verified flag, the
        // product, or the state "0" or "2". None of them pays, and none logs an error.
        Handler().Inapp_onPurchaseDetails(new List<Inapp.PurchaseDetails> {
            Purchase(test, "1", RemoveAds),
            Purchase(!test, "1", "another.product"),
            Purchase(!test, "0", RemoveAds),
            Purchase(!test, "2", RemoveAds),
        });
        Assert.False(GlobalVariables.Instance.shouldRemoveAdd());
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(PluginProps.InAppType.InAppRefound)]
    [InlineData(PluginProps.InAppType.InAppFailed)]
    public void ARefundOrAFailureTakesThePurchaseBack(PluginProps.InAppType outcome)
    {
        string data = Play.Start();
        GlobalVariables.Instance.onBuyAndroid(true, PluginProps.InAppType.InAppBuyed, RemoveAds);
        Assert.True(GlobalVariables.Instance.shouldRemoveAdd());
        // Either outcome removes the paid state, and the removal is still in effect after a
        // restart.
        GlobalVariables.Instance.onBuyAndroid(false, outcome, RemoveAds);
        Assert.False(GlobalVariables.Instance.shouldRemoveAdd());
        Play.Restart(data);
        Assert.False(GlobalVariables.Instance.shouldRemoveAdd());
    }

    [Fact]
    public void OncePaidTheMenuDropsTheStoreButtonsAndRespacesTheRest()
    {
        Play.Start();
        GameObject noAds = GameObject.Find("NoAds"), restore = GameObject.Find("RestorePurchase");
        Assert.Equal(new Vector3(-175, -266, 0), GameObject.Find("AppOfDay").transform.localPosition);
        GlobalVariables.Instance.PaidAndroidInApp();
        Host.Run(0.1f);
        // Unity's overloaded equality makes destroyed objects compare equal to null, so the two
        // store buttons held from before are now gone.
        Assert.True(noAds == null && restore == null);
        // With the two buttons gone, AppOfDay moves right from x = -175 to -105, and Facebook is
        // set at 107.
        Assert.Equal(new Vector3(-105, -266, 0), GameObject.Find("AppOfDay").transform.localPosition);
        Assert.Equal(new Vector3(107, -266, 0), GameObject.Find("Facebook").transform.localPosition);
    }

    [Fact]
    public void AStoredMarkThatIsNotThePurchaseDoesNotPay()
    {
        string data = Play.Start();
        // A plain string stored under this key by hand is not taken as a purchase after the
        // restart.
        PlayerPrefs.SetString("l", "paid");
        PlayerPrefs.Save();
        Play.Restart(data);
        Assert.False(GlobalVariables.Instance.shouldRemoveAdd());
    }

    [Fact]
    public void PricesAndTheAppOfTheDayReachThePlugins()
    {
        Play.Start();
        Assert.Contains("plugin: App of the Day clicked", Play.Output(() => Play.Press("aotd")));
        Play.Game();
        Handler().Inapp_onProductDetails(new List<Inapp.ProductDetails> { new Inapp.ProductDetails { productId = RemoveAds, price = "1,99 €" } });
        // The price string is kept as given, keyed by product id in PluginScript.prices.
        Assert.Equal("1,99 €", PluginScript.Instance.prices[RemoveAds]);
        Assert.Contains("App of the Day ready key", Play.Output(() => Handler().Mmusia_AppOfTheDayReady("key")));
        // Opening the list hides the banner and closing it shows the banner again.
        Assert.Contains("plugin: hidePub", Play.Output(() => Camera.main.gameObject.SendMessage("ZALRIVIAListOpen")));
        Assert.Contains("plugin: showPub", Play.Output(() => Camera.main.gameObject.SendMessage("ZALRIVIAListClose")));
    }
}
