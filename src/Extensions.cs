/*
 * Declares ad placement, ad provider and purchase-outcome enums, plus serializable records that
 * pair store or ad identifiers with their settings for each platform.
 */
using UnityEngine;
using System;


public enum AdPos
{
    /// <summary>
    /// Each value is a distinct power of two, so positions can be combined with bitwise OR, for
    /// example LEFT | TOP gives 3.
    /// </summary>
    LEFT = 1,
    TOP = 2,
    RIGHT = 4,
    BOTTOM = 8,
    CENTER_VERTICAL = 0x10,
    CENTER_HORIZONTAL = 0x20,
    CENTER = 64
}

public enum AdProvider
{
    NONE,
    DEBUG,
    ADMOBMEDIATION,
    MOPUB
}

public  enum AdType
{
    BANNER = 1,
    SQUARE = 2,
    LEADERBOARD = 3,
    LARGEBANNER = 4,
    SMARTBANNER = 5
}

public class PluginProps
{
public enum InAppType : int
{
	InAppNoPayment = 0,
	InAppNoWantToBuy = 1,
	InAppWantToBuy = 2,
	InAppFailed = 3,
	InAppRestored = 4,
	InAppRestoredFailed = 5,
	InAppBuyed = 6,
	InAppRefound = 7

}
}

/// <summary>
/// Being serializable with public fields, Unity can save these records and edit them in the
/// Inspector.
/// </summary>
[System.Serializable]
public class Pub{

	public string identifier;
	public bool isiPad;
	public AdType type;
	public AdPos posX;
	public AdPos posY;
}

[System.Serializable]
public class PubAndroid{
	
	public string identifier;
	public AdProvider provider;
	public AdType type;
	public AdPos posX;
	public AdPos posY;
}

[System.Serializable]
public class Achievement{
	public string idIOS;
	public string idAndroid;
}

[System.Serializable]
public class Leaderboard{
	public string idIOS;
	public string idAndroid;
}

[System.Serializable]
public class InApp{
	public string identifier;
	public string price;
}
