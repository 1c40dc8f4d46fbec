/*
 * Starts a TalkingDataGA analytics session when the object starts, tagged with a channel chosen
 * from TestFlightManager flags and an anonymous account keyed by the device ID. The session ends
 * when the object is destroyed, and the app quits on Escape.
 */
using UnityEngine;

public class TalkingDataManager : Singleton<TalkingDataManager>
{
    static TDGAAccount account;
    private static bool Can{get;set;}

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        string channelId = "All";
        // The initial "All" is always replaced: "TF_Taptap" or "TF_Uc" depending on isTapTap when
        // IsOpen is set, and "Android" otherwise.
        if (TestFlightManager.IsOpen)
        {
            if (TestFlightManager.isTapTap)
            {
                channelId = "TF_Taptap";
            }
            else
            {
                channelId = "TF_Uc";
            }
        }
        else
            channelId = "Android";
        TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", channelId);
        account = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
        account.SetAccountType(AccountType.ANONYMOUS);
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    void OnDestroy()
    {
        TalkingDataGA.OnEnd();
    }

    public static void SetLevel(int level)
    {
    }
}
