using UnityEngine;

public static class TestFlightManager
{
    /// <summary>
    /// true 是TapTap  false 是九游
    /// </summary>
    public static bool isTapTap = false;  
    /// <summary>
    /// Always the inverse of isTapTap, so exactly one channel flag is true.
    /// </summary>
    public static bool isUc
    {
        get
        {
            return !isTapTap;
        }
    }
    public static bool IsOpen = false;
}
