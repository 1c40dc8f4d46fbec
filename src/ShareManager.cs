/*
 * Singleton bridge to the ShareSDK Unity plugin that survives scene loads. Share packs a title,
 * text and image path into a ShareContent and opens the platform picker. The SDK later reports
 * back through the handlers wired in Start. A successful share invokes eventOnShareSuccess once
 * and then clears it, so subscribers must register again for each share.
 */
using System.Collections;
using UnityEngine;
using cn.sharesdk.unity3d;

public class ShareManager : Singleton<ShareManager> {

    [SerializeField]
    private ShareSDK ssdk;

    // Use this for initialization
    void Start () {
        // Handlers are wired only when the serialized SDK reference is set; without it Share does
        // nothing.
        if (ssdk != null) {
            ssdk.shareHandler = ShareResultHandler;
            ssdk.showUserHandler = GetUserInfoResultHandler;
        }
        DontDestroyOnLoad (gameObject);
    }

    public delegate void DelOnShare ();

    /// <summary>
    /// One-shot: the success handler invokes it and then sets it to null.
    /// </summary>
    public static DelOnShare eventOnShareSuccess;

    public void Share (string title, string desc, string url) {
        ShareContent content = new ShareContent ();
        content.SetText (desc);
        content.SetImageUrl (url);
        content.SetTitle (title);
        content.SetShareType (2);

        //平台列表
        if (ssdk != null) {
            ssdk.ShowPlatformList (null, content, 124, 82);
        }
    }

    /// <summary>
    /// On success, logs the result as JSON and fires the one-shot callback. On failure, prints
    /// error_code and error_msg from the result table. On cancel, only logs.
    /// </summary>
    void ShareResultHandler (int reqID, ResponseState state, PlatformType type, Hashtable result) {
        if (state == ResponseState.Success) {
            print ("share result :");
            print (MiniJSON.jsonEncode (result));
            if (eventOnShareSuccess != null) {
                eventOnShareSuccess.Invoke ();
                eventOnShareSuccess = null;
            }
        } else if (state == ResponseState.Fail) {
            print ("fail! error code = " + result["error_code"] + "; error msg = " + result["error_msg"]);
        } else if (state == ResponseState.Cancel) {
            print ("cancel !");
        }
    }

    /// <summary>
    /// Only logs the outcome of a user-info request.
    /// </summary>
    void GetUserInfoResultHandler (int reqID, ResponseState state, PlatformType type, Hashtable result) {
        if (state == ResponseState.Success) {
            print ("get user info result :");
            print (MiniJSON.jsonEncode (result));
        } else if (state == ResponseState.Fail) {
            print ("fail! error code = " + result["error_code"] + "; error msg = " + result["error_msg"]);
        } else if (state == ResponseState.Cancel) {
            print ("cancel !");
        }
    }

    #region VALLANOR
    public void KMDebug () {
        Debug.Log (" ---------KMDebug----------", gameObject);
    }

    public void KMEditor () {
        Debug.Log (" ---------KMEditor----------", gameObject);
    }
    #endregion
}
