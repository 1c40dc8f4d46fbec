/*
 * Shows goTip when a crisis case exists for the building the camera is on. Start subscribes to the
 * camera's floor event and to the case create, finish and reborn events, and each of them reruns
 * CheckHide. OnDestroy removes the same handlers.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 当前建筑危机提示
/// </summary>
public class UICrisisTipByCurBuild : MonoBehaviour {

    [SerializeField] GameObject goTip;
    int curIndex;
    // Use this for initialization
    void Start () {

        CamMoveByFloor.eventFloorNo += OnIndex;

        FloorCaseManager.eventOnCreateCase += OnCreate;
        FloorCaseManager.eventOnFinishCase += OnFinish;
        FloorCaseManager.eventOnReborn += OnFinish;

        CheckHide();
	}

    private void OnDestroy()
    {
        CamMoveByFloor.eventFloorNo -= OnIndex;

        FloorCaseManager.eventOnCreateCase -= OnCreate;
        FloorCaseManager.eventOnFinishCase -= OnFinish;
        FloorCaseManager.eventOnReborn -= OnFinish;

    }

    void OnIndex(int index)
    {
        curIndex = index;
        CheckHide();
    }

    void CheckHide()
    {
        if (!goTip)
        {
            return;
        }
        // With no cases the tip is hidden without scanning the crisis list.
        if (Singleton<FloorCaseManager>.instance.CaseCount < 1)
        {
            goTip.SetActive(false);
        }
        else
        {
            List<ModelFloor> listCases = Singleton<FloorCaseManager>.instance.GetCrisisList();
            for (int i = 0; i < listCases.Count; i++)
            {
                ModelFloor model = listCases[i];
                // The build index is compared with curIndex + 1, so camera index 2 matches a case
                // with build index 3; the first match shows the tip.
                if (model.GetBuildIndex() == curIndex + 1 )
                {
                    goTip.SetActive(true);
                    return;
                }
            }
            goTip.SetActive(false);

        }
    }




    void OnCreate(ModelFloor m)
    {
        CheckHide();
    }

    void OnFinish(ModelFloor m)
    {
        CheckHide();
    }

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", this.gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", this.gameObject);
    }

}
