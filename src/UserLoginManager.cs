/*
 * Turns an account authorization into a choice of which save to use. Outside the game, a new
 * account id is stored in UserID and UserDataManager downloads or creates its cloud save before
 * the game is entered. Inside the game (isLoginByGame), the id is only held in preUserId while
 * CheckUserByGame looks for a save already bound to it, offering a switch if one exists and
 * otherwise binding current progress to that account. An id equal to the stored one just triggers
 * the daily upload, and logout uploads first and only then returns to the login scene.
 */
using System.Collections;
using System.Linq;
using LeanCloud;
using cn.sharesdk.unity3d;
using UnityEngine.SceneManagement;
using UnityEngine;

/// <summary>
/// 游戏场景内，会保存为当前用户的pre数据，并将then登录前用户一起保存到旧数据,这时进入游戏是新游戏
/// 如果是其他账户，会弹窗询问是否切换，是则返回登录界面，重新走上面流程
/// 不是则检查用户ID有没有绑定过游戏存档，如果没有，则传至云端保存，账户内数据为预计算数据
/// 如果存档不为空则弹窗询问，是否要前往登录界面，是则上述，否就不执行任何操作
/// </summary>
public class UserLoginManager : MonoBehaviour
{
    [SerializeField]
    private ShareSDK ssdk;

