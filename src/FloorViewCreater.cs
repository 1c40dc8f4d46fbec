/*
 * Builds and keeps the vertical stack of views for one building: a bottom piece, one view per
 * unlocked floor jointed onto the one below, and above them either a top piece once all floors are
 * shown or a build piece offering the next unlock. Pieces are created lazily from prefabs held by
 * FloorViewCtrl. Floor views are pooled in gcList by their position in the building, while
 * listFloor holds the shown ones in stacking order. Init must run first, since it sets buildIndex
 * and fills modelFloors.
 */
using System.Collections.Generic;
using UnityEngine;

public class FloorViewCreater : MonoBehaviour
{

    [SerializeField]
    [ZenveRix.DisableEdit]
    private FloorView_Buttom mButtom;
    [SerializeField]
    [ZenveRix.DisableEdit]
    private FloorView_Base mTop;
    [SerializeField]
    [ZenveRix.DisableEdit]
    private FloorView_Build mBuild;
    [SerializeField]
    [ZenveRix.DisableEdit]
    private GameObject mLock;

    int buildIndex;

    float offlineTime;

    [SerializeField]
    [ZenveRix.DisableEdit]
    List<FloorView_Normal> listFloor = new List<FloorView_Normal>();
    [SerializeField]
    [ZenveRix.DisableEdit]
    List<FloorView_Normal> gcList = new List<FloorView_Normal>();

    List<ModelFloor> modelFloors = new List<ModelFloor>();
    #region property

    public FloorView_Buttom pieceButtom
    {
        get
        {
            if (mButtom == null)
            {
                mButtom = KMTools.AddChild<FloorView_Buttom>(this.gameObject, FloorViewCtrl.instance.prbBaseFV);
                mButtom.gameObject.SetActive(true);
            }
            return mButtom;
        }
    }
    FloorView_Base pieceTop
    {
        get
        {
            if (mTop == null)
            {
                mTop = KMTools.AddChild<FloorView_Base>(this.gameObject, FloorViewCtrl.instance.prbTopFV);
                // The top sprite is chosen by buildIndex only when the piece is first created, so
                // buildIndex must already be set.
                mTop.SetMainSpr(SpriteRes.GetBuildUp(buildIndex));
                mTop.gameObject.SetActive(true);
            }
            return mTop;
        }
    }
    public FloorView_Build pieceBuild
    {
        get
        {
            if (mBuild == null)
            {
                mBuild = KMTools.AddChild<FloorView_Build>(this.gameObject, FloorViewCtrl.instance.prbBuildFV);
            }
            return mBuild;
        }
    }
    GameObject goLock
    {
        get
        {
            if (mLock == null)
            {
                mLock = KMTools.AddGameObj(this.gameObject, FloorViewCtrl.instance.prbGoLockFloor, true, false);
            }
            return mLock;
        }
    }

    /// <summary>
    /// Height of the stack's highest point: the top piece's lower edge when shown, else the last
    /// floor's top, else the build piece's top, else the bottom piece's top. Reading it creates the
    /// top and build pieces if missing.
    /// </summary>
    public float maxY
    {
        get
        {
            if (pieceTop.gameObject.activeSelf)
            {
                return pieceTop.piece.buttomPos.y;
            }
            else if (listFloor.Count > 0)
            {
                return lastFloor.piece.topPos.y;
            }
            else if (pieceBuild.gameObject.activeSelf)
            {
                return pieceBuild.piece.topPos.y;
            }
            return pieceButtom.piece.topPos.y;
        }
    }

    public float centerX
    {
        get
        {
            return transform.position.x;
        }
    }
    #endregion

    #region property private
    FloorView_Normal prbNormalFV
    {
        get
        {
            return FloorViewCtrl.instance.prbNormalFV;
        }
    }
    FloorView_Base lastFloor
    {
        get
        {
            if (listFloor.Count > 0)
            {
                return listFloor[listFloor.Count - 1];
            }
            return null;
        }
    }

    #endregion
    void Start()
    {

    }
    public void Init(int buildIndex)
    {
        this.buildIndex = buildIndex;
        pieceButtom.SetCreater(this);
        pieceButtom.Init(buildIndex);

        // Each building owns a contiguous block of floor indexes; with FloorsByBuild 10, building
        // 2 covers 20 to 29.
        int minIndex = buildIndex * FloorData.FloorsByBuild;
        int maxIndex = (buildIndex + 1) * FloorData.FloorsByBuild;
        for (int i = minIndex; i < maxIndex; i++)
        {
            ModelFloor mf = ZenveRix.LocalString<FloorData, E_Floor>.instance.GetFloor(i);
            modelFloors.Add(mf);
            // Locked floors get no view but stay in modelFloors, so RefreshUnlockFloor can
            // recognise them later.
            if (mf.IsUnlock())
            {
                this.CreateFloor(mf);
            }
        }

        this.RefreshUnlockBuild();
        this.RefreshTop();
    }

