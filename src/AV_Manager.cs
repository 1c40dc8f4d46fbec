/*
 * Keeps this player's PVP row in the LeanCloud PVPData class in step with local game data, fetches
 * opponents for the current step and syncs the clock to server time. Network calls finish in task
 * continuations that only write fields and flags. Update runs each frame on Unity's main thread,
 * clears each raised flag and then does the Unity-side work: storing the object id in PlayerPrefs,
 * refreshing TimeManager, raising eventOnline or eventOnTargets, and showing toasts. Other code
 * asks for work by setting the public flags; for example, needUploadPlayer becomes a single
 * upload. An empty stored object id means no row has been created yet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LeanCloud;
using System;
/// <summary>
/// Av_ leancloud api manager
/// 
/// </summary>
public class AV_Manager : Singleton<AV_Manager> {
    public const string PVP_Class_Name = "PVPData";
    /// <summary>
    /// PlayerPrefs key for the server object id; ObjectID returns an empty string when it was never
    /// set, which GetPlayerData and UploadPlayerData treat as having no server row yet.
    /// </summary>
    private const string KEY = "LC_PVP_ID";
    public static string ObjectID
    {
        get { return PlayerPrefs.GetString(KEY,string.Empty); }
        set { PlayerPrefs.SetString(KEY, value); }
    }
    /// <summary>
    /// Raised by save callbacks together with saveObjectId, so the PlayerPrefs write happens in
    /// Update rather than inside the task continuation.
    /// </summary>
    private bool needSaveObjectId = false;
    /// <summary>
    /// Starts true, so the first Update fetches the stored row; setting it again triggers another
    /// fetch.
    /// </summary>
    public static bool needGetPlayerData = true;
    public delegate void DelOnListAvObject(List<AVObject> list);
    /// <summary>
    /// Cached server row for this player; it stays null until a fetch or a first save succeeds, and
    /// hasPlayerData reports exactly that.
    /// </summary>
    public static AVObject curPlayerObj;
    public static DelOnListAvObject eventOnTargets;
    /// <summary>
    /// Latest opponent rows from GetTarget, replaced by a new list on each successful query.
    /// </summary>
    public List<AVObject> targets = new List<AVObject>();
    private bool updateTarget = false;
    private string saveObjectId = string.Empty;
    /// <summary>
    /// Request flag consumed once by Update to create a brand-new baseline row; needUploadPlayer
    /// below pushes the current local data instead.
    /// </summary>
    public bool needUploadPlayerFirst = false;
    
    public bool needUploadPlayer = false;
    /// <summary>
    /// One-shot switch: when true, the next SetPlayerObj writes "0" into mail, mirrors it into
    /// preMailStr and clears the flag.
    /// </summary>
    public bool setMailToNull = false;
    /// <summary>
    /// Last mail value seen on the server row, refreshed after fetches and successful saves.
    /// </summary>
    public string preMailStr = string.Empty;
    /// <summary>
    /// These getters read the local store at access time, so values copied by SetPlayerObj are
    /// current at the moment of upload.
    /// </summary>
    private int curPlayerSocre
    {
        get { return ZenveRix.LocalString<PVPData, ED_PvpData>.instance.GetInt(ED_PvpData.Score); }
    }
    private int curPlayerStep
    {
        get { return ZenveRix.LocalString<PVPData, ED_PvpData>.instance.GetInt(ED_PvpData.PVPStage); }
    }
    private string curPlayerName
    {
        get { return ZenveRix.LocalString<PVPData, ED_PvpData>.instance.GetData(ED_PvpData.PVPName);}
    }
    private string curPlayerCombos
    {
        get { return ZenveRix.LocalString<PVPData, ED_PvpData>.instance.GetData(ED_PvpData.ComboRecord); }
    }
    private int curPlayerFlower
    {
        get { return ZenveRix.LocalString<PVPData, ED_PvpData>.instance.Flower;}
    }
    private string curJsonText
    {
        get { return ZenveRix.LocalString<PVPServerData, ED_ServerData>.instance.CurPlayerToString(); }
    }

    /// <summary>
    /// Becomes true after the first successful server time fetch and is never reset here.
    /// </summary>
    public static bool IsOnlineTime { get; private set; }
    public delegate void DelState();
    public static DelState eventOnline;
    private DateTime serverDateTime;
    private bool updateServerTime = false;
    /// <summary>
    /// 是否有角色数据
    /// </summary>
    public static bool hasPlayerData
    {
        get { return !ReferenceEquals(curPlayerObj, null); }

    }
    protected override void Awake()
    {
        base.Awake();
    }
    void Start() {
        // Polls server time immediately and then every 3 seconds; Update cancels the repeat once a
        // result arrives.
        if (!IsOnlineTime)
        {
            InvokeRepeating("GetTime", 0, 3f);
        }
    }
   
    
    // Update is called once per frame
    void Update() {
        // Each flag is cleared before its action runs, so one request leads to one run even when
        // that action's callbacks raise other flags.
        if (needUploadPlayerFirst)
        {
            needUploadPlayerFirst = false;
            UploadPlayerDataFirst();
        }
        if (needGetPlayerData)
        {
            needGetPlayerData = false;
            GetPlayerData();
        }
        if (updateServerTime)
        {
            updateServerTime = false;
            // Stops polling and applies the server time on the main thread before listeners are
            // told the game is online.
            CancelInvoke("GetTime");
            TimeManager.RefreshCurTime(serverDateTime);
            if (eventOnline != null)
            {
                eventOnline();
            }
        }
        if (needSaveObjectId)
        {
            needSaveObjectId = false;
            ObjectID = saveObjectId;
        }
        if (updateTarget)
        {
            updateTarget = false;
            if (eventOnTargets != null)
            {
                eventOnTargets(targets);
            }
        }
        if (needUploadPlayer)
        {
            needUploadPlayer = false;
            UploadPlayerData();
        }
        if (showCantLine)
        {
            showCantLine = false;
            // showCantLine comes from a failed GetTarget query and showServerBusy from the test
            // queries; both are only toasted here because callbacks run off the main thread.
            ToastManager.Show("无法连接服务器。请检查网络后再试。");
        }
        if (showServerBusy)
        {
            showServerBusy = false;
            ToastManager.Show("服务器繁忙");
        }
    }
    private void GetTime()
    {
        // A failure only logs, and the next scheduled repeat tries again.
        AVCloud.GetServerDateTimeAsync().ContinueWith(t =>
        {
            if (t.IsFaulted || t.IsCanceled)
            {
                Debug.Log("更新服务器时间失败" + t.Exception.ToString());
            }
            else
            {
                serverDateTime = t.Result;
                updateServerTime = true;
                IsOnlineTime = true;
            }
        });
    }
    /// <summary>
    /// 取到游戏玩家的数据
    /// </summary>
    private void GetPlayerData()
    {
        // Nothing is fetched until an upload has created the row and stored its id.
        var id = ObjectID;
        if (id != string.Empty)
        {
            var query = new AVQuery<AVObject>(PVP_Class_Name);
            Debug.Log("av------开始取玩家的数据");
            query.GetAsync(id).ContinueWith(t =>
            {
                // The fetched row replaces the cache, and its mail field seeds preMailStr.
                curPlayerObj = t.Result;
                if (ReferenceEquals(curPlayerObj,null))
                {
                    Debug.Log("av------更新玩家数据为空");
                }
                else
                {
                    preMailStr = curPlayerObj["mail"].ToString();
                }
                Debug.Log("取到了玩家ID：" + curPlayerObj.ObjectId);
            });
        }
    }
    /// <summary>
    /// 上传玩家的数据
    /// </summary>
    [ContextMenu("上传玩家的数据")]
    private void UploadPlayerData()
    {
        if (Application.isEditor)
        {
            Debug.Log("------上传玩家数据");
        }
        var score = curPlayerSocre;
        // Three paths: with no cache and no stored id, a new row is created, saved and its id
        // recorded; with a stored id but no cache, that row is fetched, overwritten and saved; a
        // cached row is updated and saved directly.
        if (ReferenceEquals(curPlayerObj,null))
        {
            var objId = ObjectID;
            if (objId == string.Empty)
            {
                var avobj = new AVObject(PVP_Class_Name);
                SetPlayerObj(avobj);
                avobj.SaveAsync().ContinueWith(t =>
                {
                    if (t.IsFaulted||t.IsCanceled)
                    {
                        Debug.Log("保存失败"+t.Exception.ToString());
                    }
                    else
                    {
                        // The id travels through saveObjectId and needSaveObjectId so that Update
                        // stores it in PlayerPrefs.
                        saveObjectId = avobj.ObjectId;
                        needSaveObjectId = true;
                        curPlayerObj = avobj;
                    }
                });
            }
            else
            {
                var query = new AVQuery<AVObject>(PVP_Class_Name);
                query.GetAsync(objId).ContinueWith(t =>
                {
                    var avObj = t.Result;
                    SetPlayerObj(avObj);
                    avObj.SaveAsync().ContinueWith(s =>
                    {
                        curPlayerObj = avObj;
                        preMailStr = avObj["mail"].ToString();
                    });
                });
            }
        }
        else
        {
            SetPlayerObj(curPlayerObj);
            curPlayerObj.SaveAsync().ContinueWith(t =>
            {
                if (t.IsFaulted||t.IsCanceled)
                {
                    Debug.Log("保存失败"+t.Exception.ToString());
                }
                else
                {
                    preMailStr = curPlayerObj["mail"].ToString();
                }
            });
        }
    }
    /// <summary>
    /// Creates a new row with baseline values rather than reusing any stored id, then records the
    /// new id the same way UploadPlayerData does.
    /// </summary>
    void UploadPlayerDataFirst()
    {
        var avObj = new AVObject(PVP_Class_Name);
        SetPlayerObjToNew(avObj);
        avObj.SaveAsync().ContinueWith(t =>
        {
            if (t.IsFaulted || t.IsCanceled)
            {
                Debug.Log("保存失败" + t.Exception.ToString());
            }
            else
            {
                saveObjectId = avObj.ObjectId;
                needSaveObjectId = true;
                curPlayerObj = avObj;
            }
        });
    }
    /// <summary>
    /// Copies current local PVP values onto the object without saving it, so callers must call
    /// SaveAsync; mail is left untouched unless setMailToNull is set.
    /// </summary>
    void SetPlayerObj(AVObject obj)
    {
        
        obj["json"] = curJsonText;
        obj["score"] = curPlayerSocre;
        obj["step"] = curPlayerStep;
        obj["name"] = curPlayerName;
        obj["combo"] = curPlayerCombos;
        obj["flower"] = curPlayerFlower;
        if (setMailToNull)
        {
            setMailToNull = false;
            preMailStr = "0";
            obj["mail"] = "0";
        }
       
    }
    /// <summary>
    /// Baseline values for a fresh row: only the name comes from local data, while step starts at
    /// 100 and mail at "0".
    /// </summary>
    void SetPlayerObjToNew(AVObject obj)
    {
        obj["json"] = string.Empty;
        obj["score"] = 0;
        obj["step"] = 100;
        obj["name"] = curPlayerName;
        obj["combo"] = "0";
        obj["flower"] = 0;
        
        obj["mail"] = "0";
    }
    /// <summary>
    /// 谁来复仇了
    /// </summary>
    public void GetTarget()
    {
        // Builds one query for up to 10 rows at the player's current step, excluding the player's
        // own row and players already recorded as enemies.
        var query = new AVQuery<AVObject>(PVP_Class_Name);
        query = query.WhereEqualTo("step", curPlayerStep);
        query = query.Limit(10);
        query = query.WhereNotEqualTo("objectId", ObjectID);
        var records = ZenveRix.LocalListString<PVPRecordData, ED_PvpRecord>.instance.listItems;
        var names = new List<string>();
        // Keeps only non-empty enemy names not yet in the list: records named A, empty, A and B
        // give the list [A, B] plus two log lines.
        for (int i = 0; i < records.Count; i++)
        {
            var name = records[i].EnemyName;
            if (!string.IsNullOrEmpty(name) && !names.Contains(name)) //防止死了
            {
                names.Add(name);
            }
            else
            {
                Debug.Log("这个名字有问题---"+name);
            }
        }

        // The name filter is added only when at least one name was kept.
        if (names.Count > 0)
        {
            query = query.WhereNotContainedIn("name",names);
        }

        query.FindAsync().ContinueWith(t=> {
            if (t.IsCanceled || t.IsFaulted)
            {
                showCantLine = true;
                Debug.Log("寻找失败" + t.Exception.ToString());
            }
            else
            {

                // Assigns a new list instead of clearing the old one, so a list already passed to
                // eventOnTargets is not changed; Update raises the event on the main thread.
                targets = new List<AVObject>();
                foreach (var avObj in t.Result)
                {
                    targets.Add(avObj);
                }
                updateTarget = true;
            }
        });
    }
    bool showServerBusy = false;
    bool showCantLine = false;
   /// <summary>
   ///  测试上传机器人
   /// </summary>
    [ContextMenu("上传机器人")]
    public void KMDebug()
    {
        StartCoroutine(UploadRobot());
    }
    /// <summary>
    /// Uploads every StaticRobot entry in order, waiting for each save to finish before starting
    /// the next.
    /// </summary>
    IEnumerator UploadRobot()
    {
        var list = StaticJson<StaticRobot>.Instance().listModel;
        for (int i = 0; i < list.Count; i++)
        {
            var json = list[i].SetToServer();
            yield return StartCoroutine(UploadOneRobot(json,list[i].Score,list[i].Stage,list[i].Name,list[i].Flower));
        }
        Debug.Log("机器人上传全部完成！");

    }
    IEnumerator UploadOneRobot(string jsonText,int score,int step,string name,int flower)
    {
        bool isFinised = false;
        var avObj = new AVObject(PVP_Class_Name);
        avObj["json"] = jsonText;
        avObj["score"] = score;
        avObj["step"] = step;
        avObj["name"] = name;
        avObj["combo"] = "0";
        avObj["flower"] = flower;
        avObj["mail"] = "0";
        avObj.SaveAsync().ContinueWith(t =>
        {
            if (t.IsFaulted || t.IsCanceled)
            {
                Debug.Log("保存失败" + t.Exception.ToString());

            }
            else
            {
                Debug.Log("上传机器人成功");

                isFinised = true;

            }
        });
        // Polls once per frame until the save callback reports success.
        while (!isFinised)
        {
            yield return null;
        }
    }
    /// <summary>
    /// Debug query that lists up to 10 rows whose name is not in a fixed array and logs each name;
    /// a failure shows the busy toast.
    /// </summary>
    public void TestGetTarget01()
    {
        var query = new AVQuery<AVObject>(PVP_Class_Name);
        query = query.Limit(10);
        string[] names = new string[] { "123","114","222" };
        Debug.Log("查找不包含的数组01");
        query = query.WhereNotContainedIn("name",names);
        query.FindAsync().ContinueWith(t => {
            if (t.IsCanceled || t.IsFaulted)
            {
                showServerBusy = true;
                Debug.Log("寻找失败" + t.Exception.ToString());
            }
            else
            {
                foreach (var avObj in t.Result)
                {
                    Debug.Log(" 找到了玩家 "+avObj["name"]);
                }

            }
        });
    }
    /// <summary>
    /// Uses the same recorded-enemy name exclusion as GetTarget, but without the step or own-row
    /// filters, and applies the name filter even when the list is empty.
    /// </summary>
    public void TestGetTarget02()
    {
        var query = new AVQuery<AVObject>(PVP_Class_Name);
        query = query.Limit(10);

        Debug.Log("查找不包含的数组02");
        var names = new List<string>();
        var records = ZenveRix.LocalListString<PVPRecordData, ED_PvpRecord>.instance.listItems;
        for (int i = 0; i < records.Count; i++)
        {
            var name = records[i].EnemyName;
            if (!string.IsNullOrEmpty(name) && !names.Contains(name)) //防止死了
            {
                names.Add(name);
            }
            else
            {
                Debug.Log("这个名字有问题---" + name);
            }
        }
        query = query.WhereNotContainedIn("name", names);
        query.FindAsync().ContinueWith(t => {
            if (t.IsCanceled || t.IsFaulted)
            {
                showServerBusy = true;
                Debug.Log("寻找失败" + t.Exception.ToString());
            }
            else
            {

                foreach (var avObj in t.Result)
                {
                    Debug.Log(" 找到了玩家 " + avObj["name"]);
                }

            }
        });
    }
    [ContextMenu("初始化服务器")]
    void KMInitServer()
    {
        StartCoroutine(StartInitServer());
    }
    /// <summary>
    /// Saves one sample row into each of PVPData, Mail, Notice and UserData and deletes it after a
    /// successful save, which leaves the class and its fields on the server; each save except the
    /// last is awaited before the next class starts.
    /// </summary>
    IEnumerator StartInitServer()
    {
        var avobj = new AVObject(PVP_Class_Name);
        avobj["json"] = string.Empty;
        avobj["score"] = 0;
        avobj["step"] = 20;
        avobj["name"] = string.Empty;
        avobj["combo"] = "0";
        avobj["flower"] = 0;
        avobj["mail"] = "0";
        bool isWait = true;
        avobj.SaveAsync().ContinueWith(t =>
        {
            if (t.IsFaulted || t.IsCanceled)
            {
                Debug.Log("保存失败" + t.Exception.ToString());
                
            }
            else
            {
                // The delete is not awaited; only the save result clears isWait.
                avobj.DeleteAsync();
                Debug.Log("PVPData 数据库创建完毕");
                isWait = false;
                
            }
        });
        while (isWait)
        {
            yield return null;
        }


        avobj = new AVObject("Mail");
        avobj["title"] = string.Empty;
        avobj["json"] = string.Empty;
        avobj["text"] = string.Empty;
        avobj["enableTime"] = DateTime.Now;
        avobj["disableTime"] = DateTime.Now;
        avobj["isGlobal"] = false;
        isWait = true;
        avobj.SaveAsync().ContinueWith(t =>
        {
            if (t.IsFaulted || t.IsCanceled)
            {
                Debug.Log("保存失败" + t.Exception.ToString());
               
            }
            else
            {
                avobj.DeleteAsync();
                Debug.Log("Mail 数据库创建完毕");
                isWait = false;

            }
        });
        while (isWait)
        {
            yield return null;
        }
        //公告
        avobj = new AVObject("Notice");
        avobj["title"] = string.Empty;
        avobj["desc"] = string.Empty;
        avobj["image"] = "0";
        avobj["isPop"] = false;
        isWait = true;
        avobj.SaveAsync().ContinueWith(t =>
        {
            if (t.IsFaulted || t.IsCanceled)
            {
                Debug.Log("保存失败" + t.Exception.ToString());
                
            }
            else
            {
                avobj.DeleteAsync();
                Debug.Log("Notice 数据库创建完毕");
                isWait = false;
          
            }
        });
        while (isWait)
        {
            yield return null;
        }
        


        avobj = new AVObject("UserData");
        avobj["PvpDataId"] = string.Empty;
        avobj["UserId"] = string.Empty;
        // These UserData field names come from each local data store's Key().
        avobj[ZenveRix.LocalInt<LevelData, E_LevelData>.instance.Key()] = string.Empty;
        avobj[ZenveRix.LocalInt<GameSystemData, ED_GameSystem>.instance.Key()] = string.Empty;
        avobj[ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.Key()] = string.Empty;
        avobj[ZenveRix.LocalString<RoleData, ED_Role>.instance.Key()] = string.Empty;
        avobj[ZenveRix.LocalString<PVPData, ED_PvpData>.instance.Key()] = string.Empty;
        avobj[ZenveRix.LocalString<FloorData, E_Floor>.instance.Key()] = string.Empty;
        avobj[ZenveRix.LocalInt<RebornData, ED_RebornData>.instance.Key()] = string.Empty;
        avobj[ZenveRix.LocalInt<MissionData, E_MissionData>.instance.Key()] = string.Empty;
        avobj[ZenveRix.LocalString<MissionStrData, E_MissionStrData>.instance.Key()] = string.Empty;
        avobj[ZenveRix.LocalListString<AchievementData, E_AchievementData>.instance.Key()] = string.Empty;
        avobj[ZenveRix.LocalString<ShopData, ED_ShopData>.instance.Key()] = string.Empty;
        avobj[ZenveRix.LocalInt<RedPointData, ED_RedPoint>.instance.Key()] = string.Empty;
        avobj[ZenveRix.LocalString<StatisticsData, E_Statistic>.instance.Key()] = string.Empty;
        avobj[ZenveRix.LocalString<ShopGiftData, ED_ShopGift>.instance.Key()] = string.Empty;
        avobj[ZenveRix.LocalListString<PVPRecordData, ED_PvpRecord>.instance.Key()] = string.Empty;
        avobj[ZenveRix.LocalString<AngelSkillData, ED_AngelData>.instance.Key()] = string.Empty;
        avobj[ZenveRix.LocalInt<GuideData, ED_Guide>.instance.Key()] = string.Empty;
        avobj[ZenveRix.LocalString<MailData, ED_Mail>.instance.Key()] = string.Empty;
        avobj[ZenveRix.LocalString<WishData, ED_Wish>.instance.Key()] = string.Empty;//--愿望清单 需要存数据
        avobj[ZenveRix.LocalString<SignData, ED_Sign>.instance.Key()] = string.Empty;//--签到
        avobj[ZenveRix.LocalInt<A_PvpStepData, ED_A_PvpStep>.instance.Key()] = string.Empty;
        avobj[ZenveRix.LocalListInt<RoleActionData, ED_RoleAction>.instance.Key()] = string.Empty;

        // This last save is not waited on, and the coroutine ends right after starting it.
        avobj.SaveAsync().ContinueWith(t =>
        {
            if (t.IsFaulted || t.IsCanceled)
            {
                Debug.Log("保存失败" + t.Exception.ToString());
            }
            else
            {
                avobj.DeleteAsync();
                Debug.Log("UserData 数据库创建完毕");
            }
        });
    }
}
