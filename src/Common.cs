/*
 * Static helpers shared across the game: mouse-ray picking against a camera, number and time
 * formatting, scaling of GUITexture elements from a 320x480 reference layout, and persistence of
 * launch, win, loss and best-time counters in PlayerPrefs. The win and loss counters also feed the
 * plugin's achievements, score board and rate prompt, so addGameWonCount and addGameLostCount are
 * the calls to make after a finished game rather than writing those keys directly. Most setters
 * call PlayerPrefs.Save right away.
 */
using UnityEngine;
using Ionic.Zip;
using System;

public class Common
{
    #region Field
    public static int localWin10 = -1;
    public static int localWin50 = -1;
    public static int localWin100 = -1;
    public static int localWin200 = -1;
    public static int localWin500 = -1;
    public static int localWin1000 = -1;
    public static int localLost10 = -1;
    public static int localLost50 = -1;
    public static int localLost100 = -1;
    #endregion

    #region Methods
    /// <summary>
    /// Returns the GameObject of the first collider under the mouse on the frame Fire1 is released,
    /// or null if the camera is inactive, the pointer lies outside the camera's viewport rectangle,
    /// or nothing is hit; on other frames it returns null.
    /// </summary>
    public static GameObject GetClickedItem(Camera camera)
    {
        if (Input.GetButtonUp("Fire1"))
        {
            if (!camera.gameObject.active)
                return null;

            Vector3 ms = Input.mousePosition;

            if (!camera.pixelRect.Contains(ms))
                return null;

            RaycastHit hit;
            Ray ray = camera.ScreenPointToRay(ms);
            if (Physics.Raycast(ray, out hit))
            {                
                return hit.collider.gameObject;
            }
            else
                return null;

        }

        return null;
    }

    /// <summary>
    /// Same test as GetClickedItem, but it fires on the frame Fire1 is pressed.
    /// </summary>
    public static GameObject GetClickedItemDown(Camera camera)
    {
        if (Input.GetButtonDown("Fire1"))
        {
            if (!camera.gameObject.active)
                return null;

            Vector3 ms = Input.mousePosition;

            if (!camera.pixelRect.Contains(ms))
                return null;

            RaycastHit hit;
            Ray ray = camera.ScreenPointToRay(ms);
            if (Physics.Raycast(ray, out hit))
            {
                
                return hit.collider.gameObject;
            }
            else
                return null;

        }

        return null;
    }

    /// <summary>
    /// Hover pick with no button or camera-active check, so it can be polled every frame.
    /// </summary>
    public static GameObject GetClickedItemOnMouse(Camera camera)
    {
            Vector3 ms = Input.mousePosition;

            if (!camera.pixelRect.Contains(ms))
                return null;

            RaycastHit hit;
            Ray ray = camera.ScreenPointToRay(ms);
            if (Physics.Raycast(ray, out hit))
            {

                return hit.collider.gameObject;
            }
            else
                return null;

    }

    /// <summary>
    /// Like GetClickedItem but returns the top of the hit object's hierarchy, so a click on any
    /// child part yields the same root.
    /// </summary>
    public static GameObject GetClickedItemRoot(Camera camera)
    {
        if (Input.GetButtonUp("Fire1"))
        {
            if (!camera.gameObject.active)
                return null;

            Vector3 ms = Input.mousePosition;

            if (!camera.pixelRect.Contains(ms))
                return null;

            RaycastHit hit;
            Ray ray = camera.ScreenPointToRay(ms);
            if (Physics.Raycast(ray, out hit))
            {
                return hit.transform.root.gameObject;
            }
            else
                return null;          
            
        }

        return null;
    }

    /// <summary>
    /// Left-pads with zeros to three digits: 7 gives "007", 42 gives "042"; a number with more
    /// digits than the pad makes Substring get a negative length and throw.
    /// </summary>
    public static string int2String000(int num)
    {
        string zero = "000";
        string add = num + "";
        return zero.Substring(0, zero.Length - add.Length) + add;
    }

