/*
 * Drives one of a pair of floor-navigation buttons; with isLeft set it moves toward lower floor
 * indices, otherwise toward higher ones. It follows the camera's current floor through
 * CamMoveByFloor events and hides itself at the ends of the reachable range. It also lights a
 * crisis marker when a floor in its direction has an open case from FloorCaseManager. A click
 * jumps straight to the nearest crisis floor in that direction, or else steps once.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIBtnCamMoveFloor : MonoBehaviour
{
    /// <summary>
    /// Selects the direction; every visibility, crisis and click decision branches on it.
    /// </summary>
    public bool isLeft;
    #region UI
    [SerializeField]
    private Button btn;
    [SerializeField]
    private Image imgCrisis;
    #endregion

    /// <summary>
    /// Zero-based floor the camera is on; crisis floors are compared through GetBuildIndex() - 1,
    /// so build indices count from one.
    /// </summary>
    private int curIndex;
    void Start ()
    {
        if(btn == null)
        {
            btn = GetComponent<Button>();
        }
        if (btn)
        {
            btn.onClick.AddListener(OnClick);
        }
        CamMoveByFloor.eventFloorNo += OnIndex;
        // Syncs visibility and the marker with the current floor at once instead of waiting for
        // the first floor event.
        OnIndex(CamMoveByFloor.CurFloorNum);

        FloorCaseManager.eventOnCreateCase += OnCreateCrisis;
        FloorCaseManager.eventOnFinishCase += OnFinishCrisis;
        CamMoveByFloor.eventMoveLeft += OnLeft;
        CamMoveByFloor.eventMoveRight += OnRight;
        FloorData.eventOnUnlock += UnlockFloor;
        RebornManager.eventOnReborn += OnReborn;
    }

    void OnDestroy()
    {
        // These events are static, so each handler is detached here to stop it being invoked on a
        // destroyed button.
        CamMoveByFloor.eventFloorNo -= OnIndex;
        FloorCaseManager.eventOnCreateCase -= OnCreateCrisis;
        FloorCaseManager.eventOnFinishCase -= OnFinishCrisis;
        CamMoveByFloor.eventMoveLeft -= OnLeft;
        CamMoveByFloor.eventMoveRight -= OnRight;
        FloorData.eventOnUnlock -= UnlockFloor;
        RebornManager.eventOnReborn -= OnReborn;
    }
    void UnlockFloor(ModelFloor m)
    {
        // An unlock can make the next floor reachable, so visibility is recomputed for the same
        // floor.
        OnIndex(this.curIndex);
    }
    void OnReborn()
    {
        OnIndex(0);
    }

    void SetImg(bool isEnable)
    {
        imgCrisis.enabled = isEnable;
    }

    void OnIndex(int index){
        if (isLeft)
        {
            if (index == 0)
            {
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(true);
            }
        }
        else
        {
            // The upward button shows only if the floor above can be unlocked and the index isn't
            // 3, which caps upward travel.
            if (!ZenveRix.LocalString<FloorData, E_Floor>.instance.CanUnlockBuild(index + 1))
            {
                gameObject.SetActive(false);
            }
            else
            {
                if (index == 3)
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    gameObject.SetActive(true);
                }
            }
        }

        this.curIndex = index;

        if (gameObject.activeSelf)
        {
            CheckCrisis();
        }
    }

    void OnCreateCrisis(ModelFloor m)
    {
        CheckCrisis();
    }

    void OnFinishCrisis(ModelFloor m)
    {
        CheckCrisis();
    }

    void CheckCrisis()
    {
        List<ModelFloor> list = Singleton<FloorCaseManager>.instance.GetCrisisList();
        if (imgCrisis)
        {
            foreach(ModelFloor m in list)
            {
                // Example: with curIndex 2, a crisis on build 2 gives index 1 and lights the lower
                // marker, while build 5 gives index 4 and lights the upper one.
                int index = m.GetBuildIndex() - 1;

                if (isLeft)
                {
                    if (index < curIndex)
                    {
                        SetImg(true);
                        return;
                    }
                }
                else
                {
                    if (index > curIndex)
                    {
                        SetImg(true);
                        return;
                    }
                }
                
            }
            SetImg(false);
        }
    }

    void OnLeft()
    {
        // Routes the camera's left-move event through OnClick, so it gets the same crisis jump as
        // a press.
        if (isLeft)
        {
            OnClick();
        }
    }

    void OnRight()
    {
        if (!isLeft)
        {
            OnClick();
        }
    }

    public void OnClick()
    {
        // Ignores input while hidden or while the camera is still moving, so moves can't overlap.
        if (!gameObject.activeSelf)
        {
            return;
        }
        if (CamMoveByFloor.instance.IsMoving())
        {
            return;
        }

        ModelFloor target = null;

        List<ModelFloor> list = Singleton<FloorCaseManager>.instance.GetCrisisList();

        if (isLeft)
        {
            foreach (ModelFloor m in list)
            {
                if(target != null)
                {
                    // Keeps the highest build index still below the current floor, the nearest
                    // crisis beneath. Example: curIndex 2 with crises on builds 1, 2 and 5 picks
                    // build 2, giving BtnToBuild(1).
                    if(target.GetBuildIndex() < m.GetBuildIndex() && m.GetBuildIndex() < curIndex + 1)
                    {
                        target = m;
                    }
                }
                else
                {
                    if (m.GetBuildIndex() < curIndex + 1)
                    {
                        target = m;
                    }
                }
            }
            if(target != null && target.GetBuildIndex() < curIndex + 1)
            {
                CamMoveByFloor.instance.BtnToBuild(target.GetBuildIndex() - 1);
            }
            else
            {
                CamMoveByFloor.instance.BtnLeft();
            }
        }
        else
        {
            foreach (ModelFloor m in list)
            {
                if(target != null)
                {
                    // Mirror search keeping the lowest build index above the current floor; in the
                    // same example build 5 wins, giving BtnToBuild(4).
                    if (target.GetBuildIndex() > m.GetBuildIndex() && m.GetBuildIndex() > curIndex + 1)
                    {
                        target = m;
                    }
                }
                else
                {
                    if (m.GetBuildIndex() > curIndex + 1)
                    {
                        target = m;
                    }
                }
                
            }
            if(target != null && target.GetBuildIndex() > curIndex + 1)
            {
                CamMoveByFloor.instance.BtnToBuild(target.GetBuildIndex() - 1);
            }
            else
            {
                CamMoveByFloor.instance.BtnRight();
            }
        }
        //防止没有加载到最远方的房间
        if (target != null && target.GetBuildIndex() == curIndex + 1)
        {
            FloorView_Normal viewNormal = FloorViewCtrl.instance.GetFloorView(target);
            // Falls back to the camera's own Y when no view is found, so the move below still has
            // a target.
            float y = CamMoveByFloor.instance.transform.position.y;
            if (viewNormal != null)
            {
                y = viewNormal.GetPosY();
            }
            else
            {
                Debug.LogError("view 为空：" + target.modelRes.Name);
            }
            BeginMoveToY(y);
        }
    }

    public void BeginMoveToY(float y)
    {
        // Every direct move here uses the fixed 0.3f second argument.
        CamMoveByFloor.instance.BeginMoveToY(y, 0.3f);
    }

	// Update is called once per frame
	void Update () {
	
	}


    public void KMDebug()
    {
        // Passing gameObject as context lets the console entry select this object.
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
