/*
 * Drives the login screen. It shows either the guest-only button or both the WeChat and guest
 * buttons, depending on whether the WeChat client is available. Every successful path shows the
 * comic, and the comic's callback loads the Game scene. StartMono is the entry point: it consumes
 * two static one-shot flags that switch to a previous user's data or clear local data, and
 * otherwise waits for a login choice. A logged-in user without WeChat gets a prompt to upload
 * their data, and local data is cleared only after that upload succeeds.
 */
using cn.sharesdk.unity3d;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoginSceneMono : MonoBehaviour
{
    [SerializeField]
    GameObject goButtons;

    /// <summary>
    /// 微信登录按鈕
    /// </summary>
    [SerializeField]
    GameObject goBtnWechat;
    /// <summary>
    /// 游客登录按鈕
    /// </summary>
    [SerializeField]
    GameObject goBtnGamer;
    /// <summary>
    /// 只显示游客登录按钮
    /// </summary>
    [SerializeField]
    GameObject goBtnGamerOnly;
    /// <summary>
    /// 等待中按鈕
    /// </summary>
    [SerializeField]
    GameObject goLoading;
    /// <summary>
    /// 游客登录提示
    /// </summary>
    [SerializeField]
    GameObject goGamerTip;
    /// <summary>
    /// 微信没装，提示是否保存游戏数据
    /// </summary>
    [SerializeField]
    GameObject goWechatNotFoundTip;
    /// <summary>
    /// 微信没装，提示是否保存游戏数据--上传按钮
    /// </summary>
    [SerializeField]
    GameObject goBtnUpload;
    /// <summary>
    /// 微信没装，提示是否保存游戏数据--上传等待中按钮
    /// </summary>
    [SerializeField]
    GameObject goUploadData;

    //----广告播放
    [SerializeField]
    UIOpenComic uiComic;


    /// <summary>
    /// Kept so LoadToGame can turn scene activation back on once loading reaches its threshold.
    /// </summary>
    AsyncOperation operation;


    /// <summary>
    /// Unity的垃圾回收 机制比较智障
    /// </summary>
    static bool isInit;

    void Awake()
    {
        instance = this;
        if (UserLoginManager.instance == null && ShareSDK.instance)
        {
            ShareSDK.instance.gameObject.AddComponent<UserLoginManager>();
        }
    }

    void Start()
    {
        // isInit is static, so it survives scene reloads. The first Start only sets it, and each
        // later entry into this scene forces a garbage collection.
        if (isInit)
        {
            GC.Collect();
        }
        else
        {
            isInit = true;
        }

        // The editor assumes WeChat is present, so both buttons show there.
        if (Application.isEditor)
        {
            hasWeChat = true;
        }
        else
        {
            //检测玩家微信客户端存在
            hasWeChat = ShareSDK.instance.IsClientValid(PlatformType.WeChat);
        }
        if (!hasWeChat)
        {
            goBtnGamer.SetActive(false);
            goBtnWechat.SetActive(false);
            goBtnGamerOnly.SetActive(true);

        }
        else
        {
            goBtnGamer.SetActive(true);
            goBtnWechat.SetActive(true);
            goBtnGamerOnly.SetActive(false);
        }


    }

    public static bool needSwitchDataByGame = false;
    public static bool needClearDataByGame = false;
    public void StartMono()
    {
        // The switch flag is checked before the clear flag, so it wins if both are set. Each flag
        // is reset before acting, so it runs only once.
        if (needSwitchDataByGame)
        {
            needSwitchDataByGame = false;
            ClearData.ClearLocalData();
            // Local data is cleared first, and only then is the previous user restored and their
            // save data switched in.
            UserLoginManager.SetUserToPre();
            UserDataManager.SwitchSaveData(UserLoginManager.preUserData);

            uiComic.Show(StartLoadToGame);
        }
        else if (needClearDataByGame)
        {
            needClearDataByGame = false;
            ClearData.ClearLocalData();
        }
        else
        {
            Debug.Log("Login---- 等待用户选择登录方式");
            // With no stored login info nothing happens here, and the login buttons stay up for
            // the player.
            if (UserLoginManager.HasLoginInfo)
            {
                // A non-empty UserID without a WeChat client shows the upload prompt instead of
                // entering the game.
                if (UserLoginManager.UserID != string.Empty && !hasWeChat)
                {
                    goWechatNotFoundTip.SetActive(true);
                }
                else
                {
                    if (UserDataManager.instance)
                    {
                        UserDataManager.instance.StartUploadByPerDay();
                    }

                    uiComic.Show(StartLoadToGame);
                    Debug.Log("Login---- 加载Game场景中");
                }
            }
        }
    }

    void StartLoadToGame()
    {
        StartCoroutine(LoadToGame());
    }

    IEnumerator LoadToGame()
    {
        HideButtons();
        goLoading.SetActive(true);
        float startTime = Time.time;
        yield return new WaitForSeconds(0.1f);
        operation = SceneManager.LoadSceneAsync("Game");
        operation.allowSceneActivation = false;
        // While allowSceneActivation is false, Unity's async load stops at 0.9, so this loop waits
        // for that point rather than for 1.0.
        while (operation.progress < 0.9F)
        {
            yield return null;
        }
        // If loading finished in under 1.5 s, the hold is 2 s, otherwise 1 s. For example, ready
        // at 0.6 s activates near 2.6 s, and ready at 3 s activates near 4 s. startTime includes
        // the 0.1 s initial wait.
        float waitTime = 1f;
        if (Time.time - startTime < 1.5f) waitTime = 2f;
        yield return new WaitForSeconds(waitTime);
        operation.allowSceneActivation = true;
    }

    void HideButtons()
    {
        goButtons.SetActive(false);
    }

    public void BtnLoginGamerTip()
    {
        goGamerTip.SetActive(true);
    }

    public void BtnLoginGamer()
    {
        Debug.Log("选择游客登录游戏");
        UserLoginManager.SetLoginInfo(true);
        uiComic.Show(StartLoadToGame);
    }

    /// <summary>
    /// 收到登录成功回调
    /// </summary>
    public void CallBackLoginSuccess()
    {
        uiComic.Show(StartLoadToGame);
    }

    public void BtnLoginByWeChat()
    {
        // In the editor, login goes through UserLoginManager.KMLogin instead of authorizing with
        // ShareSDK.
        if (Application.isEditor)
        {
            if (UserLoginManager.instance)
            {
                UserLoginManager.instance.KMLogin();
            }
            else
            {
                Debug.Log("客户端测试请手动拖动 TestLoad Prefab 到场景中");
            }
        }
        else
        {
            if (ShareSDK.instance)
            {
                ShareSDK.instance.Authorize(PlatformType.WeChat);
            }
            else
            {
                Debug.Log("Share sdk is null");
            }
        }


    }

    public void BtnLogoutByWechatNotFound()
    {
        // Swaps the upload button for the waiting indicator while the upload runs. UploadSuccess
        // or UploadFaild then decides what is shown next.
        goBtnUpload.SetActive(false);
        goUploadData.SetActive(true);
        UserDataManager.instance.StartUploadData(UploadSuccess,UploadFaild);
    }
    void UploadSuccess()
    {
        // Clearing happens only after a successful upload.
        ClearData.ClearLocalData();
        goWechatNotFoundTip.SetActive(false);
    }
    void UploadFaild()
    {
        // Restores the upload button so the player can retry.
        goBtnUpload.SetActive(true);
        goUploadData.SetActive(false);
        ToastManager.Show("网络原因，请重试");
    }



    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
        ToastManager.Show("网络原因，请重试");
    }


    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }

    /// <summary>
    /// Set in Awake, so it holds the most recently awakened instance.
    /// </summary>
    public static LoginSceneMono instance;
    bool hasWeChat;
}