    public static string int2String0000(int num)
    {
        string zero = "0000";
        string add = num + "";
        return zero.Substring(0, zero.Length - add.Length) + add;
    }

    /// <summary>
    /// Multiplies the inset's size and position by the ratio of the current screen to 320x480,
    /// truncating each to whole pixels: on 640x960 a 50x30 inset becomes 100x60.
    /// </summary>
    public static void scaleGuiTexture(GUITexture guiTexture)
    {
	float width = (float)Screen.width / 320;
        float height = (float)Screen.height / 480;        
        Rect rect = guiTexture.pixelInset;

        rect.width = (int)(rect.width * width);
        rect.height = (int)(rect.height * height);

        rect.x = (int)(rect.x * width);
        rect.y = (int)(rect.y * height);

        guiTexture.pixelInset = rect;

    }

    public static void GUIPositionScale(GUITexture guiTexture)
    {        
        // Elements at y == 1 stay in place; others have y divided by the screen aspect over 2/3,
        // e.g. 768x1024 gives 0.75 / 0.6666667 = 1.125, moving y from 0.9 to 0.8.
        if (guiTexture.transform.position.y != 1)
        {
            float currentRatio = (float)Screen.width / Screen.height;
	    float offsetratio = currentRatio / 0.6666667f;
            
            Vector3 newpos = new Vector3(guiTexture.transform.position.x, guiTexture.transform.position.y / offsetratio, guiTexture.transform.position.z);

            guiTexture.transform.position = newpos;
        }
    }

    public static string FormatSeconds(float elapsed, bool withMilisec = false)
    {
        // Works in whole hundredths, truncated: 125.5 s gives d = 12550, minutes 2, seconds 5,
        // hundredths 50, formatted "02:05" or "02:05.50".
        int d = (int)(elapsed * 100.0f);
        int minutes = d / (60 * 100);
        int seconds = (d % (60 * 100)) / 100;
        int hundredths = d % 100;

        if (withMilisec)
            return string.Format("{0:00}:{1:00}.{2:00}", minutes, seconds, hundredths);
        else
            return string.Format("{0:00}:{1:00}", minutes, seconds);
    }

    /// <summary>
    /// True until setFirstLaunch stores 1 under "firstlaunch".
    /// </summary>
    public static bool firstLaunch()
    {
        return PlayerPrefs.GetInt("firstlaunch", 0) == 0;
    }

    public static void setFirstLaunch()
    {
        PlayerPrefs.SetInt("firstlaunch", 1);
        PlayerPrefs.Save();
    }

    public static int getGameLaunchedCount()
    {
        return PlayerPrefs.GetInt("gamecount", 0);
    }

    private static void setGameLaunchedCount(int num)
    {
        PlayerPrefs.SetInt("gamecount", num);
        PlayerPrefs.Save();
    }

    public static void addGameLaunchedCount()
    {
        setGameLaunchedCount(getGameLaunchedCount() + 1);
    }

    public static void saveBestTimeTable(string tableName, float time)
    {
        PlayerPrefs.SetFloat("besttime_" + tableName, time);
        PlayerPrefs.Save();
    }

    public static float getBestTimeTable(string tableName)
    {
        return PlayerPrefs.GetFloat("besttime_" + tableName, 0);
    }

    public static void saveTilesTemplate(int tile)
    {
        PlayerPrefs.SetInt("tiles", tile);
        PlayerPrefs.Save();
    }

    public static int getTilesTemplate()
    {
        return PlayerPrefs.GetInt("tiles", 0);
    }

    public static void saveGameCounter()
    {
        PlayerPrefs.SetInt("gamecounter", getGameCounter() + 1);
        PlayerPrefs.Save();
    }

    public static int getGameCounter()
    {
        return PlayerPrefs.GetInt("gamecounter", 0);
    }

    public static int getGameWonCount()
    {
        return PlayerPrefs.GetInt("woncount", 0);
    }

