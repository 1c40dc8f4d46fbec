/*
 * Manages single-tap cues for hit sections. On each tip beat it takes a cue from the pool, places
 * it on a random grid slot and appends it to curShowList, which is kept oldest first. A good combo
 * hides the oldest cue, and exits and misses are passed to every live cue. AddToGc returns a
 * hidden cue to the pool and its slot to the grid. Four sprite tables indexed by beat offset
 * supply the cues' images.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIRhyQtePanel : MonoBehaviour {
    [SerializeField]
    UIRhyQteObj prbObj;
    public GameObject prbCanClickFx;

    [SerializeField]
    Sprite[] sprs;
    [SerializeField]
    Sprite[] sprTips;
    [SerializeField]
    Sprite[] sprTipsMiss;
    [SerializeField]
    Sprite[] sprNullTip;



    public static UIRhyQtePanel instance;

    List<UIRhyQteObj> curShowList = new List<UIRhyQteObj>();
    List<UIRhyQteObj> gcList = new List<UIRhyQteObj>();


    /// <summary>
    /// Each getter logs an error and returns entry 0 for an index past the end of its table.
    /// </summary>
    public Sprite GetSpr(int index) {
        if (index < sprs.Length) {
            return sprs[index];
        } else {
            Debug.LogError("调用了非法的节拍 " + index);
            return sprs[0];
        }
    }

    public Sprite GetSprTip(int index) {
        if (index < sprTips.Length) {
            return sprTips[index];
        } else {
            Debug.LogError("调用了非法的节拍 " + index);
            return sprTips[0];
        }
    }


    public Sprite GetSprTipMiss(int index) {
        if (index < sprTipsMiss.Length) {
            return sprTipsMiss[index];
        } else {
            Debug.LogError("调用了非法的节拍 " + index);
            return sprTipsMiss[0];
        }
    }

    public Sprite GetSprNullTip(int index) {
        if (index < sprNullTip.Length) {
            return sprNullTip[index];
        } else {
            Debug.LogError("调用了非法的节拍 " + index);
            return sprNullTip[0];
        }
    }

    void Awake() {
        instance = this;
    }

    void Start() {
        RhythmFlowCtrl.eventOnQteTip += OnTip;
        ComboManager.eventOnCombo += OnCombo;
        RhythmFlowCtrl.eventOnExitQte += OnExitQte;
    }

    void OnDestroy() {
        RhythmFlowCtrl.eventOnQteTip -= OnTip;
        ComboManager.eventOnCombo -= OnCombo;
        RhythmFlowCtrl.eventOnExitQte -= OnExitQte;
    }

    void OnExitQte(Section_HitQte qte,int index) {
        // The index advances only on a false return; after a true return the same index is read
        // again, so the loop ends only when hidden cues have left curShowList through AddToGc.
        for (int i = 0; i < curShowList.Count; ) {
            
            if (curShowList[i].OnExitQte(qte, index)) {
                
            } else {
                i++;
            }

        }
    }

    void OnTip(Section_HitQte hit, int beatIndex) {
        UIRhyQteObj obj = GetObj();
        obj.Show(hit, beatIndex, UIRhyNine_SlicingPanel.instance.GetRandomTransform());
        curShowList.Add(obj);

        // At beat offset 3, the section's earlier cues become clickable and all of them get the
        // effect; the cue just added is left as it was shown.
        if ((beatIndex - hit.startBeat) == 3) {
            for(int i = 0; i < curShowList.Count; i++) {
                if (curShowList[i].sec == hit) {
                    curShowList[i].SetAlpha(1);
                    if (i != curShowList.Count - 1) {
                        //只有不是第0个而且最后一个的才可以变为可点击
                        curShowList[i].SetToClick();
                    }
                    curShowList[i].PlayCanClickEf();
                }
            }
        }
    }

    void OnCombo(int combo) {
        //点击了
        if(Singleton<ComboManager>.instance.curComboLevel != ComboType.Miss && curShowList.Count > 0) {
            curShowList[0].Hide();
        }
    }

    UIRhyQteObj GetObj() {
        // Reuses the oldest pooled cue before creating a new child from the prefab.
        if(gcList.Count > 0) {
            UIRhyQteObj obj = gcList[0];
            gcList.Remove(obj);
            return obj;
        }
        UIRhyQteObj go = KMTools.AddChild<UIRhyQteObj>(gameObject, prbObj);
        return go;
    }


    void OnEnable() {
        Reset();
    }

    public void Reset() {
        // Ends only if each Hide removes its cue from curShowList, which AddToGc does.
        for(int i = 0; i < curShowList.Count; ) {
            curShowList[i].Hide();
        }
    }


    /// <summary>
    /// 设置迷音
    /// </summary>
    /// <param name="obj"></param>
    public void SetMiss(UIRhyQteObj obj,Section_HitQte sec,int showIndex) {
        // The given cue is hidden only if it is the oldest; every cue then receives the miss for
        // this section from showIndex on.
        if (curShowList.Count > 0 && obj == curShowList[0]) {
            curShowList[0].Hide();
        }
        for (int i = 0; i < curShowList.Count; i++) {
            curShowList[i].SetMiss(sec, showIndex);
        }
    }

    public void AddToGc(UIRhyQteObj obj) {
        if (!gcList.Contains(obj)) {
            gcList.Add(obj);
        } else {
            Debug.LogError("already contains element!!!");
        }
        if (curShowList.Contains(obj)) {
            curShowList.Remove(obj);
        } else {
            Debug.LogError("show list not find obj");
        }

        // The cue's grid slot goes back to the slicing panel for reuse.
        UIRhyNine_SlicingPanel.instance.AddToGc(obj.parent);
    }

    /// <summary>
    /// Returns the oldest live cue, or null when none is shown.
    /// </summary>
    public UIRhyQteObj GetQteObj() {
        if(curShowList.Count > 0) {
            return curShowList[0];
        }
        return null;
    }

    public void KMDebug() {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor() {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
