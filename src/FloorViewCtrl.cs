/*
 * Coordinates the floor views of several buildings. Each building has one FloorViewCreater that
 * handles its layout, while this singleton passes game events on to those creaters and keeps pools
 * of reusable objects. Start initialises each creater with its index, subscribes to floor, reborn,
 * upgrade and crisis events, and polls the upgrade buttons every 0.3 seconds; OnDestroy removes
 * those handlers and empties the static pools. Normal floors register through AddViewFloorToList,
 * and GetFloorView finds the view for a ModelFloor so the handlers can refresh it or place effects
 * on it. Case views, dialogs and effects are taken from the front of a pool and only created from
 * a prefab when that pool is empty.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using ZenveRix;

public class FloorViewCtrl : MonoBehaviour
{
    /// <summary>
    /// One creater per building. Its array index is passed to Init in Start and selects the
    /// building in GetMaxYForCam, and element 0 is the one every guide method reads.
    /// </summary>
    public FloorViewCreater[] floorCreaters;    //楼层生产器

    public FloorView_Normal prbNormalFV;    //普通建筑层的预制
    public FloorView_Buttom prbBaseFV;          //底部建筑层的预制
    public FloorView_Build prbBuildFV;     //建造楼层预制 未解锁界面
    public FloorView_Base prbTopFV;         //顶部层的预制

    public GameObject prbGoLockFloor;       //锁住的楼层预制
    [SerializeField]
    UIFloorItem prbPanelDetail;             //弹出的菜单预制
    [SerializeField]
    UIFloorSelectRole prbSelectRole;        //选择角色的界面
    [SerializeField]
    FloorViewCase prbFloorCase;             //事件预制

    public Transform[] parentsRole;

    /// <summary>
    /// Set in Awake, so it is available to other scripts' Start. If several controllers exist, the
    /// last one to wake wins; the static GetDialog also reads it for the dialog prefab and parent.
    /// </summary>
    public static FloorViewCtrl instance;                                           //单例

    /// <summary>
    /// Holds the most recently opened role selection panel; each BtnOpenSelectRole call replaces
    /// it.
    /// </summary>
    private UIFloorSelectRole pnlSelectRole;                                       //角色选择界面-显示的实例
    
    /// <summary>
    /// Pool of hidden case views: ShowFloorCase takes from the front, and HideFloorCase puts views
    /// back without duplicates.
    /// </summary>
    private List<FloorViewCase> listFloorCase = new List<FloorViewCase>();      //回收站-事件保存的实例
    /// <summary>
    /// Filled only through AddViewFloorToList. GetFloorView and OnRolePos search it in order, and
    /// GuideClickBtnOpenSelectRole uses its first entry.
    /// </summary>
    private List<FloorView_Normal> listFloor = new List<FloorView_Normal>();    //显示的楼层

    public Sprite sprDefaultFloor;          //默认楼层
    public Sprite sprDefaultFloorFrame;     //默认楼层框

    [SerializeField]
    FloorDialog prbDialog;                  //弹窗
    [SerializeField]
    GameObject parentDialog;                //弹窗父级

    [SerializeField]
    Fx_FloorUpgrade prbUpgradeFx;           //楼层升级特效
    [SerializeField]
    Fx_FloorUnlock prbUnlockFx;             //楼层解锁特效

    [SerializeField]
    GameObject fxCrisisStartByCam;          //危机事件触发震动
    [SerializeField]
    GameObject fxCrisisOnOffByFloor;          //危机事件触发震动

    #region 入口
    /// <summary>
    /// 打开角色选择界面-发生之前的回调
    /// </summary>
    /// <param name="item"></param>
    public delegate void DelOnOpenRole(UIFloorSelectRole item);
    /// <summary>
    /// Static, so subscribers need no controller reference. It is raised only after the panel has
    /// been refreshed with its floor.
    /// </summary>
    public static DelOnOpenRole eventOnOpenRole;
    #endregion
    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // Creaters are initialised before any handler is attached, so an event that arrives right
        // after Start finds them ready.
        for (int i = 0; i < floorCreaters.Length; i++)
        {
            floorCreaters[i].Init(i);
        }

        FloorData.eventOnUnlock += OnUnlock;
        FloorData.eventOnRolePos += OnRolePos;
        RebornManager.eventOnReborn += OnReborn;
        FloorManager.eventOnUpgrade += OnFloorUpgrade;
        FloorCaseManager.eventOnCreateCase += OnCrisisCreate;
        FloorCaseManager.eventOnFinishCase += OnCrisisFinish;

        // Called by name on a timer: the first call is immediate, then it repeats every 0.3
        // seconds for the life of this object.
        InvokeRepeating("RefreshFloorUpgradeBtnState", 0F, 0.3F);
    }

    private void OnDestroy()
    {
        // These events are static and outlive this object; without removal they would keep calling
        // into a destroyed controller.
        FloorData.eventOnUnlock -= OnUnlock;
        FloorData.eventOnRolePos -= OnRolePos;
        RebornManager.eventOnReborn -= OnReborn;
        FloorManager.eventOnUpgrade -= OnFloorUpgrade;
        FloorCaseManager.eventOnCreateCase -= OnCrisisCreate;
        FloorCaseManager.eventOnFinishCase -= OnCrisisFinish;

        // The pools are static, so otherwise they would still hold this controller's objects when
        // a later controller starts using them.
        gcDialogs.Clear();
        gcUpgradeList.Clear();
        gcUnlockList.Clear();
    }

    private void RefreshFloorUpgradeBtnState()
    {
        for (int i = 0;i < floorCreaters.Length; i++)
        {
            floorCreaters[i].RefreshBtnUpgrade();
        }
    }

    /// <summary>
    ///  楼层解锁
    /// </summary>
    /// <param name="m"></param>
    private void OnUnlock(ModelFloor m)
    {
        // Every creater is told, because the model alone does not say which building shows it. The
        // unlock effect is placed only after all creaters have refreshed.
        for (int i = 0; i < floorCreaters.Length; i++)
        {
            floorCreaters[i].RefreshUnlockFloor(m);
        }

        EffUnlock(m);
    }

    /// <summary>
    /// 角色分配
    /// </summary>
    /// <param name="m"></param>
    private void OnRolePos(ModelFloor m)
    {
        // Only the first view holding this model is refreshed. A model with no view is ignored
        // silently, whereas GetFloorView logs an error.
        for (int i = 0; i < listFloor.Count; i++)
        {
            if(listFloor[i].model == m)
            {
                listFloor[i].RefreshRole();
                break;
            }
        }
    }

    /// <summary>
    /// 转生
    /// </summary>
    void OnReborn()
    {
        // Rebirth is forwarded to each building's creater; this controller's own list and pools
        // are left as they are.
        for (int i = 0; i < floorCreaters.Length; i++)
        {
            floorCreaters[i].Reborn();
        }
    }

    #region 楼层区域按键
    /// <summary>
    /// 打开角色分配面板详情
    /// </summary>
    /// <param name="m"></param>
    public void BtnOpenDetail(ModelFloor m)
    {
        // UITopInfoCtrl creates the window from the prefab, and it is then filled with the floor
        // model.
        GameObject go = UITopInfoCtrl.instance.ShowWindowByPrb(prbPanelDetail.gameObject);
        UIFloorItem item = go.GetComponent<UIFloorItem>();
        item.Refresh(m);
    }

    /// <summary>
    /// 弹出选择角色
    /// </summary>
    /// <param name="m"></param>
    public void BtnOpenSelectRole(ModelFloor m)
    {
        // The panel is refreshed before eventOnOpenRole fires, so subscribers receive it already
        // showing floor m.
        pnlSelectRole = UITopInfoCtrl.instance.ShowWindowByPrb<UIFloorSelectRole>(prbSelectRole);
        pnlSelectRole.Refresh(m);

        if (eventOnOpenRole != null)
        {
            eventOnOpenRole(pnlSelectRole);
        }


        Debug.Log("进入先角色 介面");
    }
    #endregion

    #region 事件相关
    /// <summary>
    /// 获取事件
    /// </summary>
    /// <returns></returns>
    public FloorViewCase ShowFloorCase(FloorView_Normal fvn)
    {
        // Reuses the oldest pooled view if there is one, otherwise creates a child of this
        // controller. Either way Refresh binds it to fvn, and the caller holds it until
        // HideFloorCase.
        FloorViewCase result = null;
        if (listFloorCase.Count > 0)
        {
            result = listFloorCase[0];

            listFloorCase.RemoveAt(0);
        }
        else
        {
            result = KMTools.AddChild<FloorViewCase>(this.gameObject, prbFloorCase, true);
        }

        result.Refresh(fvn);
        return result;
    }

    /// <summary>
    /// 放回事件
    /// </summary>
    /// <param name="fvc"></param>
    public void HideFloorCase(FloorViewCase fvc)
    {
        // The Contains check keeps a view hidden twice from being handed out twice by
        // ShowFloorCase.
        if (!listFloorCase.Contains(fvc))
        {
            listFloorCase.Add(fvc);
        }
        fvc.gameObject.SetActive(false);
    }
    #endregion

    #region 楼层相关
    /// <summary>
    /// 获取一个楼层
    /// </summary>
    /// <returns></returns>
    public FloorView_Normal GetFloorView(ModelFloor m)
    {
        // Linear search that compares models with ==; the first matching view is returned.
        for (int i = 0; i < listFloor.Count; i++)
        {
            if(listFloor[i].model == m)
            {
                return listFloor[i];
            }
        }

        // On a miss, a diagnostic is built listing the sought model and every displayed floor with
        // its templateID and name. A floor is flagged when FloorData's units lack it or when its
        // templateID equals the sought one; the total data count and the counts for building
        // indexes 0 to 3 are added at the end.
        string lg = "没有找到此楼层："+m.modelRes.Name+" id is "+m.templateID + "\n当前楼层总数为 " + listFloor.Count;
        for (int i = 0; i < listFloor.Count; i++)
        {
            ModelFloor cur = listFloor[i].model;
            lg += ("\nIndex " + i + " id "+cur.templateID + "\tName:" + cur.modelRes.Name);

            if (!ZenveRix.LocalString<FloorData, E_Floor>.instance.units.Contains(cur))
            {
                lg += "\t数据中不包含此楼层！";
            }

            if(m.templateID == cur.templateID)
            {
                lg += "\t找到了ID相同的Model:" + m.GetType().GUID + " -- " + cur.GetType().GUID;
            }
        }
        lg += "\n楼层数据一共有" + ZenveRix.LocalString<FloorData, E_Floor>.instance.units.Count;
        lg += "\n1号楼层数据一共有" + ZenveRix.LocalString<FloorData, E_Floor>.instance.GetBuildingByIndex(0).Count;
        lg += "\n2号楼层数据一共有" + ZenveRix.LocalString<FloorData, E_Floor>.instance.GetBuildingByIndex(1).Count;
        lg += "\n3号楼层数据一共有" + ZenveRix.LocalString<FloorData, E_Floor>.instance.GetBuildingByIndex(2).Count;
        lg += "\n4号楼层数据一共有" + ZenveRix.LocalString<FloorData, E_Floor>.instance.GetBuildingByIndex(3).Count;
        Debug.LogError(lg);
        // Callers must handle null; OnFloorUpgrade, EffUnlock and both crisis handlers check for
        // it.
        return null;
    }

    /// <summary>
    /// 向显示层加入楼层
    /// </summary>
    /// <param name="f"></param>
    public void AddViewFloorToList(FloorView_Normal f)
    {
        listFloor.Add(f);
    }
    
    /// <summary>
    /// 获取摄像机应该移动到的Y
    /// </summary>
    /// <param name="buildIndex"></param>
    /// <returns></returns>
    public float GetMaxYForCam(int buildIndex)
    {
        // buildIndex indexes floorCreaters directly, so it must be below the array length.
        float result = floorCreaters[buildIndex].maxY;
        return result;
    }
    #endregion

    #region 对话框
    /// <summary>
    /// Static pool filled by AddDialogToGc and emptied in OnDestroy.
    /// </summary>
    static List<FloorDialog> gcDialogs = new List<FloorDialog>();

    /// <summary>
    /// 对话
    /// </summary>
    public static FloorDialog GetDialog()
    {
        if (gcDialogs.Count > 0)
        {
            // A pooled dialog is returned without any reset or activation here.
            FloorDialog result = gcDialogs[0];
            gcDialogs.RemoveAt(0);
            return result;
        }
        else
        {
            // With an empty pool and no controller there is no prefab to copy, so null is
            // returned. A pooled dialog can still be handed out without a controller.
            if (instance == null)
            {
                return null;
            }
            FloorDialog item = KMTools.AddChild<FloorDialog>(instance.parentDialog, instance.prbDialog, true);
            return item;
        }
    }

    /// <summary>
    /// 用完对话框后转化到回收站
    /// </summary>
    public static void AddDialogToGc(FloorDialog f)
    {
        // This only records the dialog for reuse; hiding it is left to whoever calls this.
        if (!gcDialogs.Contains(f))
        {
            gcDialogs.Add(f);
        }
    }
    #endregion

    #region 新手引导用
    /// <summary>
    /// 获取解锁建筑的transform
    /// </summary>
    /// <returns></returns>
    public Transform GuideUnlockBuild()
    {
        // All guide lookups read building 0, so they need at least one creater.
        return floorCreaters[0].pieceButtom.btnUnlock;
    }

    /// <summary>
    /// 获取解锁楼层的transform
    /// </summary>
    /// <returns></returns>
    public Transform GuideUnlockFloor()
    {
        return floorCreaters[0].pieceBuild.btnUnlock;
    }

    /// <summary>
    /// 获取楼层升级按钮
    /// </summary>
    /// <returns></returns>
    public Transform GuideGetNormalFloor()
    {
        // Uses the floor that building 0's GetCurFloor returns for index 0.
        return floorCreaters[0].GetCurFloor(0).btnUpgrade;
    }

    public Transform GuideGetSetRole()
    {
        return floorCreaters[0].GetCurFloor(0).btnSetRole;
    }
    #endregion

    #region 特效
    /// <summary>
    /// Static pools for the two effect types, refilled through AddUpgradeFxToGc and
    /// AddUnlockFxToGc.
    /// </summary>
    static List<Fx_FloorUpgrade> gcUpgradeList = new List<Fx_FloorUpgrade>();
    static List<Fx_FloorUnlock> gcUnlockList = new List<Fx_FloorUnlock>();

    /// <summary>
    /// 植入升级特效到回收站
    /// </summary>
    /// <param name="fx"></param>
    public static void AddUpgradeFxToGc(Fx_FloorUpgrade fx)
    {
        if (!gcUpgradeList.Contains(fx))
        {
            gcUpgradeList.Add(fx);
        }
    }

    /// <summary>
    /// 植入解锁特效
    /// </summary>
    /// <param name="fx"></param>
    public static void AddUnlockFxToGc(Fx_FloorUnlock fx)
    {
        if (!gcUnlockList.Contains(fx))
        {
            gcUnlockList.Add(fx);
        }
    }

    /// <summary>
    /// 获取升级特效
    /// </summary>
    /// <returns></returns>
    Fx_FloorUpgrade GetUpgradeFx()
    {
        // Takes the first pooled effect or creates a new child of this controller. Only a new copy
        // gets the prefab's rotation; a pooled effect keeps the rotation it had.
        if (gcUpgradeList.Count > 0)
        {
            Fx_FloorUpgrade result = gcUpgradeList[0];
            gcUpgradeList.Remove(result);
            return result;
        }
        else
        {
            Fx_FloorUpgrade item = KMTools.AddChild<Fx_FloorUpgrade>(this.gameObject, prbUpgradeFx, true,true);
            item.transform.rotation = prbUpgradeFx.transform.rotation;
            return item;
        }
    }

    /// <summary>
    /// 获取解锁特效
    /// </summary>
    /// <returns></returns>
    Fx_FloorUnlock GetUnlockFx()
    {
        // Same pooling as GetUpgradeFx: front of the list first, otherwise a new child of this
        // controller.
        if (gcUnlockList.Count > 0)
        {
            Fx_FloorUnlock result = gcUnlockList[0];
            gcUnlockList.Remove(result);
            return result;
        }
        else
        {
            Fx_FloorUnlock item = KMTools.AddChild<Fx_FloorUnlock>(this.gameObject, prbUnlockFx, true, true);
            return item;
        }
    }

    /// <summary>
    /// 楼层升级
    /// </summary>
    void OnFloorUpgrade(int addlv)
    {
        // The floor is read from FloorManager.lastUpgradeFloor. If no view shows it, no effect is
        // taken from the pool.
        FloorView_Normal floorView = GetFloorView(FloorManager.lastUpgradeFloor);
        if (floorView)
        {
            Fx_FloorUpgrade item = GetUpgradeFx();
            item.transform.position = floorView.transform.position;
            item.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 树立解锁的楼层
    /// </summary>
    /// <param name="m"></param>
    void EffUnlock(ModelFloor m)
    {
        FloorView_Normal floorView = GetFloorView(m);
        if (floorView)
        {
            Fx_FloorUnlock item = GetUnlockFx();
            Vector3 pos = floorView.transform.position;
            // Raised 1.7 above the floor's origin and put at z -0.2. For example, a floor at (2,
            // 10, 0) places the effect at (2, 11.7, -0.2).
            pos.y += 1.7F;
            pos.z = -0.2F;
            item.transform.position = pos;
            item.gameObject.SetActive(true);
        }
    }
    #endregion

    #region 危机事件
    void OnCrisisCreate(ModelFloor m)
    { 
        // During the dancer flow no effect is shown and the camera does not shake.
        if (BattleFlow.IsDancerFlow())
        {
            return;
        }

        if (fxCrisisOnOffByFloor)
        {
            // GetFloorView can return null here, in which case the floor effect is not shown.
            FloorView_Normal floorView = GetFloorView(m);
            if (floorView)
            {
                Vector3 floorPos = floorView.transform.position;
                // Only x and y follow the floor; the effect keeps its own z.
                floorPos.z = fxCrisisOnOffByFloor.transform.position.z;

                fxCrisisOnOffByFloor.transform.position = floorPos;
                fxCrisisOnOffByFloor.SetActive(true);
            }
        }

        if (fxCrisisStartByCam)
        {
            // Reparented under the main camera with local x and y zeroed, so it stays centred in
            // view and keeps its local z.
            Transform cam = Camera.main.transform;
            fxCrisisStartByCam.transform.SetParent(cam);
            Vector3 pos = fxCrisisStartByCam.transform.localPosition;
            pos.x = 0;
            pos.y = 0;
            fxCrisisStartByCam.transform.localPosition = pos;
            fxCrisisStartByCam.SetActive(true);
        }

        // The shake runs even when neither effect object is assigned.
        CameraCtrl.Shake("QTE");
    }

    void OnCrisisFinish(ModelFloor m)
    {
        // Moves the same floor effect to the finished floor and activates it, as OnCrisisCreate
        // does, but without the dancer check or the camera shake.
        if (fxCrisisOnOffByFloor)
        {
            FloorView_Normal floorView = GetFloorView(m);
            if (floorView)
            {
                Vector3 floorPos = floorView.transform.position;
                floorPos.z = fxCrisisOnOffByFloor.transform.position.z;

                fxCrisisOnOffByFloor.transform.position = floorPos;
                fxCrisisOnOffByFloor.SetActive(true);
            }
        }
    }
    #endregion

    public void GuideClickBtnOpenSelectRole()
    {
        // Targets the first registered floor view, so at least one must have been added.
        listFloor[0].BtnOpenSelectRole();
    }

    #region 全局debug
    public void KMDebug()
    {
        // Passing this object as the log context lets the editor highlight it when the entry is
        // clicked.
        Debug.Log(" ---------KMDebug----------", this.gameObject);
    }
    #endregion

    #region 全局debug_editor
    /// <summary>
    /// 编辑器功能
    /// </summary>
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", this.gameObject);
    }

    #endregion
}
