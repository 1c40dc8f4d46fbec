/*
 * One rhythm QTE marker on the nine-cell grid. It is pooled and managed by UIRhySwipeQtePanel.
 * Show places the marker on a free cell and chooses swipe mode (a rotated arrow and number) or hit
 * mode (a main image) from the section. Drag handlers judge a swipe once the pointer has moved far
 * enough, sending the start sample and the angle error to ComboManager. OnPress judges taps on hit
 * beats. Hide returns the object to the panel's pool and its grid cell to UIRhyNine_SlicingPanel,
 * so the marker must be hidden before it can be reused.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIQteSwipeObj : MonoBehaviour {

    /// <summary>
    /// The grid cell this marker occupies. It is handed back to the slicing panel on Hide.
    /// </summary>
    public Transform parent;
    [SerializeField]
    private Transform trsRotate;
    [SerializeField]
    private Image imgMain;
    [SerializeField]
    private Image imgArrow;
    [SerializeField]
    private Image imgNum;
    [SerializeField]
    private Image imgNull;
    [SerializeField]
    private Animation anim;
    public Section_SwipeQte sec;
    public int showIndex { get; private set; }
    private RectTransform dragObjRect;
    private Vector2 startDragPos;
    private bool isStart;
    public bool isMiss { get; private set; }
    private Vector2 yAxis = new Vector2(0, 1);
    private GameObject goFx;

    private UIRhySwipeQtePanel pnl
    {
        get
        {
            return UIRhySwipeQtePanel.instance;
        }
    }

    public bool isSwipe
    {
        get
        {
            return sec.IsSwipe(showIndex);
        }
    }

    /// <summary>
    /// Audio sample captured when the swipe starts. It is the timing used to judge the swipe.
    /// </summary>
    int sample;

    void Start() {
        dragObjRect = transform as RectTransform;
    }

    /// <summary>
    /// Starts tracking a swipe only on a live, non-missed swipe beat outside the tip step. It
    /// records the start position and sample and shows the trail effect there.
    /// </summary>
    public void OnDragStart(BaseEventData eventData) {
        if (isMiss) {
            return;
        }
        if (!isSwipe) {
            return;
        }
        if (sec.IsTipStep(RhythmFlowCtrl.instance.lastBeatIndex)) {
            return;
        }
        sample = RhythmManager.instance.curSample;
        PointerEventData e = eventData as PointerEventData;
        startDragPos = e.position;
        pnl.ShowEff();
        pnl.SetEffPos(e.position);
        isStart = true;
    }

    /// <summary>
    /// Guide path: it records the sample and plays the hit sound. OnGuideEnd then judges with a
    /// zero angle offset, as if the swipe followed the arrow exactly.
    /// </summary>
    public void OnGuideStart() {
        sample = RhythmManager.instance.curSample;
        RhythmSoundCtrl.PlaySound("Battle_SE_Hit");
    }

    public void OnGuideEnd() {
        ComboType ct = ComboManager.instance.CheckSwipeQte(this.sec, this.showIndex, sample, 0, transform);
        if (ct == ComboType.Miss) {
            pnl.SetMiss(this, this.sec, this.showIndex);
        }
    }

    /// <summary>
    /// The trail follows the finger on every event, but the swipe is judged at most once per drag,
    /// when the screen-space distance from the start first exceeds 100.
    /// </summary>
    public void OnDrag(BaseEventData eventData) {
        if (isMiss) {
            return;
        }
        if (!isSwipe) {
            return;
        }
        if (isStart == false) {
            return;
        }
        if (sec.IsTipStep(RhythmFlowCtrl.instance.lastBeatIndex)) {
            return;
        }
        PointerEventData ed = eventData as PointerEventData;
        Vector3 worldPoint;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(dragObjRect, ed.position, ed.pressEventCamera, out worldPoint)) {
            // 扫光跟随手指
            pnl.SetEffPos(worldPoint);
        }
        // 计算距离判断时机
        Vector2 endPos = ed.position;
        float distance = Vector2.Distance(endPos, startDragPos);
        if (distance > 100) {
            // 只判断一次
            isStart = false;
            // 计算滑动方向 
            Vector2 dir = endPos - startDragPos;

            // 计算当前图片的方向
            float myRot = trsRotate.eulerAngles.z;
            myRot %= 360;
            myRot = Mathf.Abs(myRot);
            // 夹角偏移
            float rotOffset = Vector2.Angle(trsRotate.up, dir);
            if (gameObject.activeSelf) {
                ComboType ct = ComboManager.instance.CheckSwipeQte(sec, showIndex, sample, rotOffset, transform);
                if (ct == ComboType.Miss) {
                    pnl.SetMiss(this, sec, showIndex);
                    RhythmSoundCtrl.PlaySound("Battle_SE_Miss");
                } else {                    
                    RhythmSoundCtrl.PlaySound("Battle_SE_Hit");
                }
            }
        }
    }

    /// <summary>
    /// Taps are judged only on hit beats, and swipe beats ignore them. Tapping a null beat always
    /// counts as a miss.
    /// </summary>
    public void OnPress() {
        if (isMiss) {
            return;
        }
        if (!isSwipe) {
            if (sec.IsTipStep(RhythmFlowCtrl.instance.lastBeatIndex)) {
                return;
            }
            // 处理空节拍
            if (sec.IsNullBeat(showIndex)) {
                Debug.Log("TODO 点击了空节拍", gameObject);
                pnl.SetMiss(this, sec, showIndex);
                RhythmSoundCtrl.PlaySound("Battle_SE_Miss");
            } else {
                ComboType ct = ComboManager.instance.OnClickHitQTE(sec, showIndex, transform);
                if (ct == ComboType.Miss) {
                    pnl.SetMiss(this, sec, showIndex);
                    RhythmSoundCtrl.PlaySound("Battle_SE_Miss");
                } else {
                    RhythmSoundCtrl.PlaySound("Battle_SE_Hit");
                }

            }
        }
    }

    /// <summary>
    /// A beat before the section start is logged and the object is hidden without being shown.
    /// parent is set before SetToSwipe because the arrow rotation depends on the cell.
    /// </summary>
    public void Show(Section_SwipeQte sec, int showIndex, Transform t) {
        if (showIndex < sec.startBeat) {
            Debug.LogError("showIndex " + showIndex + "sec.startBeat " + sec.startBeat);
            gameObject.SetActive(false);
            return;
        }
        this.sec = sec;
        this.showIndex = showIndex;
        this.parent = t;
        isMiss = false;
        if (isSwipe) {
            SetToSwipe();
        } else {
            SetToHit();
        }
        SetAlpha(GlobalParms.GetFloat("rhy_tip_alpha"));
        // Position of the beat within its section; it selects the tip and number sprites. For
        // example, showIndex 12 with startBeat 9 gives 2.
        int sIndex = showIndex - sec.startBeat;
        if (sec.IsNullBeat(showIndex)) {
            imgNull.enabled = true;
            imgMain.enabled = false;
        } else {
            imgMain.sprite = pnl.GetSprTip(sIndex);
            imgNull.enabled = false;
            // The fourth beat of a section (offset 3) gets the full arrow and a different sound
            // from the earlier beats.
            if (showIndex - sec.startBeat == 3) {
                imgArrow.sprite = pnl.sprArrow;
            } else {
                imgArrow.sprite = pnl.sprArrowTip;
            }
            // 10月23日游戏音乐临时处理 - 如果是第4 个的话给个特殊音效
            if (showIndex - sec.startBeat == 3) {
                RhythmSoundCtrl.PlaySound("Chan1");
            } else {
                RhythmSoundCtrl.PlaySound("SandHammer1");
            }
        }
        if (anim) {
            anim.Play();
            // Sampling right after Play applies the clip's first frame at once, before the next
            // animation update.
            anim.Sample();
        }
        imgNum.sprite = pnl.GetSprNum(sIndex);
        transform.position = t.position;
        gameObject.SetActive(true);
    }

    public void SetAlpha(float a) {
    }

    /// <summary>
    /// Switches a non-null beat to its normal sprite and full arrow and plays the shake clip. It is
    /// used when the section's fourth tip appears.
    /// </summary>
    public void SetToClick() {
        if (!sec.IsNullBeat(showIndex)) {
            imgMain.sprite = pnl.GetSpr(showIndex - sec.startBeat);
            imgArrow.sprite = pnl.sprArrow;
        }
        if (anim) {
            anim.Play("RhyEvent@Shake");
        }
    }

    /// <summary>
    /// The effect object is created once, then only reactivated. OnDisable hides it so a pooled
    /// marker is not reused with the effect still showing.
    /// </summary>
    public void PlayCanClickEf() {
        if (goFx == null) {
            goFx = KMTools.AddGameObj(gameObject, pnl.prbCanClickFx, true, false);
        } else {
            goFx.SetActive(true);
        }
    }

    private void OnDisable() {
        if (goFx) {
            goFx.SetActive(false);
        }
    }

    private void SetToHit() {
        trsRotate.gameObject.SetActive(false);
        imgMain.enabled = true;
        imgNum.enabled = false;
    }

    /// <summary>
    /// The arrow is rotated into the angle range that GetRotate allows for this marker's cell.
    /// </summary>
    private void SetToSwipe() {
        trsRotate.gameObject.SetActive(true);
        imgMain.enabled = false;
        imgNum.enabled = true;

        trsRotate.localEulerAngles = new Vector3(0, 0, UIRhyNine_SlicingPanel.instance.GetRotate(parent));
    }

    /// <summary>
    /// Expires the marker when the exit event is four beats after it. For example, showIndex 10
    /// expires on index 14. A real beat that was never missed resets the combo when it expires.
    /// Returning true tells the panel that this marker left its show list.
    /// </summary>
    public bool OnExitQte(Section_SwipeQte qte, int index) {
        if (showIndex +4  == index) {
            if (sec.IsNullBeat(showIndex)) {
                Debug.Log("隐藏了空节拍", gameObject);
            } else {
                if (!isMiss) {
                    ComboManager.instance.ResetCombo(transform);
                    RhythmSoundCtrl.PlaySound("Battle_SE_Miss");
                } 
            }
            Hide();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Hiding alone does not free the object. AddToGc moves it from the show list to the pool and
    /// frees its grid cell.
    /// </summary>
    public void Hide() {
        gameObject.SetActive(false);
        pnl.AddToGc(this);
    } 

    /// <summary>
    /// A miss at index marks every marker of the same section whose beat is at or before that
    /// index. Its sprites switch to the miss versions.
    /// </summary>
    public void SetMiss(Section_HitQte s, int index) {
        if (s == sec) {
            if (index >= this.showIndex) {
                if (imgMain) {
                    imgMain.sprite = pnl.GetSprMiss(showIndex - sec.startBeat);
                }
                if (imgArrow) {
                    imgArrow.sprite = pnl.sprArrowMiss;
                }
                isMiss = true;
            }
        }
    }

    public Vector3 GetDir() {
        return trsRotate.up;
    }


    #region 测试函数
    /// <summary>
    /// Context-menu helpers that log the angle between two vectors and rotate the arrow by rX
    /// degrees.
    /// </summary>
    public Vector2 to;
    public Vector2 from;
    [ContextMenu("打印角度")]
    void TestAngel() {
        Debug.Log(Vector2.Angle(from, to));
    }

    public float rX = 10;
    [ContextMenu("旋转X度")]
    void TestRotate() {
        trsRotate.Rotate(new Vector3(0, 0, rX));
    }
    #endregion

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
