/*
 * Draws a building's base segment, locked or unlocked, with its label, its unlock cost and a red
 * point when gold covers that cost. Init must run first: it sets the building index, picks the
 * sprites for that index, refreshes, and subscribes CheckRedPoint to the timer. BtnUnlock forwards
 * to the creater given by SetCreater.
 */
using UnityEngine;
using ZenveRix;

/// <summary>
/// 底层未解锁
/// </summary>
public class FloorView_Buttom : FloorView_Base
{
    [SerializeField]
    GameObject goLock;                  //锁住
    [SerializeField]
    GameObject goUnlock;                //解锁

    [SerializeField]
    TextMesh txtUnit;		            //楼层标志
    [SerializeField]
    TextMesh txtCost;                   //解锁所需要的金额

    [SerializeField]
    SpriteRenderer sprRedPoint;         //红点点提示是否解锁
    [SerializeField]
    SpriteRenderer sprMainLock;         //主体的锁定

    public Transform btnUnlock;         //解锁建筑进行引导

    int buildIndex;
    /// <summary>
    /// 生产层
    /// </summary>
    FloorViewCreater creater;
    /// <summary>
    /// Records the timer subscription, so OnDestroy only removes a handler that Init added.
    /// </summary>
    bool isInit;

    /// <summary>
    /// 设置父级工程的
    /// </summary>
    /// <param name="c"></param>
    public void SetCreater(FloorViewCreater c)
    {
        creater = c;
    }

    public void Init(int build)
    {
        buildIndex = build;
        srpMain.sprite = SpriteRes.GetBuildDown(build);
        sprMainLock.sprite = SpriteRes.GetBuildDownLock(build);

        Refresh();

        TimeManager.eventOnTimming += CheckRedPoint;
        isInit = true;

        if (txtUnit)
        {//设置引导的高度
            // Only buildings 2 and 3 move the label; the others keep the prefab position.
            if (build == 2)
            {
                txtUnit.transform.localPosition = new Vector3(0, 2.72F, 0);
            }
            else if (build == 3)
            {
                txtUnit.transform.localPosition = new Vector3(0, 3.22F, 0);
            }
        }
    }

    private void OnDestroy()
    {
        if (isInit)
        {
            TimeManager.eventOnTimming -= CheckRedPoint;
        }
    }

    void CheckRedPoint(float time)
    {
        // Only the building that is next to unlock, and only while its lock is shown, updates the
        // red point and the shared flag.
        if (ZenveRix.LocalString<FloorData, E_Floor>.instance.needUnlockBuildIndex == this.buildIndex)
        {
            if (goLock.activeSelf)
            {
                BasicValue need = StaticJson<StaticFloorFound>.Instance().GetCost(buildIndex);
                bool result = ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.Gold >= need;

                sprRedPoint.enabled = result;

                ZenveRix.LocalInt<RedPointData, ED_RedPoint>.instance.SetData(ED_RedPoint.CanUnlockFloorOrBuild, result ? 1 : 0);
            }
        }
    }

    public void Refresh()
    {
        bool isunlock = ZenveRix.LocalString<FloorData, E_Floor>.instance.IsUnlockBuild(buildIndex);
        goLock.SetActive(!isunlock);
        goUnlock.SetActive(isunlock);

        if (txtCost)
        {
            txtCost.text = StaticJson<StaticFloorFound>.Instance().GetCost(buildIndex).ToString();
        }

        // The integer sum is evaluated first, so index 0 gives 1 followed by the suffix rather
        // than 01.
        RefreshUnit(buildIndex + 1 + "号楼");

        // Checks the red point right away instead of waiting for the next timer tick.
        CheckRedPoint(0);
    }

    /// <summary>
    /// 设置标志
    /// </summary>
    /// <param name="txt"></param>
    public void RefreshUnit(string txt)
    {
        if (txtUnit)
        {
            txtUnit.text = txt;
        }
    }

    /// <summary>
    /// 解锁建筑
    /// </summary>
    public void BtnUnlock()
    {
        // Does nothing until SetCreater has been called.
        if (creater)
        {
            creater.BtnUnlockBuild();
        }
    }

    #region 全局debug
    public void KMDebug()
    {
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
