/*
 * Tab controller for the activity panel with three tabs: sign-in, wish and PVP step. Opening a tab
 * creates its prefab under parent the first time, caches the instance in dictPnls keyed by prefab,
 * and activates only that instance. The tab highlight images switch along with it. On Start, a
 * finished sign-in moves the sign tab to the end and opens wish; otherwise sign-in opens.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using ZenveRix;

public class UIAcivityCtrl : MonoBehaviour
{
    [SerializeField]
    GameObject parent;
    GameObject curPrbPanel;
    [SerializeField]
    UISignManager prbPnlSign;
    [SerializeField]
    UIWishCtrl prbPnlWish;
    [SerializeField]
    UIA_PvpStepCtrl prbPnlPvpStep;
    [SerializeField]
    Transform trsSign;
    [SerializeField]
    Image imgSign;
    [SerializeField]
    Image imgWish;
    [SerializeField]
    Image imgStep;
    Dictionary<GameObject, GameObject> dictPnls = new Dictionary<GameObject, GameObject>();

    void Start()
    {
        if (LocalString<SignData, ED_Sign>.instance.IsFinished())
        {
            if (trsSign)
            {
                // Moves the sign tab to the last position among its siblings.
                trsSign.SetAsLastSibling();
            }
            BtnOpenWish();
        }
        else
        {
            BtnOpenSign();
        }
    }

    void OnEnable()
    {

    }

    GameObject ShowPanel(GameObject prb)
    {
        if (curPrbPanel == prb)
        {
            // Reopening the current tab returns the cached instance without toggling any panel.
            return dictPnls[curPrbPanel];
        }
        curPrbPanel = prb;
        if (!dictPnls.ContainsKey(prb))
        {
            GameObject go = KMTools.AddGameObj(parent, prb);
            dictPnls.Add(prb, go);
        }
        
        // Every cached panel except the chosen one is deactivated.
        foreach (var item in dictPnls)
        {
            bool active = (item.Key == prb);
            item.Value.SetActive(active);
        }
        return dictPnls[curPrbPanel];
    }

    #region Open

    public void BtnOpenSign()
    {
        ShowPanel(prbPnlSign.gameObject);
        if (imgSign)
        {
            imgSign.enabled = true;
        }
        if (imgWish)
        {
            imgWish.enabled = false;
        }
        if (imgStep)
        {
            imgStep.enabled = false;
        }
    }

    public void BtnOpenWish()
    {
        ShowPanel(prbPnlWish.gameObject);
        if (imgSign)
        {
            imgSign.enabled = false;
        }
        if (imgWish)
        {
            imgWish.enabled = true;
        }
        if (imgStep)
        {
            imgStep.enabled = false;
        }
    }

    public void BtnOpenPvpStep()
    {
        ShowPanel(prbPnlPvpStep.gameObject);
        if (imgSign)
        {
            imgSign.enabled = false;
        }
        if (imgWish)
        {
            imgWish.enabled = false;
        }
        if (imgStep)
        {
            imgStep.enabled = true;
        }
    }

    #endregion
}
