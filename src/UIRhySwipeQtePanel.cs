/*
 * Shows and pools the swipe QTE markers in response to the rhythm flow and combo events. A tip
 * event takes a pooled or new marker and shows it on a random free grid cell. The marker is hidden
 * when a combo succeeds, when it expires on a swipe exit event, or when it is missed. Every hide
 * goes through AddToGc, which removes the marker from curShowList, adds it to gcList and frees its
 * grid cell. curShowList keeps markers in the order they were shown, so index 0 is always the
 * oldest.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class UIRhySwipeQtePanel : MonoBehaviour {


    [SerializeField]
    private UIQteSwipeObj prbObj;
    public GameObject prbCanClickFx;
    [SerializeField]
    private Sprite[] sprs;
    [SerializeField]
    private Sprite[] sprsTip;
    [SerializeField]
    private Sprite[] sprsMiss;
    [SerializeField]
    private Sprite[] sprsNums;
    public Sprite sprArrow;
    public Sprite sprArrowTip;
    public Sprite sprArrowMiss;

    List<UIQteSwipeObj> curShowList = new List<UIQteSwipeObj>();
    List<UIQteSwipeObj> gcList = new List<UIQteSwipeObj>();

    /// <summary>
    /// An index past the end of the array is logged and falls back to the first sprite. The other
    /// three getters work the same way.
    /// </summary>
    public Sprite GetSpr(int index) {
        if (index < sprs.Length) {
            return sprs[index];
        }
        Debug.LogError("调用了非法的节拍 " + index);
        return sprs[0];
    }

    public Sprite GetSprTip(int index) {
        if (index < sprsTip.Length) {
            return sprsTip[index];
        }
        Debug.LogError("调用了非法的节拍 " + index);
        return sprsTip[0];
    }

    public Sprite GetSprMiss(int index) {
        if (index < sprsMiss.Length) {
            return sprsMiss[index];
        }
        Debug.LogError("调用了非法的节拍 " + index);
        return sprsMiss[0];
    }

    public Sprite GetSprNum(int index) {
        if (index < sprsNums.Length) {
            return sprsNums[index];
        }
        Debug.LogError("调用了非法的节拍 " + index);
        return sprsNums[0];
    }

    [SerializeField]
    private bool isShowEff;
    [SerializeField]
    private GameObject prbEff;
    private GameObject goEff;
    /// <summary>
    /// The swipe trail is created as a child of the panel on first use.
    /// </summary>
    private GameObject effSwipe {
        get {
            if (goEff == null) {
                goEff = KMTools.AddGameObj(gameObject, prbEff, true, false);
                
            }
            return goEff;
        }
    }

    public static UIRhySwipeQtePanel instance;

    private void Awake() {
        instance = this;
    }

    void OnEnable() {
        Reset();
    }

    /// <summary>
    /// Hide removes each marker from curShowList through AddToGc, so index 0 always holds the next
    /// marker until the list is empty.
    /// </summary>
    public void Reset() {
        for (int i = 0; i < curShowList.Count;) {
            // 调用较为稳定
            curShowList[i].Hide();
        }
    }

    /// <summary>
    /// The event sources are static, so OnDestroy removes the same four handlers.
    /// </summary>
    void Start() {
        RhythmFlowCtrl.eventOnSwipeTip += OnTip;
        ComboManager.eventOnCombo += OnCombo;
        RhythmFlowCtrl.eventOnSwipeEnter += OnEnterQte;
        RhythmFlowCtrl.eventOnSwipeExit += OnExitQte;
    }

    void OnDestroy() {
        RhythmFlowCtrl.eventOnSwipeTip -= OnTip;
        ComboManager.eventOnCombo -= OnCombo;
        RhythmFlowCtrl.eventOnSwipeEnter -= OnEnterQte;
        RhythmFlowCtrl.eventOnSwipeExit -= OnExitQte;
    }

    private int curEventCount = 0;
    /// <summary>
    /// Counts swipe enter events. OnCombo uses this count so that successful combos hide no more
    /// markers than have entered.
    /// </summary>
    private void OnEnterQte(Section_SwipeQte qte, int index) {
        curEventCount++;
    }

    private void OnExitQte(Section_SwipeQte qte, int index) {
        for (int i = 0; i < curShowList.Count;) {
            // 调用较为稳定
            bool isRemove = curShowList[i].OnExitQte(qte, index);
            if (isRemove) {
                // i 不变
            } else {
                i++;
            }
        }
    }

    /// <summary>
    /// When the section's fourth beat (offset 3) is tipped, every shown marker of that section
    /// plays the can-click effect. All except the marker just added switch to their click sprites.
    /// </summary>
    private void OnTip(Section_SwipeQte hit, int beatIndex) {
        UIQteSwipeObj obj = GetObj();
        obj.Show(hit, beatIndex, UIRhyNine_SlicingPanel.instance.GetRandomTransform());
        curShowList.Add(obj);
        // 设置特殊的节拍点击渐隐式样
        if (beatIndex - hit.startBeat == 3) {
            // 只显示当前的高亮。
            for (int i = 0; i < curShowList.Count; i++) {
                if (curShowList[i].sec == hit) {
                    curShowList[i].SetAlpha(1);
                    if (i != curShowList.Count - 1) {
                        curShowList[i].SetToClick();
                    }
                    curShowList[i].PlayCanClickEf();
                }
            }
        }
    }

    /// <summary>
    /// Each non-miss combo hides the oldest marker, using up one counted enter event.
    /// </summary>
    private void OnCombo(int combo) {
        if (ComboManager.instance.curComboLevel != ComboType.Miss) {
            // 新加的conbo判断。。。
            if (curShowList.Count > 0 && curEventCount > 0) {
                curEventCount--;
                curShowList[0].Hide();
            }
        }
    }

    /// <summary>
    /// Reuses the first pooled marker. If the pool is empty, it instantiates one under the panel.
    /// </summary>
    UIQteSwipeObj GetObj() {
        if (gcList.Count > 0) {
            UIQteSwipeObj obj = gcList[0];
            gcList.Remove(obj);
            return obj;
        }
        UIQteSwipeObj newObj = KMTools.AddChild<UIQteSwipeObj>(gameObject, prbObj, true, false);
        return newObj;
    }

    /// <summary>
    /// The missed marker is hidden only if it is the oldest. The miss is then spread to the
    /// remaining markers of the section at or before showIndex.
    /// </summary>
    public void SetMiss(UIQteSwipeObj obj, Section_HitQte sec, int showIndex) {
        // 让自己隐藏
        if (curShowList.Count > 0 && obj == curShowList[0]) {
            curShowList[0].Hide();
        }
        // 周围所有auto 隐藏
        for (int i = 0; i < curShowList.Count; i++) {
            curShowList[i].SetMiss(sec, showIndex);
        }
    }

    /// <summary>
    /// Logs an error if the marker is already pooled or is not in the show list. In every case it
    /// still returns the marker's grid cell.
    /// </summary>
    public void AddToGc(UIQteSwipeObj obj) {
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
        UIRhyNine_SlicingPanel.instance.AddToGc(obj.parent);
    }

    public void ShowEff() {
        if (isShowEff == false) {
            return;
        }
        effSwipe.SetActive(true);
        isShow = true;
    }

    /// <summary>
    /// Hiding is delayed by 0.5 seconds. If ShowEff runs during that delay, the coroutine leaves
    /// the trail visible. A coroutine that is already counting down blocks a second one from
    /// starting.
    /// </summary>
    public void HideEff() {
        if (isShowEff == false) {
            return;
        }
        if (isShow == true) {
            isShow = false;
            if (hideTime <= 0f) {
                hideTime = 0.5f;
                StartCoroutine(IHideEff());
            }
        }
    }

    float hideTime;
    bool isShow;
    IEnumerator IHideEff() {
        while (hideTime > 0f) {
            hideTime -= Time.deltaTime;
            yield return null;
        }
        if (!isShow) {
            effSwipe.SetActive(false);
        }
    }

    public void SetEffPos(Vector3 pos) {
        if (isShowEff == false) {
            return;
        }
        effSwipe.transform.position = pos;
    }



    /// <summary>
    /// Returns the oldest marker still shown, or null when none is shown.
    /// </summary>
    public UIQteSwipeObj GetQteObj() {
        if (curShowList.Count > 0) {
            return curShowList[0];
        }
        return null;
    }


    #region 空函数 - - -

    public void KMDebug() {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }

    #endregion



}
