// Stand-ins for the maker's own plugins (ads, analytics, achievements and leaderboards, sign-in,
// rating, billing, cross-promotion). They are not rebuilt: each call prints what it was asked, and
// the billing stand-in answers unpaid. Only a test's own call can report a purchase.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PluginScript : MonoBehaviour
{
    public enum AchievementID
    {
        ACHIEVEMENTID_NOHINT_ACHIEVEMENT = 11,
        ACHIEVEMENTID_NORESHUFFLE = 12,
        ACHIEVEMENTID_NOUNDOS = 13,
    }

    static PluginScript instance;
    public bool pub;
    public bool testInapp;
    public readonly Dictionary<string, string> prices = new Dictionary<string, string>();

    /// <summary>Always there: made, and kept across scenes, on first use.</summary>
    public static PluginScript Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("PluginScript");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<PluginScript>();
            }
            return instance;
        }
    }

    void Awake()
    {
        if (instance == null) instance = this;
    }

    static void Say(string what) { Debug.Log("plugin: " + what); }

    public void showPub(int type, int posX, int posY) { Say("showPub " + type); }
    public void hidePub(int type) { Say("hidePub " + type); }
    public void track(string what) { Say("track " + what); }
    public void GPGSLogin() { Say("GPGSLogin"); }
    public void showPromo() { Say("showPromo"); }
    public void startAsk4Rate() { Say("startAsk4Rate"); }
    public void showAsk4Rate() { Say("showAsk4Rate"); }
    public void submitAchievement(int id) { Say("submitAchievement " + id); }
    public void submitAchievement(AchievementID id) { Say("submitAchievement " + id); }
    public void submitAchievementIncrement(int id, int count) { Say("submitAchievementIncrement " + id + " " + count); }
    public void submitScore(int board, int score) { Say("submitScore " + board + " " + score); }
    public void retrievePrice(string productId, string price)
    {
        prices[productId] = price;
        Say("retrievePrice " + productId + " " + price);
    }
}

/// <summary>The plugin's handler base: the game overrides what it listens to.</summary>
public class EventHandler : MonoBehaviour
{
    public virtual void Mmusia_AppOfTheDayReady(string key) { }
    public virtual void Inapp_onProductDetails(List<AndroidPlugin.Inapp.ProductDetails> data) { }
    public virtual void Inapp_onPurchaseDetails(List<AndroidPlugin.Inapp.PurchaseDetails> data) { }
    public virtual void Inapp_onPurchase(AndroidPlugin.Inapp.PurchaseDetails data) { }
}

public class AppOfTheDayU5 : MonoBehaviour
{
    public static AppOfTheDayU5 Instance { get; private set; }

    void Awake() { Instance = this; }

    public void Clicked() { Debug.Log("plugin: App of the Day clicked"); }
    public void AppOfTheDayReady(string key) { Debug.Log("plugin: App of the Day ready " + key); }
}

namespace AndroidPlugin
{
    public static class Inapp
    {
        public class ProductDetails
        {
            public string productId;
            public string price;
        }

        public class PurchaseDetails
        {
            public bool verified;
            public string purchaseState;
            public string productId;
        }

        /// <summary>No store here: it reports no purchase.</summary>
        public static void loadProductDetails() { Debug.Log("plugin: loadProductDetails: no store, no purchase"); }
    }

    /// <summary>Encodes the stored purchase mark; dkryp undoes kryp and gives "" for anything else.</summary>
    public static class Core
    {
        const string Mark = "mark:";

        public static string kryp(string s)
        {
            return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(Mark + s));
        }

        public static string dkryp(string s)
        {
            try
            {
                string plain = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(s));
                return plain.StartsWith(Mark) ? plain.Substring(Mark.Length) : string.Empty;
            }
            catch (FormatException) { return string.Empty; }
        }
    }
}
