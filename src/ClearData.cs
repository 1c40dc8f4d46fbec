/*
 * Handles a one-time wipe of old saved preferences and a full reset of the current login and
 * cached player data. CheckData uses the SDClear preference as a run-once flag. While that flag is
 * 0 or absent, it wipes all preferences if local storage holds LevelData, and then it marks the
 * check as done.
 */
using UnityEngine;

public class ClearData : MonoBehaviour
{

    const string SDClear="SDClear";

    static bool NeedClear
    {
        get
        {
            // A missing key reads as 0, so a fresh install also counts as needing the check.
            return PlayerPrefs.GetInt(SDClear, 0) == 0;
        }
    }


    void Start()
    {
    }

    /// <summary>
    /// 检测是否需要清除数据
    /// </summary>
    public static void CheckData()
    {
        if (NeedClear)
        {
            bool hasKey = ZenveRix.LocalTools.HasKey("LevelData");
            if (hasKey)
            {
                PlayerPrefs.DeleteAll();
                Debug.Log("老用户删档处理");
            }
            // The flag is set after DeleteAll on purpose, because the wipe also removes SDClear,
            // and setting it earlier would be lost.
            PlayerPrefs.SetInt(SDClear, 1);
            PlayerPrefs.Save();
            Debug.Log("清档标记");
        }
    }

    /// <summary>
    /// 清档
    /// </summary>
    public static void ClearLocalData()
    {
        ZenveRix.LocalTools.ClearAllData();
        UserLoginManager.ClearCurUser();
        AV_Manager.ObjectID = string.Empty;
        UserDataManager.ObjectID = string.Empty;
        AV_Manager.curPlayerObj = null;
        UserDataManager.curPlayerObj = null;
        ZenveRix.LocalTools.SaveAllData();//保存到磁盘，防止清档后，发生意外情况，重新赋值停留在清档前
    }

    /// <summary>
    /// 开启清档开关
    /// </summary>
    void KMDebug()
    {
        // Resets the flag so the next CheckData repeats the wipe check.
        PlayerPrefs.SetInt(SDClear, 0);
        PlayerPrefs.Save();
        Debug.Log("启用删除");
    }

}
