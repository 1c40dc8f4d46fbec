/*
 * Manages a single open popup. ShowWindowByPrb instantiates each prefab once under this object,
 * caches the result by prefab and shows it, hiding the panel that was open before. The background
 * button is active only while a panel is open. Opening a different panel and HideAllWindow both
 * raise the static eventOnOpen so that buttons and listeners can refresh. instance is set in
 * Awake, so this object must be awake before other code uses it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using ZenveRix;

public class UIPopupCtrl : MonoBehaviour
{
    public delegate void DelOnOpen();
    public static DelOnOpen eventOnOpen;

    [SerializeField]
    UnityEngine.UI.Button btnBg;
    [SerializeField]
    [DisableEdit]
    UnityEngine.GameObject curPanel;
    public GameObject CurShowPrb { get; private set; }
    public static UIPopupCtrl instance { get; private set; }
    /// <summary>
    /// Maps each prefab to its instantiated panel, so reopening a prefab reuses the same panel.
    /// </summary>
    private Dictionary<GameObject, GameObject> dictWindow = new Dictionary<GameObject, GameObject>();
    [SerializeField] private UIPvpPanel prbPvpPanel;
    [SerializeField] private UIRolePanel prbRolePanel;

    void Awake()
    {
        instance = this;
    }

    public UIPvpPanel ShowPvpPanel()
    {
        var pnl = ShowWindowByPrb(prbPvpPanel);
        return pnl;
    }

    public static bool HasPanel()
    {
        if (instance)
        {
            return instance.curPanel != null;
        }
        return false;
    }

    /// <summary>
    /// Only turns off the background button when no panel is open; it doesn't touch panels or raise
    /// eventOnOpen.
    /// </summary>
    public void HideDontNotifyPanel()
    {
        if (curPanel == null)
        {
            btnBg.gameObject.SetActive(false);
        }
    }

    public UIRolePanel ShowRolePanel()
    {
        return ShowWindowByPrb(prbRolePanel);
    }

    void Start()
    {
    }

    public void HideAllWindow()
    {
        // With nothing open this returns early: no event fires and the music effect stays as it
        // is.
        if (curPanel == null)
            return;
        curPanel.SetActive(false);
        btnBg.gameObject.SetActive(false);
        curPanel = null;
        CurShowPrb = null;
        UITopInfoCtrl.instance.HideAll();

        if (eventOnOpen != null)
        {
            eventOnOpen();
        }

        BGMCtrl.SetEffect(false);
    }

    void ShowWindow(GameObject go)
    {
        // Reopening the panel already shown changes nothing and raises no event.
        if (curPanel == go)
            return;
        if (curPanel != null)
        {
            curPanel.SetActive(false);
        }
        else
        {
            // Turned on only when going from no panel to one; switching between panels leaves it
            // on.
            btnBg.gameObject.SetActive(true);
        }
        curPanel = go;
        curPanel.SetActive(true);
        UITopInfoCtrl.instance.HideAll();

        //调整lensflare
        if (curPanel.GetComponent<UIShopCtrl>() != null
            || curPanel.GetComponent<UIAcivityCtrl>() != null)
        {
            BGMCtrl.SetEffect(true);
        }
        else
        {
            BGMCtrl.SetEffect(false);
        }

        if (eventOnOpen != null)
        {
            eventOnOpen();
        }
    }

    public GameObject ShowWindowByPrb(GameObject prb)
    {
        // Set before showing so that eventOnOpen handlers already see the new prefab.
        CurShowPrb = prb;
        if (dictWindow.ContainsKey(prb))
        {
            ShowWindow(dictWindow[prb]);
            return dictWindow[prb];
        }

        GameObject pnl = KMTools.AddGameObj(gameObject, prb, true, false);
        dictWindow.Add(prb, pnl);
        ShowWindow(pnl);
        return pnl;
    }

    public T ShowWindowByPrb<T>(T prb) where T : MonoBehaviour
    {
        // Keyed by the prefab's GameObject, so this shares the cache with the non-generic
        // overload; a cached panel is returned through GetComponent<T>.
        CurShowPrb = prb.gameObject;
        if (dictWindow.ContainsKey(prb.gameObject))
        {
            ShowWindow(dictWindow[prb.gameObject]);
            return dictWindow[prb.gameObject].GetComponent<T>();
        }

        T pnl = KMTools.AddChild(gameObject, prb, true, false);
        dictWindow.Add(prb.gameObject, pnl.gameObject);
        ShowWindow(pnl.gameObject);
        return pnl;
    }

    void HideFinishEvent()
    {
        btnBg.gameObject.SetActive(false);
        curPanel.SetActive(false);
        curPanel = null;
    }

    public void KMDebug()
    {
        UnityEngine.Debug.Log(" ---------KMDebug----------", gameObject);
    }
    public void KMEditor()
    {
        UnityEngine.Debug.Log(" ---------KMEditor----------", gameObject);
    }

}