    public static void addGameWonCount()
    {
        // The new total is saved before updateCptWinForRate runs, because that method reads the
        // count back from PlayerPrefs.
        int currentCount = getGameWonCount() + 1;
        PlayerPrefs.SetInt("woncount", currentCount);
        PlayerPrefs.Save();

        updateCptWinForRate();
        
        if (currentCount >= 1)
        {
            PluginScript.Instance.submitAchievement(0);
        }
        

        // Achievements 1 to 6 and score board 0 receive the running total, not an increment of
        // one.
        PluginScript.Instance.submitAchievementIncrement(1, currentCount);
        PluginScript.Instance.submitAchievementIncrement(2, currentCount);
        PluginScript.Instance.submitAchievementIncrement(3, currentCount);
        PluginScript.Instance.submitAchievementIncrement(4, currentCount);
        PluginScript.Instance.submitAchievementIncrement(5, currentCount);
        PluginScript.Instance.submitAchievementIncrement(6, currentCount);
        
        PluginScript.Instance.submitScore(0, currentCount);
    }

    public static int getGameLostCount()
    {
        return PlayerPrefs.GetInt("lostcount", 0);
    }

    /// <summary>
    /// Integer percentage, truncated and capped at 100: 3 of 8 gives 37; a valTotale of 0 throws
    /// DivideByZeroException.
    /// </summary>
    public static int getPourcent(int valAct, int valTotale)
    {
        int pourcent = (100 * valAct) / valTotale;
        if (pourcent > 100) pourcent = 100;
        return pourcent;
    }

    public static void addGameLostCount()
    {
        // Mirrors addGameWonCount for losses: achievement 7 on any loss, then the running total to
        // achievements 8 to 10, with no rate prompt.
        int currentCount = getGameLostCount() + 1;

        PlayerPrefs.SetInt("lostcount", currentCount);
        PlayerPrefs.Save();

        if (currentCount >= 1)
        {
            PluginScript.Instance.submitAchievement(7);
        }
        

        PluginScript.Instance.submitAchievementIncrement(8, currentCount);
        PluginScript.Instance.submitAchievementIncrement(9, currentCount);
        PluginScript.Instance.submitAchievementIncrement(10, currentCount);
    }

    public static int[] RandomizeIntArray(int[] arr)
    {
        // In-place Fisher-Yates shuffle; the exclusive upper bound of Range makes i + 1 include i,
        // so an element may stay put. The same array is returned, and arrays of length 0 or 1 come
        // back unchanged.
        for (int i = arr.Length - 1; i > 0; i--)
        {
            int r = UnityEngine.Random.Range(0, i + 1);
            int tmp = arr[i];
            arr[i] = arr[r];
            arr[r] = tmp;
        }
        return arr;
    }

    public static Vector3 GetWorldPos(Vector2 screenPos)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPos);
        float camZ = ray.origin.z;
        // Finds where the ray meets the plane z = 0: a camera at z = -10 looking along +z gives t
        // = 10. A ray parallel to that plane gives a non-finite t.
        float t = -camZ / ray.direction.z;
        return ray.GetPoint(t);
    }

    public static void updateCptWinForRate()
    {
        int win = getGameWonCount();
        // Prompts on every fifth win (5, 10, 15 and so on); the count is stored under "winforrate"
        // without a Save here.
        if(win % 5 == 0)
        {
            PluginScript.Instance.showAsk4Rate();
        }
        PlayerPrefs.SetInt("winforrate", win);
    }

    public static bool isTablet()
    {
        try
        {
            // Screen.dpi is 0 when the platform cannot report it, and the device is then treated
            // as a phone.
            if (Screen.dpi == 0)
            {
                return false;
            }
            float screenWidthInInches = Screen.width / Screen.dpi;
            float screenHeightInInches = Screen.height / Screen.dpi;

            double screenSizeInInches = Mathf.Sqrt(screenWidthInInches * screenWidthInInches + screenHeightInInches * screenHeightInInches);
            // A diagonal of at least 6 inches counts as a tablet: 1080x1920 at 440 dpi is about
            // 2.45 by 4.36 inches, a 5.0-inch diagonal, so the result is false.
            return (screenSizeInInches >= 6);
            
        }
        catch (Exception)
        {
            return false;
        }
    }


    #endregion
}
