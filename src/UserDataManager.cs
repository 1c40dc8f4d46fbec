/*
 * Keeps the player's local save stores in sync with one record of the cloud class "UserData",
 * found by the account id from UserLoginManager. DownLoadData queries that record by its UserId
 * column; if one exists, LoadAVObjToLocalData pushes each field into its matching local store, and
 * if none exists it falls through to UploadData to create one. UploadData serializes the same
 * stores, under the same keys, onto the shared static curPlayerObj and saves it. The record's id
 * is kept in PlayerPrefs as ObjectID so later uploads update that record, and callers learn the
 * outcome through the finished and failed delegates.
 */
using LeanCloud;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UserDataManager : MonoBehaviour
{
    /// <summary>
    /// Callback type for the finished and failed continuations; either may be null, and each is
    /// null-checked before it is invoked.
    /// </summary>
    public delegate void OnFinished();
    /// <summary>
    /// Set in Awake; the login code reaches the upload and download coroutines through this
    /// reference.
    /// </summary>
    public static UserDataManager instance;
    public const string User_Class_Name = "UserData";
    private const string AVKEY = "LC_UserData";
    /// <summary>
    /// Cloud record bound to this device. It is reused across uploads so repeated saves go to one
    /// record, replaced by a download or SwitchSaveData, and null until one of those or an upload
    /// has run.
    /// </summary>
    public static AVObject curPlayerObj;
    public static bool isWaitForServer = false;

    //本地数据用这个Key存储线上数据Objectid，而在UserLoginManager中用这个选择下载哪一份存档
    //放这的原因是防止用户跳过登录按钮，巩固新手教程但之前的用户也不会受影响
    //和UserID不同的地方是，切换账户时并不会修改ObjectID
    public static string ObjectID
    {
        get
        {
            // Returns an empty string when nothing is stored, which is the value IsLogin and
            // UploadData treat as having no cloud record yet.
            return PlayerPrefs.GetString(AVKEY, string.Empty);
        }
        set
        {
            // Written by UploadData once the server has assigned an id, and by
            // LoadAVObjToLocalData from a loaded record.
            PlayerPrefs.SetString(AVKEY, value);
        }
    }
    //是否已经登录账户
    public static bool IsLogin
    {
        get
        {
            // Depends only on a stored cloud record id, not on UserLoginManager.UserID; for
            // example, a download that finds a record for the account makes this true.
            return ObjectID != string.Empty;
        }

    }
    //最后一次上传存档的时间
    public static string LastUploadTime
    {
        get
        {
            // Kept as a field of the HeroData string store rather than in PlayerPrefs, so it is
            // uploaded with that store and overwritten when a downloaded record is loaded.
            return ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.GetData(E_HeroAttribute.UploadDataDate);
        }
        private set
        {
            ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.SetData(E_HeroAttribute.UploadDataDate, value);
        }
    }
    private void Awake()
    {
        // The last Awake to run wins; DontDestroyOnLoad keeps this object, and any upload or
        // download coroutine running on it, alive across the scene loads the login flow triggers.
        instance = this;
        DontDestroyOnLoad(gameObject);
    }
    public void StartUploadByPerDay()
    {
        // Runs only when AV_Manager reports online time, the GuideData tutorial is fully finished,
        // and an account id is stored.
        if (AV_Manager.IsOnlineTime && ZenveRix.LocalInt<GuideData, ED_Guide>.instance.IsFinishAll() && UserLoginManager.UserID != string.Empty)
        {
            Debug.Log("User----  每日上传存档");
            // Compares calendar dates only: a stamp from 23:59 yesterday and a check at 00:01
            // today differ, so one upload starts; a later check today matches the stamp that
            // upload wrote and does nothing.
            if (TimeManager.GetDateTime(LastUploadTime).Date != TimeManager.nowTime.Date)
            {
                // Null callbacks, so the daily save reports its outcome to nobody.
                StartCoroutine(UploadData(null, null));
            }
        }
    }
    public void CreateLocalData(OnFinished finished,OnFinished failed)
    {
        // Finds the account's cloud record and loads it into the local stores, or creates one from
        // local data when none exists.
        StartCoroutine(DownLoadData(finished,failed));
    }
    [ContextMenu("上传存档")]
    public void StartUploadData(OnFinished finished, OnFinished failed)
    {
        StartCoroutine(UploadData(finished,failed));
    }
    //上传本地数据到云端
    IEnumerator UploadData(OnFinished finished,OnFinished failed)
    {
        Debug.Log("User---- 上传存档");
        // First upload in this session: a fresh object is built, and if an id was stored earlier
        // it is attached so the save targets that existing record instead of creating another.
        if (curPlayerObj == null)
        {
            curPlayerObj = new AVObject(User_Class_Name);
            if (ObjectID == string.Empty)
            {
                Debug.Log("User---- 新服务器数据");
            }
            else
            {
                curPlayerObj.ObjectId = ObjectID;
            }
        }

        // Stored as DateTime ticks in text and set before the HeroData store is serialized below,
        // so the uploaded copy carries the time of this upload.
        LastUploadTime = TimeManager.nowTime.Ticks.ToString();
        //各个存储数据上传
        curPlayerObj[ZenveRix.LocalInt<LevelData, E_LevelData>.instance.Key()] = ZenveRix.LocalInt<LevelData, E_LevelData>.instance.SaveData();
        curPlayerObj[ZenveRix.LocalInt<GameSystemData, ED_GameSystem>.instance.Key()] = ZenveRix.LocalInt<GameSystemData, ED_GameSystem>.instance.SaveData();
        curPlayerObj[ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.Key()] = ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.SaveData();
        curPlayerObj[ZenveRix.LocalString<RoleData, ED_Role>.instance.Key()] = ZenveRix.LocalString<RoleData, ED_Role>.instance.SaveData();
        curPlayerObj[ZenveRix.LocalString<PVPData, ED_PvpData>.instance.Key()] = ZenveRix.LocalString<PVPData, ED_PvpData>.instance.SaveData();
        curPlayerObj[ZenveRix.LocalString<FloorData, E_Floor>.instance.Key()] = ZenveRix.LocalString<FloorData, E_Floor>.instance.SaveData();
        curPlayerObj[ZenveRix.LocalInt<RebornData, ED_RebornData>.instance.Key()] = ZenveRix.LocalInt<RebornData, ED_RebornData>.instance.SaveData();
        curPlayerObj[ZenveRix.LocalInt<MissionData, E_MissionData>.instance.Key()] = ZenveRix.LocalInt<MissionData, E_MissionData>.instance.SaveData();
        curPlayerObj[ZenveRix.LocalString<MissionStrData, E_MissionStrData>.instance.Key()] = ZenveRix.LocalString<MissionStrData, E_MissionStrData>.instance.SaveData();
        curPlayerObj[ZenveRix.LocalListString<AchievementData, E_AchievementData>.instance.Key()] = ZenveRix.LocalListString<AchievementData, E_AchievementData>.instance.SaveData();
        curPlayerObj[ZenveRix.LocalString<ShopData, ED_ShopData>.instance.Key()] = ZenveRix.LocalString<ShopData, ED_ShopData>.instance.SaveData();
        curPlayerObj[ZenveRix.LocalInt<RedPointData, ED_RedPoint>.instance.Key()] = ZenveRix.LocalInt<RedPointData, ED_RedPoint>.instance.SaveData();
        curPlayerObj[ZenveRix.LocalString<StatisticsData, E_Statistic>.instance.Key()] = ZenveRix.LocalString<StatisticsData, E_Statistic>.instance.SaveData();
        curPlayerObj[ZenveRix.LocalString<ShopGiftData, ED_ShopGift>.instance.Key()] = ZenveRix.LocalString<ShopGiftData, ED_ShopGift>.instance.SaveData();
        curPlayerObj[ZenveRix.LocalListString<PVPRecordData, ED_PvpRecord>.instance.Key()] = ZenveRix.LocalListString<PVPRecordData, ED_PvpRecord>.instance.SaveData();
        curPlayerObj[ZenveRix.LocalString<AngelSkillData, ED_AngelData>.instance.Key()] = ZenveRix.LocalString<AngelSkillData, ED_AngelData>.instance.SaveData();
        curPlayerObj[ZenveRix.LocalInt<GuideData, ED_Guide>.instance.Key()] = ZenveRix.LocalInt<GuideData, ED_Guide>.instance.SaveData();
        curPlayerObj[ZenveRix.LocalString<MailData, ED_Mail>.instance.Key()] = ZenveRix.LocalString<MailData, ED_Mail>.instance.SaveData();
        curPlayerObj[ZenveRix.LocalString<WishData, ED_Wish>.instance.Key()] = ZenveRix.LocalString<WishData, ED_Wish>.instance.SaveData();
        curPlayerObj[ZenveRix.LocalString<SignData, ED_Sign>.instance.Key()] = ZenveRix.LocalString<SignData, ED_Sign>.instance.SaveData();
        curPlayerObj[ZenveRix.LocalInt<A_PvpStepData, ED_A_PvpStep>.instance.Key()] = ZenveRix.LocalInt<A_PvpStepData, ED_A_PvpStep>.instance.SaveData();
        curPlayerObj[ZenveRix.LocalListInt<RoleActionData, ED_RoleAction>.instance.Key()] = ZenveRix.LocalListInt<RoleActionData, ED_RoleAction>.instance.SaveData();
        //PVP存档Id，保存pvp存档时使用
        curPlayerObj["PvpDataId"] = AV_Manager.ObjectID;
        //用户Id和存档绑定
        curPlayerObj["UserId"] = UserLoginManager.UserID;

        // The save completes in a task continuation; these captured flags let the coroutine poll
        // once per frame instead of blocking the main thread.
        bool isWait = true;
        bool isError = false;
        curPlayerObj.SaveAsync().ContinueWith(t =>
        {
            // A faulted or cancelled task counts as a failure; either way isWait is cleared so the
            // polling loop ends.
            if (t.IsFaulted || t.IsCanceled)
            {
                Debug.Log("Error:" + t.Exception);
                isError = true;
            }
            isWait = false;
        });
        while (isWait)
        {
            yield return null;
        }
        //第一次上传时产生的新ObjectID
        if (ObjectID != curPlayerObj.ObjectId)
        {
            Debug.Log("User---- 更新完成之后的ID为：" + curPlayerObj.ObjectId + "\tUserID：" + curPlayerObj["UserId"]);
            // Persisting the id lets a later session, where curPlayerObj starts null, attach it
            // and keep updating the same record.
            ObjectID = curPlayerObj.ObjectId;
        }
        // Exactly one callback runs per upload, chosen by the task outcome.
        if (isError)
        {
            if (failed != null)
            {
                failed();
            }
        }
        else
        {
            if (finished != null)
            {
                finished();
            }
        }
    }
    //下载云端数据到本地
    IEnumerator DownLoadData(OnFinished finished,OnFinished failed)
    {
        // Read once at the start; an empty id skips the network and goes straight to the new-user
        // path.
        string userId = UserLoginManager.UserID;
        bool isError = false;
        if (userId != string.Empty)
        {
            AVQuery<AVObject> query = new AVQuery<AVObject>(User_Class_Name);
            // Matches the UserId column that UploadData writes; FirstOrDefault below keeps the
            // first returned match, or null when nothing matches.
            query = query.WhereEqualTo("UserId", UserLoginManager.UserID);
            bool isWait = true;
            query.FindAsync().ContinueWith(t =>
            {
                // On failure curPlayerObj keeps its previous value and only failed is called
                // below.
                if (t.IsFaulted || t.IsCanceled)
                {
                    Debug.Log("Error:" + t.Exception);
                    isError = true;
                }
                else
                {
                    curPlayerObj = t.Result.FirstOrDefault();
                }
                isWait = false;
            });
            while (isWait)
            {
                yield return null;
            }
        }
        else
        {
            curPlayerObj = null;
            Debug.Log("User---- 下载时UserId为空，直接判断为新用户");
        }
        if (!isError)
        {
            //如果存档为空，认定为新用户
            if (curPlayerObj != null)
            {
                Debug.Log("User---- 载入存档" + curPlayerObj.ObjectId + "UserID:" + curPlayerObj["UserId"]);
                // Overwrites every local store with the cloud copy and adopts the record's id and
                // its PvpDataId.
                LoadAVObjToLocalData(curPlayerObj);
                if (finished != null)
                {
                    finished();
                }
            }
            else
            {
                Debug.Log("User---- 判断为新用户,并上传存档");
                // Yielding the nested enumerator runs the whole upload inside this coroutine, so
                // UploadData calls finished or failed, and the flag below is set only after the
                // upload ends.
                yield return UploadData(finished, failed);
            }
            // Set after both a load and a new-user upload, whatever that upload's outcome; only a
            // failed query skips it.
            AV_Manager.needGetPlayerData = true;
        }
        else
        {
            if (failed != null)
            {
                failed();
            }
        }

    }
    public static void SwitchSaveData(AVObject playerObj)
    {
        // Loads a record fetched elsewhere and makes it the bound record, so later uploads save
        // onto it.
        curPlayerObj = playerObj;
        LoadAVObjToLocalData(curPlayerObj);
    }
    private static void LoadAVObjToLocalData(AVObject playerObj)
    {
            // Same keys and order as UploadData; each field is passed to its store as text through
            // ToString.
            ZenveRix.LocalInt<LevelData, E_LevelData>.instance.ExternalLoad(playerObj[ZenveRix.LocalInt<LevelData, E_LevelData>.instance.Key()].ToString());
            ZenveRix.LocalInt<GameSystemData, ED_GameSystem>.instance.ExternalLoad(playerObj[ZenveRix.LocalInt<GameSystemData, ED_GameSystem>.instance.Key()].ToString());
            ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.ExternalLoad(playerObj[ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.Key()].ToString());
            ZenveRix.LocalString<RoleData, ED_Role>.instance.ExternalLoad(playerObj[ZenveRix.LocalString<RoleData, ED_Role>.instance.Key()].ToString());
            ZenveRix.LocalString<PVPData, ED_PvpData>.instance.ExternalLoad(playerObj[ZenveRix.LocalString<PVPData, ED_PvpData>.instance.Key()].ToString());
            ZenveRix.LocalString<FloorData, E_Floor>.instance.ExternalLoad(playerObj[ZenveRix.LocalString<FloorData, E_Floor>.instance.Key()].ToString());
            ZenveRix.LocalInt<RebornData, ED_RebornData>.instance.ExternalLoad(playerObj[ZenveRix.LocalInt<RebornData, ED_RebornData>.instance.Key()].ToString());
            ZenveRix.LocalInt<MissionData, E_MissionData>.instance.ExternalLoad(playerObj[ZenveRix.LocalInt<MissionData, E_MissionData>.instance.Key()].ToString());
            ZenveRix.LocalString<MissionStrData, E_MissionStrData>.instance.ExternalLoad(playerObj[ZenveRix.LocalString<MissionStrData, E_MissionStrData>.instance.Key()].ToString());
            ZenveRix.LocalListString<AchievementData, E_AchievementData>.instance.ExternalLoad(playerObj[ZenveRix.LocalListString<AchievementData, E_AchievementData>.instance.Key()].ToString());
            ZenveRix.LocalString<ShopData, ED_ShopData>.instance.ExternalLoad(playerObj[ZenveRix.LocalString<ShopData, ED_ShopData>.instance.Key()].ToString());
            ZenveRix.LocalInt<RedPointData, ED_RedPoint>.instance.ExternalLoad(playerObj[ZenveRix.LocalInt<RedPointData, ED_RedPoint>.instance.Key()].ToString());
            ZenveRix.LocalString<StatisticsData, E_Statistic>.instance.ExternalLoad(playerObj[ZenveRix.LocalString<StatisticsData, E_Statistic>.instance.Key()].ToString());
            ZenveRix.LocalString<ShopGiftData, ED_ShopGift>.instance.ExternalLoad(playerObj[ZenveRix.LocalString<ShopGiftData, ED_ShopGift>.instance.Key()].ToString());
            ZenveRix.LocalListString<PVPRecordData, ED_PvpRecord>.instance.ExternalLoad(playerObj[ZenveRix.LocalListString<PVPRecordData, ED_PvpRecord>.instance.Key()].ToString());
            ZenveRix.LocalString<AngelSkillData, ED_AngelData>.instance.ExternalLoad(playerObj[ZenveRix.LocalString<AngelSkillData, ED_AngelData>.instance.Key()].ToString());
            ZenveRix.LocalInt<GuideData, ED_Guide>.instance.ExternalLoad(playerObj[ZenveRix.LocalInt<GuideData, ED_Guide>.instance.Key()].ToString());
            ZenveRix.LocalString<MailData, ED_Mail>.instance.ExternalLoad(playerObj[ZenveRix.LocalString<MailData, ED_Mail>.instance.Key()].ToString());
            ZenveRix.LocalString<WishData, ED_Wish>.instance.ExternalLoad(playerObj[ZenveRix.LocalString<WishData, ED_Wish>.instance.Key()].ToString());
            ZenveRix.LocalString<SignData, ED_Sign>.instance.ExternalLoad(playerObj[ZenveRix.LocalString<SignData, ED_Sign>.instance.Key()].ToString());
            ZenveRix.LocalInt<A_PvpStepData, ED_A_PvpStep>.instance.ExternalLoad(playerObj[ZenveRix.LocalInt<A_PvpStepData, ED_A_PvpStep>.instance.Key()].ToString());
            ZenveRix.LocalListInt<RoleActionData, ED_RoleAction>.instance.ExternalLoad(playerObj[ZenveRix.LocalListInt<RoleActionData, ED_RoleAction>.instance.Key()].ToString());
            //这是pvp存档的ObjectID，它是额外属性，你需要单独保存
            AV_Manager.ObjectID = playerObj["PvpDataId"].ToString();
            //获取存档的id
            ObjectID = playerObj.ObjectId;
    }
    #region unity default

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion
    #region KM inspector
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", this.gameObject);
    }
    [ContextMenu("下载存档")]
    public void KMDownLoadData()
    {
        // Inspector shortcut that runs the full download-or-create flow with no callbacks.
        CreateLocalData(null,null);
    }
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", this.gameObject);
    }
    #endregion
}
