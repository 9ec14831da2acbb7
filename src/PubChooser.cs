using System;
using UnityEngine;

//Handle the device resolutions
public static class PubChooser 
{
    private static float tabletMoPubSize = 728f;
    public enum DeviceType
    {
        BigTablet = 0,
        SmallTablet,
        Phone
    };

    /// <summary>
    /// Tablet status is checked first. Anything that is not a tablet is a phone.
    /// </summary>
    public static DeviceType getDeviceType()
    {
        if (isTablet())
        {
            if(isBigTablet())
            {
                return DeviceType.BigTablet;
            }
            else
            {
                return DeviceType.SmallTablet;
            }
        }
        else
        {
            return DeviceType.Phone;
        }
    }

    public static bool isBigTablet()
    {
        try
        {
            // At 320 dpi the density factor is 2, so the shortest side needs at least 1456 px to
            // count as big.
            float densityFactor = Screen.dpi/160f;
            float screenSize = Mathf.Min(Screen.width, Screen.height);
            return screenSize >= tabletMoPubSize * densityFactor;
        }
        catch(Exception)
        {
            return false;
        }
    }

    public static bool isTablet()
    {
        try
        {
            // At 480 dpi, a 1080x1920 screen measures 2.25 × 4 inches. The diagonal is about 4.59,
            // which is below 6, so it is a phone. An unknown dpi (0) counts as a phone too.
            if (Screen.dpi == 0)
            {
                return false;
            }
            float horizontal = Screen.width / Screen.dpi;
            float vertical = Screen.height / Screen.dpi;
            double diagonal = Mathf.Sqrt((horizontal * horizontal) + (vertical * vertical));
            return diagonal >= 6.0;
        }
        catch (Exception)
        {
            return false;
        }
    }
}
