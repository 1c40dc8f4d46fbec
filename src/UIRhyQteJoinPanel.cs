/*
 * Manages the join cues on screen. It listens to rhythm flow, combo and music events, takes a cue
 * from its pool on each new tip beat, and passes music samples, exits and misses to every live
 * cue. curShowList holds live cues oldest first, and gcList holds hidden cues for reuse. AddToGc
 * moves a cue from one list to the other and returns its grid transforms. The panel also owns the
 * sprite tables indexed by beat offset and one shared swipe effect that cues move while dragging.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIRhyQteJoinPanel : MonoBehaviour {

    public GameObject prbCanClickFx;

    /// <summary>
    /// sprs, sprsTip and sprsMiss are parallel by beat offset; GetSpr(Sprite) relies on that shared
    /// order.
    /// </summary>
    [SerializeField]
    Sprite[] sprs;
    [SerializeField]
    Sprite[] sprsTip;
    [SerializeField]
    Sprite[] sprsMiss;

    public Sprite sprLine;
    public Sprite sprLineTip;
    public Sprite sprLineMiss;

    [SerializeField]
    UIQteJoinObj prbObj;
    [SerializeField]
    bool isShowEff;
    [SerializeField]
    GameObject prbEff;

    GameObject goEff;

    /// <summary>
    /// Set in Awake; cues reach the panel through this field.
    /// </summary>
    public static UIRhyQteJoinPanel instance;

    List<UIQteJoinObj> curShowList = new List<UIQteJoinObj>();
    List<UIQteJoinObj> gcList = new List<UIQteJoinObj>();

    /// <summary>
    /// Out-of-range indices log an error and fall back to entry 0.
    /// </summary>
    public Sprite GetSpr(int index) {
        if (index < sprs.Length) {
            return sprs[index];
        } else {
            Debug.LogError("调用了非法的节拍 " + index);
            return sprs[0];
        }
    }

    /// <summary>
    /// Maps a tip sprite to the normal sprite at the same index; an unknown sprite gives sprs[0].
    /// </summary>
    public Sprite GetSpr(Sprite sprTip) {
        for(int i = 0; i < sprsTip.Length; i++) {
            if (sprsTip[i] == sprTip) {
                return sprs[i];
            }
        }
        return sprs[0];
    }

    public Sprite GetSprTip(int index) {
        if (index < sprsTip.Length) {
            return sprsTip[index];
        } else {
            Debug.LogError("调用了非法的节拍 " + index);
            return sprsTip[0];
        }
    }

    public Sprite GetSprMiss(int index) {
        if (index < sprsMiss.Length) {
            return sprsMiss[index];
        } else {
            Debug.LogError("调用了非法的节拍 " + index);
            return sprsMiss[0];
        }
    }

    /// <summary>
    /// Created on first use as a child of this panel, then reused.
    /// </summary>
    GameObject effSwipe {
        get {
            if (goEff == null) {
                goEff = KMTools.AddGameObj(gameObject, prbEff);
            }
            return goEff;
        }
    }

    void Awake() {
        instance = this;
    }

    void OnEnable() {
        Reset();
    }

    /// <summary>
    /// The index never advances because each Hide ends in AddToGc, which removes the cue from
    /// curShowList.
    /// </summary>
    public void Reset() {
       for(int i = 0; i < curShowList.Count; ) {
            curShowList[i].Hide();
        }
    }

    /// <summary>
    /// The events are static, so handlers subscribed here are removed in OnDestroy.
    /// </summary>
    void Start() {
        RhythmFlowCtrl.eventOnJoinTip += OnTip;
        ComboManager.eventOnCombo += OnCombo;
        RhythmFlowCtrl.eventOnJoinExit += OnExitQte;
        RhythmManager.eventOnMusicPlay += OnMusicPlay;
    }

    void OnDestroy() {
        RhythmFlowCtrl.eventOnJoinTip -= OnTip;
        ComboManager.eventOnCombo -= OnCombo;
        RhythmFlowCtrl.eventOnJoinExit -= OnExitQte;
        RhythmManager.eventOnMusicPlay -= OnMusicPlay;
    }

    /// <summary>
    /// Each music sample advances the tip lines of all live cues.
    /// </summary>
    void OnMusicPlay(int curSample) {
        for(int i = 0; i < curShowList.Count; i++) {
            curShowList[i].UpdateArror(curSample);
        }
    }

    /// <summary>
    /// 退出QTE
    /// </summary>
    void OnExitQte(Section_JoinQte qte, int index) {
        // A true return means the cue hid and left the list, so the same index is read again; only
        // a false return advances.
        for (int i = 0; i < curShowList.Count; ) {
            if (curShowList[i].OnExitQte(qte, index)) {

            } else {
                i++;
            }
        }
    }

    void OnTip(Section_JoinQte hit, int beatIndex) {
        // A beat that continues a join spawns nothing; at offset 3 it makes the section's cues
        // clickable.
        if (hit.IsJoin(beatIndex)) {
            if ((beatIndex - hit.startBeat) == 3) {
                for (int i = 0; i < curShowList.Count; i++) {
                    if (curShowList[i].sec == hit) {
                        curShowList[i].SetAlpha(1f);
                        curShowList[i].SetToClick();
                        curShowList[i].PlayCanClickEf();
                    }
                }
            }
        } else {
            UIQteJoinObj obj = GetObj();
            Transform goStart = null;
            Transform goEnd = null;
            Transform goEnd2 = null;
            Transform goEnd3 = null;
            // A join start claims a random grid slot, then a chain of neighbouring slots, one per
            // further point, each marked taken with GetTrans. JoinCount 1 uses one end, 2 adds a
            // second and 3 a third.
            if (hit.IsJoinStart(beatIndex)) {
                int joinCount = hit.JoinCount(beatIndex);
                //先找开始的Parent
                UIRhyNine_SlicingPanel rd = UIRhyNine_SlicingPanel.instance;
                goStart = rd.GetRandomTransform();
                rd.GetTrans(goStart);
                goEnd = rd.GetAroundTransform(goStart);
                rd.GetTrans(goEnd);
                if (joinCount == 2) {
                    goEnd2 = rd.GetAroundTransform(goEnd);
                    rd.GetTrans(goEnd2);
                } else if (joinCount == 3) {
                    goEnd2 = rd.GetAroundTransform(goEnd);
                    rd.GetTrans(goEnd2);
                    goEnd3 = rd.GetAroundTransform(goEnd2);
                    rd.GetTrans(goEnd3);
                }
            } else {
                goStart = UIRhyNine_SlicingPanel.instance.GetRandomTransform();
            }
            obj.Show(hit, beatIndex, goStart, goEnd, goEnd2, goEnd3);
            curShowList.Add(obj);
            // At offset 3, every cue of the section becomes clickable except the one just added at
            // the end of the list, and all of them get the effect.
            if ((beatIndex - hit.startBeat) == 3) {
                for (int i = 0; i < curShowList.Count; i++) {
                    if (curShowList[i].sec == hit) {
                        curShowList[i].SetAlpha(1f);
                        if (i != curShowList.Count - 1) {
                            //只有不是第0个而且最后一个的才可以变为可点击
                            curShowList[i].SetToClick();
                        }
                        curShowList[i].PlayCanClickEf();
                    }
                }
            }
        }
    }

    void OnCombo(int combo) {
        //点击了
        if (Singleton<ComboManager>.instance.curComboLevel != ComboType.Miss) {
            //提示为串的时候
            if(curShowList.Count > 0 && !curShowList[0].IsJoin) {
                curShowList[0].Hide();
            }            
        }
    }

    UIQteJoinObj GetObj() {
        // Reuses the oldest pooled cue before creating a new child from the prefab.
        if (gcList.Count > 0) {
            UIQteJoinObj obj = gcList[0];
            gcList.Remove(obj);
            return obj;
        }
        UIQteJoinObj go = KMTools.AddChild<UIQteJoinObj>(gameObject, prbObj);
        return go;
    }

    /// <summary>
    /// 设置迷音
    /// </summary>
    /// <param name="obj"></param>
    public void SetMiss(UIQteJoinObj obj,Section_JoinQte sec) {
        // The given cue is hidden only if it is the oldest. It and every later cue of the section
        // are then set to miss using its showIndex.
        if(curShowList.Count > 0 && curShowList[0] == obj) {
            obj.Hide();
        }
        for(int i = 0; i < curShowList.Count; i++) {
            curShowList[i].SetMiss(sec, obj.showIndex);
        }
    }

    /// <summary>
    /// Duplicate adds and missing entries are logged but do not stop the rest; each non-null grid
    /// transform goes back to the slicing panel.
    /// </summary>
    public void AddToGc(UIQteJoinObj obj) {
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

        if (obj.parentStart) {
        	UIRhyNine_SlicingPanel.instance.AddToGc(obj.parentStart);
        }
        if (obj.parentEnd) {
        	UIRhyNine_SlicingPanel.instance.AddToGc(obj.parentEnd);
        }
        if (obj.parentEnd2) {
        	UIRhyNine_SlicingPanel.instance.AddToGc(obj.parentEnd2);
        }
        if (obj.parentEnd3) {
        	UIRhyNine_SlicingPanel.instance.AddToGc(obj.parentEnd3);
        }
    }


    #region 刷子效果
    public void ShowEff() {
        // Effect calls do nothing unless isShowEff is set.
        if (!isShowEff) {
            return;
        }
        effSwipe.SetActive(true);
        isShow = true;
    }

    public void HideEff() {
        if (!isShowEff) {
            return;
        }
        if (isShow) {
            isShow = false;
            // A countdown already running is not restarted, so repeated hides within 0.5 seconds
            // keep the first deadline.
            if (hideTime <= 0) {
                hideTime = 0.5f;
                StartCoroutine(IHideEff());
            }
        }
    }
    bool isShow;
    float hideTime;
    IEnumerator IHideEff() {
        while(hideTime > 0) {
            hideTime -= Time.deltaTime;
            yield return null;
        }
        // The effect stays if ShowEff ran during the countdown, for example a hide at 0 seconds
        // followed by a show at 0.2 seconds.
        if (!isShow) {
            effSwipe.SetActive(false);
        }
    }
    
    public void SetEffPos(Vector3 pos) {
        if (!isShowEff) {
            return;
        }
        effSwipe.transform.position = pos;
    }

    #endregion


    /// <summary>
    /// Returns the oldest live cue, or null when none is shown.
    /// </summary>
    public UIQteJoinObj GetQteObj() {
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
