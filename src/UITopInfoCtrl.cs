/*
 * Keeps one popup window per prefab under parentPanel, created on first request and reused after
 * that, with dictWindow mapping each prefab to its instance. ShowWindow opens a prefab's instance
 * if it is inactive and moves it to the front. HideWindow closes one window and recomputes
 * HasPanel from the active children of parentPanel. The typed methods return a component from the
 * instance, and the Show shortcuts open the serialized prefabs.
 */
using System.Collections.Generic;
using UnityEngine;

public class UITopInfoCtrl : MonoBehaviour
{
    public static UITopInfoCtrl instance;

    [SerializeField]
    GameObject parentPanel;

    GameObject lastPanel;

    [SerializeField]
    UIPVPAwardPopPanel prbPvpAward;
    [SerializeField]
    UIRoleItem prbRoleWindows;
    [SerializeField]
    UIShareCtrl prbShareCtrl;
    

    /// <summary>
    /// The key is the prefab and the value its single instance. Entries are never removed, so a
    /// hidden window is reused on the next request.
    /// </summary>
    Dictionary<GameObject, GameObject> dictWindow = new Dictionary<GameObject, GameObject>();

    public static bool HasPanel { get; private set; }

    void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// 显示基础面板
    /// 用于需要关闭只显示一个的情况
    /// </summary>
    /// <param name="prb"></param>
    public GameObject ShowWindowByPrb(GameObject prb)
    {
        if (dictWindow.ContainsKey(prb))
        {
            ShowWindow(prb);
            return dictWindow[prb];
        }
        else
        {
            GameObject childObj = KMTools.AddGameObj(parentPanel, prb, true, false);
            dictWindow.Add(prb, childObj);
            // Deactivated right after creation so that ShowWindow finds it inactive and opens it
            // through UIPopWindow.Show.
            childObj.SetActive(false);
            ShowWindow(prb);
            return childObj;
        }
    }

    /// <summary>
    /// 泛型延展
    /// 返回值：为该预制体的脚本
    /// 用于需要关闭只显示一个的情况
    /// </summary>
    public T ShowWindowByPrb<T>(T prb) where T : MonoBehaviour
    {
        if (dictWindow.ContainsKey(prb.gameObject))
        {
            ShowWindow(prb.gameObject);
            return dictWindow[prb.gameObject].GetComponent<T>();
        }
        else
        {
            T childObj = KMTools.AddChild<T>(parentPanel, prb, true, false);
            dictWindow.Add(prb.gameObject, childObj.gameObject);
            childObj.gameObject.SetActive(false);
            ShowWindow(prb.gameObject);
            return childObj;
        }
    }

    /// <summary>
    /// 直接获取已经存在同时开着的脚本
    /// </summary>
    public T GetComByPrb<T>(T prb) where T:MonoBehaviour
    {
        // Returns the instance's component whether or not it is shown, and null if the prefab was
        // never opened.
        if (dictWindow.ContainsKey(prb.gameObject))
        {
            return dictWindow[prb.gameObject].GetComponent<T>();
        }
        return null;
    }

    private void ShowWindow(GameObject prb)
    {
        foreach(KeyValuePair<GameObject,GameObject> pair in dictWindow)
        {
            if (pair.Key == prb)
            {
                // An already active window is left alone and not brought to the front, though
                // HasPanel is still set.
                if (!pair.Value.activeSelf)
                {
                    UIPopWindow.Show(pair.Value);
                    lastPanel = pair.Value;
                    lastPanel.transform.SetAsLastSibling();
                }
            }
        }
		HasPanel=true;
    }
    public void HideWindow(GameObject pnl)
    {
        UIPopWindow.Hide(pnl);
		HasPanel=false;
		// HasPanel ends true if any child of parentPanel is still active, including children not
		// created here.
		for(int i=0;i<parentPanel.transform.childCount;i++)
		{
			if(parentPanel.transform.GetChild(i).gameObject.activeSelf)
			{
				HasPanel=true;
			}
		}
    }
    /// <summary>
    /// 根据预制体删除
    /// </summary>
    public void HideWindwoByPrb(GameObject prb)
    {
        if (dictWindow.ContainsKey(prb))
        {
            HideWindow(dictWindow[prb]);
        }
    }
    public void HideAll()
    {
        foreach(KeyValuePair<GameObject,GameObject> pair in dictWindow)
        {
            if (pair.Value.activeSelf)
            {
                HideWindow(pair.Value);
            }
        }
        // Cleared after the loop, whatever each HideWindow call computed.
        HasPanel = false;
    }


    public void ShowPvpAward()
    {
        ShowWindowByPrb<UIPVPAwardPopPanel>(prbPvpAward);
    }

    public UIRoleItem ShowRoleWindow()
    {
        return ShowWindowByPrb<UIRoleItem>(prbRoleWindows);
    }

    public UIShareCtrl ShowShareCtrl()
    {
        return ShowWindowByPrb(prbShareCtrl);
    }

    #region 测试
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
