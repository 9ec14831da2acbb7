/*
 * Lazily created singleton holding game-wide settings: scene names by index, cell materials, the
 * table and difficulty to start with, the sound flag and the remove-ads purchase state. Creating
 * the instance restores purchase state from the "l" PlayerPrefs entry through checkL, asks the
 * Android plugin to load product details and reads the saved sound setting. Purchase events go
 * through onBuyAndroid into PaidAndroidInApp or RefundedAndroidInApp. These set the static paid
 * flag, write it with setL and re-derive removeAdd with checkL, and shouldRemoveAdd reports the
 * result.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GlobalVariables
{
	public bool isOBRETIXVersion()
	{
		return false;
	}

    //List all scene use in the game
    public Dictionary<int, string> scenes = new Dictionary<int, string>()
    
    {
        {0, "Loading"},
        {1, "Home"},
        {2, "Game"}
    };

    //Material use in the cell
    public Material CubeBaseMat;
    public Material CubeRedMat;
    public Material CubeGrayMat;
    public Material CubeHintMat;

    public Material PlaneBaseMat;
    public Material PlaneRedMat;
    public Material PlaneGrayMat;
    public Material PlaneHintMat;

    public String TableToLoad = "all fours"; // default value is all fours

    public bool HomeSelectTableDirect = false;
    public bool HomeSelectDifficultyDirect = false;


    public int currentLoadingScene = -1;
    public string iosInAppPurchaseName = "com.renrivan.game.Mahjong2.RemoveAds";
    public string androidInAppPurchaseName = "com.renrivan.game.mahjong2.removeads";
    public string wp8InAppPurchaseName = "com.renrivan.game.Mahjong2.RemoveAd.InApp";

    public bool soundActivated = true;

    #region Enum
    public enum enumDifficulty
    {
        Easy,
        Medium,
        Hard,
    }

    #endregion

    #region Variable
    public enumDifficulty currentDifficulty;
    #endregion

    #region Singleton

    /// <summary>
    /// Static and shared: paid is written by the Paid and Refunded methods, while removeAdd is
    /// written only by checkL and read by shouldRemoveAdd.
    /// </summary>
    private static bool paid = false;
    private static bool removeAdd = false;

    private static GlobalVariables instance = null;

    public static GlobalVariables Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GlobalVariables();

                // Instance is re-entered here but returns straight away, since instance was
                // assigned on the line above, so no second object is made.
                Instance.iosInAppPurchaseName = "com.renrivan.game.Mahjong2.RemoveAds";
                Instance.wp8InAppPurchaseName = "com.renrivan.game.Mahjong2.RemoveAd.InApp";
                instance.checkL();
                AndroidPlugin.Inapp.loadProductDetails();

				// Defaults to 1, so sound is on until saveSound has stored 0.
				int soundEnabled = PlayerPrefs.GetInt ("sound" , 1);
				if(soundEnabled == 1){
					instance.soundActivated = true;
				}else{
					instance.soundActivated = false;
				}
			
            }

            return instance;
        }
    }
    #endregion

    //Tech
    private string Encrypt(string strIn, string strKey)
    {
        string buffOut = string.Empty;

        for (int i = 0; i < strIn.Length; i++)
        {
            // Each character is XORed with the key character at the same position modulo the key
            // length and written as four decimal digits: 'A' (65) with key '1' (49) gives 112,
            // written "0112".
            buffOut += string.Format("{0:0000}", (strIn[i] ^ strKey[i % strKey.Length]));
        }

        return buffOut;
    }

    private string Decrypt(string strIn, string strKey)
    {
        string buffOut = string.Empty;

        for (int i = 0; i < strIn.Length; i += 4)
        {
            // Reads back one four-digit group per character; Convert.ToByte throws on any group
            // above 255.
            byte us = Convert.ToByte(strIn.Substring(i, 4));
            buffOut += ((char)(us ^ strKey[(i / 4) % strKey.Length]));
        }

        return buffOut;
    }

    public static string getMagicKey()
    {
        string key = PlayerPrefs.GetString("sesame", string.Empty);
        if (key == string.Empty)
        {
            // Random.Range with ints excludes the upper bound, giving a seven-digit value from
            // 1000000 to 1999999; it is generated once and then reused from PlayerPrefs.
            key = UnityEngine.Random.Range(1000000, 2000000).ToString();
            PlayerPrefs.SetString("sesame", key);
            PlayerPrefs.Save();
        }
        return key;
    }

    public void onBuyAndroid(bool buy, PluginProps.InAppType type, string idInApp)
    {
        // Only events for the Android product name are handled; failure and refund both clear the
        // purchase through RefundedAndroidInApp.
        if (type == PluginProps.InAppType.InAppBuyed && idInApp == androidInAppPurchaseName)
        {
            instance.PaidAndroidInApp();

            if (PluginScript.Instance != null)
            {
                // pub is set true only around the hidePub(0) call and cleared right after it.
                PluginScript.Instance.pub = true;
                PluginScript.Instance.hidePub(0);
                PluginScript.Instance.pub = false;
                PluginScript.Instance.track("InApp/PurchaseOK");
            }

        }
        else if (type == PluginProps.InAppType.InAppFailed && idInApp == androidInAppPurchaseName)
        {
            instance.RefundedAndroidInApp();
            PluginScript.Instance.track("InApp/PurchaseFailed");
        }
        else if (type == PluginProps.InAppType.InAppRefound && idInApp == androidInAppPurchaseName)
        {
            instance.RefundedAndroidInApp();
            PluginScript.Instance.track("InApp/PurchaseRefunded");
        }
    }

    public void setL()
    {
        if (paid)
        {			
            // Stores getK of the Android product name for both platforms, so checkL compares
            // against that same name whichever purchase path set paid.
            PlayerPrefs.SetString("l", getK(androidInAppPurchaseName));
        }
        else
        {
            PlayerPrefs.SetString("l", string.Empty);
        }

        PlayerPrefs.Save();
    }
    public void checkL()
    {
        string k = PlayerPrefs.GetString("l", string.Empty);
        // A non-empty entry turns ads off only if getDK of it equals the Android product name; an
        // empty entry turns removeAdd off.
        if (k != string.Empty)
        {
                        if(getDK(k) == androidInAppPurchaseName)
            {
            
               paid = true;
                removeAdd = true;
            
            }
        }
        else
        {
            removeAdd = false;
        }
    }

    public void PaidAndroidInApp()
    {
        paid = true;
        // setL must run before checkL, because checkL derives removeAdd from the value setL has
        // just saved.
        setL();
        checkL();
    }

    public void PaidIOSInApp()
    {
        paid = true;
        setL();
        checkL();
    }

    public void RefundedAndroidInApp()
    {
        paid = false;
        setL();
        checkL();
    }

    public  bool shouldRemoveAdd()
    {
        return removeAdd;
    }

	public  void saveSound(){
		if (instance.soundActivated) {
			PlayerPrefs.SetInt ("sound", 1);
		} else {
			PlayerPrefs.SetInt ("sound", 0);		
		}
		PlayerPrefs.Save ();
	}


    public void changeSound(bool updateVar)
    {
        // The branch follows the flag's value on entry: the buttons get sound_off whenever sound
        // was on at entry, and the flag flips only when updateVar is true. Camera.main must carry
        // a MainScript with both sound buttons, each with a Background child sprite.
        if (Instance.soundActivated)
        {

            if (updateVar)
            {
                Instance.soundActivated = false;
            }
            UnityEngine.Camera.main.GetComponent<MainScript>().buttonSoundLandscape.GetComponent<UIImageButton>().normalSprite = "sound_off";
            UnityEngine.Camera.main.GetComponent<MainScript>().buttonSoundLandscape.GetComponent<UIImageButton>().hoverSprite = "sound_off";
            UnityEngine.Camera.main.GetComponent<MainScript>().buttonSoundLandscape.GetComponent<UIImageButton>().pressedSprite = "sound_off";

            UnityEngine.Camera.main.GetComponent<MainScript>().buttonSoundPortrait.GetComponent<UIImageButton>().normalSprite = "sound_off";
            UnityEngine.Camera.main.GetComponent<MainScript>().buttonSoundPortrait.GetComponent<UIImageButton>().hoverSprite = "sound_off";
            UnityEngine.Camera.main.GetComponent<MainScript>().buttonSoundPortrait.GetComponent<UIImageButton>().pressedSprite = "sound_off";
            UnityEngine.Camera.main.GetComponent<MainScript>().buttonSoundLandscape.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "sound_off";
            UnityEngine.Camera.main.GetComponent<MainScript>().buttonSoundPortrait.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "sound_off";
        }
        else
        {
            if (updateVar)
            {
               Instance.soundActivated = true;
            }
            UnityEngine.Camera.main.GetComponent<MainScript>().buttonSoundLandscape.GetComponent<UIImageButton>().normalSprite = "sound_on";
            UnityEngine.Camera.main.GetComponent<MainScript>().buttonSoundLandscape.GetComponent<UIImageButton>().hoverSprite = "sound_on";
            UnityEngine.Camera.main.GetComponent<MainScript>().buttonSoundLandscape.GetComponent<UIImageButton>().pressedSprite = "sound_on";

            UnityEngine.Camera.main.GetComponent<MainScript>().buttonSoundPortrait.GetComponent<UIImageButton>().normalSprite = "sound_on";
            UnityEngine.Camera.main.GetComponent<MainScript>().buttonSoundPortrait.GetComponent<UIImageButton>().hoverSprite = "sound_on";
            UnityEngine.Camera.main.GetComponent<MainScript>().buttonSoundPortrait.GetComponent<UIImageButton>().pressedSprite = "sound_on";
            UnityEngine.Camera.main.GetComponent<MainScript>().buttonSoundLandscape.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "sound_on";
            UnityEngine.Camera.main.GetComponent<MainScript>().buttonSoundPortrait.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "sound_on";
        }
        // Saves the flag, changed or not, so the next Instance creation reads it back.
        Instance.saveSound();
    }

    public string getK(string str)
    {
        // Passes the string through AndroidPlugin.Core.kryp; getDK below is the matching call used
        // by checkL.
        return AndroidPlugin.Core.kryp(str);
    }

    public string getDK(string str)
    {
        return AndroidPlugin.Core.dkryp(str);
    }


}
