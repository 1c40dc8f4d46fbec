/*
 * Spawns and pools four-beat markers. On the flow controller's tip event it creates a marker at a
 * random slot for beat 0 of a section, then passes each beat and exit to every active marker.
 * Active and free markers are kept in two separate lists.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 旋律 
/// </summary>
public class UIRhyFourBeatPanel : MonoBehaviour
{
    [SerializeField] private Sprite[] sprTips;
    public Sprite sprMain;
    public Sprite sprMainTip;
    public Sprite sprMainMiss;

    public Sprite sprMainDa;
    public Sprite sprMainDaMiss;
    [SerializeField]
    private UIRhyFourBeatObj prbObj;
    public static UIRhyFourBeatPanel pnl;
    public Sprite GetSprTip(int index)
    {
        if (index < sprTips.Length)
        {
            return sprTips[index];
        }
        Debug.LogError("调用了非法的节拍 " + index);
        // An out-of-range index is logged and falls back to the first tip sprite.
        return sprTips[0];
    }

    void Awake()
    {
        pnl = this;
    }

    // Use this for initialization
    void OnEnable()
    {
        Reset();
    }

    public void Reset()
    {
        // The index never advances because each Hide calls AddToGc, which removes the marker from
        // curObjs, so the loop ends when the list is empty.
        for (int i = 0; i < curObjs.Count; )
        {
            curObjs[i].Hide();
        }
    }
    void Start()
    {
        RhythmFlowCtrl.eventOnTip += OnBeat;
        RhythmFlowCtrl.eventOnExitRhy += OnExit;
    }

    void OnDestroy()
    {
        RhythmFlowCtrl.eventOnTip -= OnBeat;
        RhythmFlowCtrl.eventOnExitRhy -= OnExit;
    }

    public static UIRhyFourBeatObj lastObj;
    void OnBeat(Section_4Rhythm sec, int cur)
    {
        //开始--点击节拍4拍击中
        int showIndex = cur - sec.startBeat;
        // showIndex is the beat's offset within the section: start 20 and beat 22 give 2, and
        // offset 0 starts a new marker.
        if (showIndex == 0)
        {
            UIRhyFourBeatObj obj = GetObj();
            Transform t = UIRhyNine_SlicingPanel.instance.GetRandomTransform();
            obj.Show(sec, t);

            lastObj = obj;
        }

        for (int i = 0; i < curObjs.Count; i++)
        {
            curObjs[i].OnBeat(sec, showIndex);
        }
    }

    void OnExit(Section_4Rhythm sec, int cur)
    {
        for (int i = 0; i < curObjs.Count; i++)
        {
            curObjs[i].OnExit(sec);
        }
    }

    List<UIRhyFourBeatObj> gcObj = new List<UIRhyFourBeatObj>();
    List<UIRhyFourBeatObj> curObjs = new List<UIRhyFourBeatObj>();
    UIRhyFourBeatObj GetObj()
    {
        UIRhyFourBeatObj obj = null;
        if (gcObj.Count > 0)
        {
            obj = gcObj[0];
            // Reused markers come from the front of the free list; a new child is instantiated
            // from prbObj only when that list is empty.
            gcObj.Remove(obj);

            curObjs.Add(obj);
            return obj;
        }


        obj = KMTools.AddChild(gameObject, prbObj, true) as UIRhyFourBeatObj;
        curObjs.Add(obj);
        return obj;
    }

    public void AddToGc(UIRhyFourBeatObj obj)
    {
        gcObj.Add(obj);
        curObjs.Remove(obj);

        // Releasing the marker also returns its slot transform to the slicing panel.
        UIRhyNine_SlicingPanel.instance.AddToGc(obj.parent);
    }

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