    FloorView_Normal CreateFloor(ModelFloor m)
    {
        // The floor's position in this building selects its pooled view, so a floor gets the same
        // view object again after a reborn.
        int index = modelFloors.IndexOf(m);
        FloorView_Normal fvn = GetFloorView(index);
        fvn.Init(m);
        // Joints onto the current highest floor, or onto the bottom piece for the first floor;
        // floors stack in the order they are created.
        if (listFloor.Count > 0)
        {
            fvn.Joint(lastFloor);
        }
        else
        {
            fvn.Joint(pieceButtom);
        }
        listFloor.Add(fvn);

        FloorViewCtrl.instance.AddViewFloorToList(fvn);
        return fvn;
    }

    FloorView_Normal GetFloorView(int index)
    {
        // Grows the pool by one view per recursive call until the index exists; with an empty pool
        // and index 2, three views are created and the third is returned.
        if (index < gcList.Count)
        {
            return gcList[index];
        }
        FloorView_Normal fvn = KMTools.AddChild<FloorView_Normal>(this.gameObject, prbNormalFV);
        gcList.Add(fvn);
        return GetFloorView(index);
    }

    void RefreshBase()
    {
        pieceButtom.Init(buildIndex);
    }

    public void RefreshTop()
    {
        // Full building: the top piece caps the last floor and the build piece is hidden. Partly
        // built: the build piece sits on the last floor. No floors: the build piece sits on the
        // bottom piece only if the building is unlocked.
        if (listFloor.Count == FloorData.FloorsByBuild)
        {
            pieceTop.Joint(lastFloor);
            pieceTop.gameObject.SetActive(true);
            pieceBuild.gameObject.SetActive(false);
        }
        else
        {
            pieceTop.gameObject.SetActive(false);
            if (listFloor.Count > 0)
            {
                pieceBuild.gameObject.SetActive(true);
                pieceBuild.Joint(lastFloor);
                pieceBuild.Refresh();
            }
            else
            {
                if (ZenveRix.LocalString<FloorData, E_Floor>.instance.IsUnlockBuild(buildIndex))
                {
                    pieceBuild.gameObject.SetActive(true);
                    pieceBuild.Joint(pieceButtom); 
                    pieceBuild.Refresh();
                }
                else
                {
                    pieceBuild.gameObject.SetActive(false);
                }
            }
        }
    }

    void RefreshUnlockBuild()
    {
    }
    public void RefreshUnlockFloor(ModelFloor m)
    {
        if (modelFloors.Contains(m))
        {
            RefreshUnlockBuild();
            CreateFloor(m);
            RefreshTop();
        }
    }

    public void Reborn()
    {
        RefreshBase();
        // Each shown floor is reset and dropped from listFloor, but it stays in gcList for reuse
        // when floors are created again.
        while (listFloor.Count > 0)
        {
            listFloor[0].Reborn();
            listFloor.RemoveAt(0);
        }
        RefreshTop();
    }
    public void RefreshBtnUpgrade()
    {
        for (int i = 0; i < listFloor.Count; i++)
        {
            listFloor[i].RefreshButtonsEnable();
        }
    }
    public void BtnUnlockBuild()
    {
        // Refreshes and drops rewards only when FloorManager reports the unlock succeeded; each
        // drop's count is its integer value, spawned 1.5 units above the bottom piece.
        if (Singleton<FloorManager>.instance.UnlockBuild(buildIndex))
        {
            this.pieceButtom.Refresh();
            RefreshTop();

            //掉钻
            BasicValue diamond = StaticJson<StaticFloorFound>.Instance().GetDiamond(buildIndex);
            Vector3 pos = pieceButtom.transform.position;
            pos.y += 1.5f;
            DropCtrl.Draw(DropType.Gem, diamond, diamond.intValue, pos, false, 90);

            //掉重生钻
            BasicValue reborn = StaticJson<StaticFloorFound>.Instance().GetReborn(buildIndex);
            DropCtrl.Draw(DropType.RebornToCurrent, reborn, reborn.intValue, pos, false, 90);

            ZenveRix.SoundManager.PlaySound("Place_Got", transform.position);
        }
    }

    public FloorView_Normal GetCurFloor(int index)
    {
        // The index counts shown floors, not the pool; past the last shown floor it returns null.
        if (index < listFloor.Count)
        {
            return listFloor[index];
        }
        return null;
    }
    #region for editor

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
    #endregion
}
