/*
 * Pops text bubbles over randomly chosen anchor objects while a boss flow runs. Awake builds one
 * hidden pooled bubble per anchor and copies the anchors into a free list. TakeOut pairs the
 * oldest free bubble with a random free anchor and removes both, and each bubble hands itself and
 * its current parent back through AddToGC once it hides. Check starts a repeating TestShow on
 * entering a boss flow and cancels it on leaving one.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenveRix;

public class UIBubbleCtrl : MonoBehaviour
{
    // 范围内 开启霸屏
    // 范围外 关闭霸屏

    public static UIBubbleCtrl instance;
    [SerializeField]
    List<GameObject> parents = new List<GameObject>();
    /// <summary>
    /// Free bubbles, taken from the front so the longest-idle one is reused first.
    /// </summary>
    [SerializeField,DisableEdit]
    List<UIBubbleItem> gcList = new List<UIBubbleItem>();
    [SerializeField]
    UIBubbleItem prbItem;

    /// <summary>
    /// Free anchors; it starts as a copy of parents so the serialized list itself is never
    /// consumed.
    /// </summary>
    [SerializeField, DisableEdit]
    List<GameObject> gcParents = new List<GameObject>();

    [SerializeField]
    string[] strText;

    bool isShowing;

    void Awake()
    {
        instance = this;

        gcParents = new List<GameObject>(parents.ToArray());

        prbItem.gameObject.SetActive(false);
        
        for (int i = 0; i < parents.Count; i++)
        {
            UIBubbleItem item = KMTools.AddChild<UIBubbleItem>(gameObject, prbItem, true, false);
            gcList.Add(item);
        }

        BattleFlow.eventOnFlowEnter += Check;
    }

    void OnDestroy()
    {
        BattleFlow.eventOnFlowEnter -= Check;
    }

    /// <summary>
    /// A duplicate is refused so one bubble cannot be handed out twice; the parent recorded is the
    /// anchor Show placed it under, which returns that anchor to the free list.
    /// </summary>
    public void AddToGC(UIBubbleItem item)
    {
        if (gcList.Contains(item))
        {
            Debug.Log("already contains!!!");
            return;
        }
        gcParents.Add(item.transform.parent.gameObject);
        gcList.Add(item);
    }

    UIBubbleItem TakeOut(out GameObject parent)
    {
        parent = null;
        if (gcList.Count > 0)
        {
            UIBubbleItem gc = gcList[0];
            gcList.RemoveAt(0);
            // With one anchor, the bubble shown at 1 second hides at 4 seconds, so the call at 3
            // seconds finds the pool empty and logs instead of showing.
            int index = Random.Range(0, gcParents.Count);
            parent = gcParents[index];
            gcParents.RemoveAt(index);
            return gc;
        }
        return null;
    }

    void TestShow()
    {
        GameObject parent;
        UIBubbleItem item = TakeOut(out parent);

        if (item && parent)
        {
            item.Show(parent, GetRangeContent());
        }
        else
        {
            Debug.Log("item or parent is null!!");
        }
    }

    string GetRangeContent()
    {
        string str = strText[Random.Range(0, strText.Length)];
        return str;
    }

    void Check(BattleFlowType tp)
    {
        if (isShowing && !BattleFlow.IsBossFlow())
        {
            CancelInvoke("TestShow");
            Debug.Log("Cancel test show");
            isShowing = false;
        }
        else if (!isShowing && BattleFlow.IsBossFlow())
        {
            isShowing = true;
            // First bubble after 1 second, then one every 2 seconds, each staying 3 seconds.
            InvokeRepeating("TestShow", 1f, 2f);
            Debug.Log("Test show");
        }
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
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