    //unionid存储在本地的key
    private const string UserIDKey = "UserId";
    /// <summary>
    /// PlayerPrefs key for a 1 or 0 flag that the UserID setter keeps in step with whether an id is
    /// stored.
    /// </summary>
    private const string UserLoginInfoKey = "UserLoginInfo";
    public static UserLoginManager instance;
    //当前使用账户，依靠userid存储
    public string txtTextJson;
    public string testUserId = "tester007";
    public static string UserID
    {
        get
        {
            return PlayerPrefs.GetString(UserIDKey, string.Empty);
        }
        private set
        {
            PlayerPrefs.SetString(UserIDKey, value);
            // Any non-empty id sets the flag to 1; ClearCurUser's empty string sets it to 0, so
            // HasLoginInfo turns false.
            SetLoginInfo(value != string.Empty);
        }
    }
    public static bool HasLoginInfo
    {
        get
        {
            return PlayerPrefs.GetInt(UserLoginInfoKey, 0) != 0;
        }
    }
    //查询对比的void用户的存档
    public static AVObject preUserData { get; private set; }
    /// <summary>
    /// Marks a login started from inside the game; cleared on failure, on cancel, and when
    /// LoginSuccess handles the result.
    /// </summary>
    private static bool isLoginByGame = false;
    //输入存档查询暂存
    public static string preUserId { private get; set; }
    private void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        if (ssdk == null)
        {
            ssdk = ShareSDK.instance;
        }
        if (ssdk)
        {
            // Authorization results arrive through this callback; if no ShareSDK is found, only
            // the editor path of LoginByGame can log in.
            ssdk.authHandler = AuthResultHandler;
        }
        else
        {
            Debug.LogError("Share sdk is null!");
        }
    }
    // 授权回调
    void AuthResultHandler(int reqID, ResponseState state, PlatformType type, System.Collections.Hashtable result)
    {
        Debug.Log("登录回调：" + state);
        if (state == ResponseState.Success)
        {
            //用于保存账号唯一标识符
            string json = MiniJSON.jsonEncode(result);
            Debug.Log("User---- authorize success !result:\n" + json);
            if (string.IsNullOrEmpty(json))
            {
                Debug.LogError("json is null " + result);
                return;
            }
            SimpleJSON.JSONNode parse = SimpleJSON.JSONNode.Parse(json);
            LoginSuccess(parse["unionid"].Value);
        }
        else if (state == ResponseState.Fail)
        {
            MonoBehaviour.print("fail! error code = " + result["error_code"] + "; error msg = " +
                                result["error_msg"]);
            isLoginByGame = false;
            ToastManager.Show("登录失败");
        }
        else if (state == ResponseState.Cancel)
        {
            MonoBehaviour.print("cancel !");
            isLoginByGame = false;
            ToastManager.Show("登录已取消");
        }
    }
    //登录成功
    private void LoginSuccess(string id)
    {
        //数据不同则创建不同数据
        if (id != UserID)
        {
            if (isLoginByGame)
            {
                // The new id waits in preUserId instead of UserID until CheckUserByGame decides
                // whether to bind or switch.
                preUserId = id;
                StartCoroutine(CheckUserByGame());
                isLoginByGame = false;
            }
            else
            {
                // Must precede CreateLocalData, because DownLoadData reads UserID to build its
                // query.
                UserID = id;
                //从云端下载存档并创建本地存档
                UserDataManager.instance.CreateLocalData(GoToGame, OnCreateLocalDataError);
            }
        }
        else
        {
            //相同用户，保存当天的存档
            isLoginByGame = false;
            UserDataManager.instance.StartUploadByPerDay();
        }
    }
    private void GoToGame()
    {
        //其他场景不执行跳转
        if (LoginSceneMono.instance)
        {
            // When LoginSceneMono.instance exists it is notified; otherwise the "Game" scene is
            // loaded.
            LoginSceneMono.instance.CallBackLoginSuccess();
        }
        else
        {
            StartCoroutine(StartToGame());
        }
    }
    IEnumerator StartToGame()
    {
        yield return SceneManager.LoadSceneAsync("Game");
    }
    private void OnCreateLocalDataError()
    {
        ToastManager.Show("创建数据错误，请检查网络");
    }
    //游戏中进行登录后的验证
    IEnumerator CheckUserByGame()
    {
        AVQuery<AVObject> query = new AVQuery<AVObject>("UserData");
        // UserIDKey doubles as the cloud column name, matching the "UserId" field UploadData
        // writes.
        query = query.WhereEqualTo(UserIDKey, preUserId);
        bool isWait = true;
        bool isError = false;
        query.FindAsync().ContinueWith(t =>
        {
            if (t.IsFaulted || t.IsCanceled)
            {
                Debug.Log("Error:" + t.Exception);
                isError = true;
            }
            else
            {
                preUserData = t.Result.FirstOrDefault();
            }
            isWait = false;
        });
        while (isWait)
        {
            yield return null;
        }
        if (isError)
        {
            ToastManager.Show("网络错误，请重试");
        }
        else
        {
            if (preUserData != null)
            {
                Debug.Log("----User 这用户ID，之前有绑定过存档数据" + preUserId + "绑定的ID是：" + preUserData.ObjectId);
                //切换账户
                UITipManager.instance.ShowTwoButton(CallBackSwitchUser, null, string.Empty, string.Empty);
            }
            else
            {
                // UserID becomes the new id, so the upload below writes it into the record's
                // UserId column, binding the current progress to this account.
                SetUserToPre();
                UserID = preUserId;
                //否则进行上传
                UserDataManager.instance.StartUploadData(null, null);
                ToastManager.Show("用户绑定成功");
            }
        }
    }
    //游戏中切换账户回叫
    private void CallBackSwitchUser()
    {
        LoginSceneMono.needSwitchDataByGame = true;
        SceneManager.LoadScene("UserLogin");
    }
    //游戏中退出登录按钮
    [ContextMenu("游戏场景中退出登录")]
    public void LogoutByGame()
    {
        //需要先保存当前数据
        UserDataManager.instance.StartUploadData(BackGameAndClearData, CBBackGameFailed);
    }

    private void BackGameAndClearData()
    {
        LoginSceneMono.needClearDataByGame = true;
        //切换到登录界面
        SceneManager.LoadScene("UserLogin");
    }

    private void CBBackGameFailed()
    {
        ToastManager.Show("网络错误，请重试");
    }

    [ContextMenu("游戏场景内登录")]
    public void LoginByGame()
    {
        MonoBehaviour.print("游戏场景内登录");
        isLoginByGame = true;
        if (Application.isEditor)
        {
            // In the editor the platform authorization is skipped and testUserId is used as the
            // returned id.
            LoginSuccess(testUserId);
        }
        else
        {
            //sharesdk获取当前平台用户资料
            ssdk.Authorize(PlatformType.WeChat);
        }
    }
    #region easy method
    /// <summary>
    /// 保存登录信息为true或false
    /// </summary>
    /// <param name="hasInfo"></param>
    public static void SetLoginInfo(bool hasInfo)
    {
        PlayerPrefs.SetInt(UserLoginInfoKey, hasInfo ? 1 : 0);
    }
    public static void ClearCurUser()
    {
        UserID = string.Empty;
    }
    public static void SetUserToPre()
    {
        UserID = preUserId;
    }
    #endregion
    #region KM Editor
    public void KMDebug()
    {
        Debug.Log(" ---------登录函数----------", this.gameObject);
    }
    [ContextMenu("登录成功回调")]
    public void KMLogin()
    {
        Debug.Log(" ---------登录函数----------", this.gameObject);
        LoginSuccess(testUserId);
    }
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", this.gameObject);
        System.Collections.Generic.List<AVObject> l = new System.Collections.Generic.List<AVObject>();
        // FirstOrDefault on an empty list yields null, the same case the queries treat as an
        // account with no save.
        AVObject av = l.FirstOrDefault();
        if (av == null)
        {
            Debug.Log("L is null");
        }
        else
        {
            Debug.Log(av.ObjectId);
        }
    }
    [ContextMenu("测试：客户端解除存档数据")]
    void KMClear()
    {
        //测试掉所有的预数据和账户内保存数据
        UserID = string.Empty;
        // Clears every link between device and account: stored id, bound record, cloud record id
        // and the pending in-game login.
        UserDataManager.curPlayerObj = null;
        UserDataManager.ObjectID = string.Empty;
        preUserId = string.Empty;
        preUserData = null;
        Debug.Log("----User 解除完毕");
    }
    [ContextMenu("测试：打印Json对应的unionid")]
    void KMPrintId()
    {
        // Parses the JSON pasted into txtTextJson, as AuthResultHandler does with an authorization
        // result.
        SimpleJSON.JSONNode parse = SimpleJSON.JSONNode.Parse(txtTextJson);
        Debug.Log(parse["unionid"].Value + "\n"+parse.ToString());
    }
    #endregion
}
