/*
 * Keeps one persistent component. When the application is paused, it builds four notification
 * texts from the translation table, with the app name put in place of "%1s".
 */
using System;
using UnityEngine;

public class IOSLocalNotif : MonoBehaviour
{

    #region Field
    private static IOSLocalNotif instance = null;
    #endregion

    #region Property
    public static IOSLocalNotif Instance
    {
        get
        {
            // Null until some instance has run Awake.
            return instance;
        }
    }


    #endregion

    #region evt
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            createNotifs();
        }
    }
    #endregion

    #region Methods

    void Awake()
    {
        // A later copy destroys itself and its GameObject, so the first one stays the only
        // instance. Passing the component to DontDestroyOnLoad keeps its GameObject across scene
        // loads.
        if (instance != null && instance != this)
        {
            Destroy(this);
            Destroy(gameObject);
            return;
        }
        else
        {
            instance = this;
        }

        DontDestroyOnLoad(this);
    }

    public void createNotifs()
    {
        String app_name = BaseTextManager.GetText("app_name");
        String notif_1_txt = BaseTextManager.GetText("res_notif_1").Replace("%1s", app_name);
        String notif_2_txt = BaseTextManager.GetText("res_notif_2").Replace("%1s", app_name);
        String notif_3_txt = BaseTextManager.GetText("res_notif_3").Replace("%1s", app_name);
        String notif_4_txt = BaseTextManager.GetText("res_notif_4").Replace("%1s", app_name);
    }


    #endregion
}
