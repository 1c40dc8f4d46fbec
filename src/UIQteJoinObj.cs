/*
 * Drives one on-screen rhythm cue: either a tap cue, or a join cue whose start point is linked by
 * up to three lines to further points that must be reached in turn. The panel calls Show to place
 * the cue, then calls UpdateArror on each music sample to grow the current line and reveal the
 * next point as its tip window passes. OnPress grades the start tap. OnDrag slides the start image
 * along the line and calls EventJoin to grade each point reached. curJoinIndex is the shared
 * cursor: its setter repoints every cur* field to the current segment. OnExitQte or a miss ends
 * the cue through Hide.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenveRix;
using UnityEngine.EventSystems;

public class UIQteJoinObj : MonoBehaviour {

    [SerializeField]
    GameObject goJoinParent;
    [SerializeField]
    Image imgStart;
    [SerializeField,DisableEdit]
    int mJoinIndex;
    /// <summary>
    /// Segment cursor. A value from 0 to 2 selects that segment's start and end parents, start and
    /// end images, line and drag target. For example, 1 runs from parentEnd to parentEnd2, from
    /// imgJoins[0] to imgJoins[1], with imgLines[1]. Any other value clears curEndParent and stores
    /// 0, while the other cur* fields keep their last values; callers use the null end to detect
    /// that the last point was passed.
    /// </summary>
    int curJoinIndex {
        get { return mJoinIndex; }
        set {
            mJoinIndex = value;
            if (value < 0 || value > 2) {
                curEndParent = null;
                mJoinIndex = 0;
            } else {
                switch (value) {
                    case 0:
                        curStartParent = parentStart;
                        curEndParent = parentEnd;
                        curImageStart = imgStart;
                        break;
                    case 1:
                        curImageStart = imgJoins[0];
                        curStartParent = parentEnd;
                        curEndParent = parentEnd2;
                        break;
                    case 2:
                        curImageStart = imgJoins[1];
                        curStartParent = parentEnd2;
                        curEndParent = parentEnd3;
                        break;
                }

                // Segment n always ends at imgJoins[n] and draws imgLines[n], so imgJoins,
                // imgLines and gosEnd need at least three entries.
                curImageEnd = imgJoins[value];
                curImgLine = imgLines[value];
                goEnd = gosEnd[value];
            }
        }
    }
    Transform curStartParent;
    Transform curEndParent;
    [SerializeField]
    Image[] imgJoins;

    [SerializeField,DisableEdit]
    Image curImageStart;
    [SerializeField, DisableEdit]
    Image curImageEnd;
    [SerializeField]
    Image[] imgLines;

    
    [SerializeField, DisableEdit]
    Image curImgLine;
    [SerializeField]
    GameObject[] gosEnd;
    [SerializeField, DisableEdit]
    GameObject goEnd;

    [SerializeField]
    Animation[] anims;
    [DisableEdit]
    public Transform parentStart;
    [DisableEdit]
    public Transform parentEnd;
    [DisableEdit]
    public Transform parentEnd2;
    [DisableEdit]
    public Transform parentEnd3;

    /// <summary>
    /// One effect slot for the start image and one for each of the three join images, filled lazily
    /// by PlayCanClickEf.
    /// </summary>
    GameObject[] gosFx = new GameObject[4];

    [SerializeField, DisableEdit]
    bool isComboClick;
    [SerializeField, DisableEdit]
    bool isMiss;
    [SerializeField, DisableEdit]
    bool isDragEnd;
    [SerializeField, DisableEdit]
    bool isUpdate;//是否需要更新

    /// <summary>
    /// Both are set by Show, and SetFillByTrain lerps between them; endPos is only assigned for
    /// join cues.
    /// </summary>
    [DisableEdit]
    public Vector3 startPos;
    [DisableEdit]
    public Vector3 endPos;

    RectTransform dragObjRect;

    public Section_JoinQte sec {
        get;
        private set;
    }

    public int showIndex {
        get;
        private set;
    }

    UIRhyQteJoinPanel pnl {
        get { return UIRhyQteJoinPanel.instance; }
    }

    void Start() {
        dragObjRect = transform as RectTransform;
    }

    /// <summary>
    /// A cue is a join when its own beat starts a join in its section.
    /// </summary>
    public bool IsJoin {
        get { return sec.IsJoinStart(showIndex); }
    }

    public int hitMinSample { get { return sec.GetHitSamMin(showIndex); } }
    public int hitMaxSample { get { return sec.GetHitSamMax(showIndex); } }

    /// <summary>
    /// isPress allows one press per Show. minPercent stops drag progress on the current segment
    /// from moving backward.
    /// </summary>
    bool isPress;
    float minPercent;

    /// <summary>
    /// 更新剪头位置
    /// </summary>
    public void UpdateArror(int sample) {
        // Runs only for live join cues; SetToMiss and reaching the final point both turn it off.
        if (isUpdate) {
            // The tip window belongs to the beat of the segment's end point, which is showIndex
            // plus the segment cursor.
            int tipMin = sec.GetTipSamMin(showIndex + curJoinIndex);
            int tipMax = sec.GetTipSamMax(showIndex + curJoinIndex);
            //1.当前时间还未到TIP
            if (tipMin <= sample && sample <= tipMax) {
                // Example: tipMin 1000, tipMax 3000 and sample 2000 give a half-filled line.
                float percent = (sample - tipMin) * 1f / (tipMax - tipMin);
                curImgLine.fillAmount = percent;
            }
            //超过时间
            else if (sample > tipMax) {
                if (curImgLine.fillAmount != 1) {
                    curImgLine.fillAmount = 1f;
                }
                // A disabled end image marks the window as not yet handled, so the reveal below
                // runs once per segment even though samples keep arriving.
                if (!curImageEnd.enabled) {
                    curImageEnd.enabled = true;
                    SetEnableJoin(curJoinIndex, true);
                    // anims[0] belongs to the start image, so the point just revealed uses the
                    // next slot.
                    anims[curJoinIndex + 1].Play("RhyEvent@Shake");
                    anims[curJoinIndex + 1].Sample();
                    // Advancing repoints the cur* fields to the next segment before the checks
                    // below read them.
                    curJoinIndex++;
                    // Same sound rule as Show: beat offset 3 inside the section gets its own
                    // sound.
                    if((showIndex - sec.startBeat + curJoinIndex) == 3) {
                        RhythmSoundCtrl.PlaySound("Chan1");
                        
                    }else {
                        RhythmSoundCtrl.PlaySound("SandHammer1");
                    }
                    #region 过渡设置
                    // curEndParent is null when the next segment has no target. That happens when
                    // the cursor went past 2, or when that parent was passed as null, as for a cue
                    // with two ends reaching index 2.
                    if (curEndParent != null) {
                        curImageEnd.transform.position = curEndParent.position;
                        SetToJoinMode();
                    } else {
                        //走到终点
                        isUpdate = false;
                        // Setting 0 restores the first segment's fields, so dragging starts from
                        // the first line.
                        curJoinIndex = 0;
                    }
                    #endregion
                    
                }
            }
        }
    }

    /// <summary>
    /// 显示tip
    /// </summary>
    /// <param name="q"></param>
    /// <param name="showIndex"></param>
    /// <param name="parentS"></param>
    public void Show(Section_JoinQte q, int showIndex, Transform parentS,Transform parentE = null,Transform parentE2 =null,Transform parentE3 = null) {
        // Per-cue state is cleared here because the panel reuses objects from its pool.
        isPress = false;
        isComboClick = false;
        isMiss = false;
        isDragEnd = false;
        minPercent = 0;
        sec = q;
        this.showIndex = showIndex;
        parentStart = parentS;
        parentEnd = parentE;
        parentEnd2 = parentE2;
        parentEnd3 = parentE3;

        // Join images and lines start hidden; UpdateArror reveals them one by one.
        SetFalseEnableJoins();

        // Sprites are picked by the beat's offset inside the section; for example, showIndex 12 in
        // a section starting at 10 uses tip sprite 2.
        imgStart.sprite = pnl.GetSprTip(showIndex - sec.startBeat);

        #region 设定开始点
        startPos = parentS.position;
        imgStart.transform.position = startPos;
        #endregion
        string aniName = string.Empty;
        
        if (IsJoin) {
            aniName = "RhyEvent@Shake";
            // Setting the cursor fills the cur* fields that the following lines read, so it must
            // come first.
            curJoinIndex = 0;
            #region 设定线
            curImgLine.sprite = pnl.sprLineTip;
            curImgLine.fillAmount = 0f;
            // parentE must be non-null here; tap cues pass only parentS.
            endPos = parentE.position;
            curImageEnd.transform.position = endPos;
            SetToJoinMode();
            #endregion
            isUpdate = true;
        }
        else {
            aniName = "RhyEvent@Fall";
            SetToClickMode();
            isUpdate = false;
        }

        SetAlpha(GlobalParms.GetFloat("rhy_tip_alpha"));

        anims[0].Play(aniName);
        anims[0].Sample();
        
        gameObject.SetActive(true);
        //音效
        if((showIndex - sec.startBeat) == 3) {
            RhythmSoundCtrl.PlaySound("Chan1");
        } else {
            RhythmSoundCtrl.PlaySound("SandHammer1");
            
        }
    }

    /// <summary>
    /// 设置为可点击的
    /// </summary>
    public void SetToClick() {
        // Each tip sprite is swapped for the normal sprite at the same index in the panel's
        // tables.
        imgStart.sprite = pnl.GetSpr(imgStart.sprite);
        for (int i = 0; i < imgJoins.Length; i++) {
            imgJoins[i].sprite = pnl.GetSpr(imgJoins[i].sprite);
        }
        for(int i = 0; i < imgLines.Length; i++) {
            imgLines[i].sprite = pnl.sprLine;
        }
        for(int i = 0; i < anims.Length; i++) {
            anims[i].Play("RhyEvent@Shake");
        }
    }

    /// <summary>
    /// 播放可以点击的特效
    /// </summary>
    public void PlayCanClickEf() {
        // Slot 0 sits on the start image and slot i on imgJoins[i - 1]. Creation stops at the
        // first hidden join image, so points not yet revealed get no effect. Slots that already
        // exist are simply reactivated.
        for (int i = 0; i < gosFx.Length; i++) {
            if (gosFx[i] == null) {
                GameObject goP = null;
                if (i == 0) {
                    goP = imgStart.gameObject;
                } else {
                    if (!imgJoins[i - 1].enabled) {
                        break;
                    }
                    goP = imgJoins[i - 1].gameObject;
                }
                gosFx[i] = KMTools.AddGameObj(goP, pnl.prbCanClickFx);
            } else {
                gosFx[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Effects are only deactivated, not destroyed, so a pooled object reuses them on its next
    /// show.
    /// </summary>
    private void OnDisable() {
        for (int i = 0; i < gosFx.Length; i++) {
            if (gosFx[i]) {
                gosFx[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// 设置透明度
    /// </summary>
    /// <param name="a"></param>
    public void SetAlpha(float a) {
    }

    /// <summary>
    /// 设置为合流模式
    /// </summary>
    void SetToJoinMode(){
        if (goJoinParent) {
            goJoinParent.SetActive(true);
        }
        // Local positions place and size the line in its parent's space. Example: start (0,0) and
        // end (0,200) put the line at (0,100) with height 200.
        Vector3 startPos = curImageStart.transform.localPosition;
        Vector3 endPos = curImageEnd.transform.localPosition;
        Vector3 curLinePos = (startPos + endPos) / 2f;
        curImgLine.transform.localPosition = curLinePos;
        float dis = Vector3.Distance(startPos, endPos);    //获取对象上两个点的距离
        curImgLine.rectTransform.sizeDelta = new Vector2(curImgLine.rectTransform.sizeDelta.x, dis);
        curImgLine.transform.eulerAngles = UIRhyNine_SlicingPanel.instance.GetRotByJoin(curStartParent, curEndParent);
        curImgLine.sprite = pnl.sprLineTip;
        // Origin 1 with amount 0 gives an empty line for UpdateArror to grow; SetFill later
        // switches the origin to 0 while dragging.
        curImgLine.fillOrigin = 1;
        curImgLine.fillAmount = 0f;
        curImgLine.enabled = true;       
        // The end point shows the tip sprite of its own beat, one past the segment's start.
        curImageEnd.sprite = pnl.GetSprTip(showIndex - sec.startBeat + 1 + curJoinIndex);
    }

    /// <summary>
    /// 设置为点击模式
    /// </summary>
    void SetToClickMode() {
        if (goJoinParent) {
            goJoinParent.SetActive(false);
        }
    }

    /// <summary>
    /// 设置为Miss
    /// </summary>
    void SetToMiss() {
        isMiss = true;
        isUpdate = false;
        // beatIndex is the offset inside the section and chooses the miss sprites.
        int beatIndex = showIndex - sec.startBeat;
        if (curImageStart) {
            curImageStart.sprite = pnl.GetSprMiss(beatIndex + curJoinIndex);
        }

        imgStart.sprite = pnl.GetSprMiss(beatIndex);
        // From the current end image onward, each join and its line turns to miss, while points
        // already passed keep their sprites. Offsets of 4 or more are skipped: with beatIndex 1
        // and the cursor at 0, joins 0 and 1 get offsets 2 and 3, and join 2, at offset 4, is left
        // alone.
        if (IsJoin) {
            bool isOver = false;
            for (int i = 0; i < imgJoins.Length; i++) {
                if (!isOver && imgJoins[i] == curImageEnd) {
                    isOver = true;
                }
                if (isOver) {
                    int joinBeatIndex = beatIndex + i + 1;
                    //1没播
                    if (joinBeatIndex < 4) {
                        imgJoins[i].sprite = pnl.GetSprMiss(joinBeatIndex);
                        imgLines[i].sprite = pnl.sprLineMiss;
                    }
                }
            }
            curImgLine.sprite = pnl.sprLineMiss;
        }
    }


    /// <summary>
    /// 全场迷音索引
    /// </summary>
    /// <param name="s"></param>
    /// <param name="index"></param>
    public void SetMiss(Section_JoinQte s, int index) {
        // Marks this cue and every later cue of the same section as missed; earlier cues are
        // untouched.
        if(s == sec) {
            if(showIndex >= index) {
                SetToMiss();
            }
        }
    }

    /// <summary>
    /// 退出ARROR
    /// </summary>
    /// <param name="qte"></param>
    /// <param name="index"></param>
    public bool OnExitQte(Section_JoinQte qte,int index) {

        // Example: showIndex 10 is first checked at index 14, and a join with JoinCount 2 is
        // removed at 16. A true return tells the panel this cue has left its list.
        if (showIndex + 4 == index) {

            if (IsJoin) {
                //不是点击进来的需要设置为miss

                if (!isComboClick && !isMiss) {
                    Singleton<ComboManager>.instance.ResetCombo(null);
                    RhythmSoundCtrl.PlaySound("Battle_SE_Miss");
                    SetToMiss();
                }
                return false;
            } else {
                if (!isMiss) {
                    Singleton<ComboManager>.instance.ResetCombo(parentStart);
                    RhythmSoundCtrl.PlaySound("Battle_SE_Miss");
                }
                Hide();
                return true;
            }
        } else if ((showIndex + 4 + sec.JoinCount(showIndex)) == index){
            if (!isMiss) {
                Singleton<ComboManager>.instance.ResetCombo(null);
                RhythmSoundCtrl.PlaySound("Battle_SE_Miss");
            }
            Hide();
            return true;
        }

        return false;
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public void Hide() {
        gameObject.SetActive(false);
        
        // AddToGc also removes this cue from the panel's show list and releases its grid
        // transforms; the panel's loops depend on that removal.
        pnl.AddToGc(this);
    }


    /// <summary>
    /// 按下
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPress(BaseEventData eventData) {
        // Presses during the section's tip steps are ignored and do not use up the press.
        if (sec.IsTipStep(Singleton<RhythmFlowCtrl>.instance.lastBeatIndex)) {
            return;
        }
        if(isMiss || isPress) {
            return;
        }
        // Set before grading, so a second press in the same show is ignored even when this one
        // misses.
        isPress = true;
        if (sec.IsOverStep(Singleton<RhythmFlowCtrl>.instance.lastBeatIndex, showIndex)) {
            //超时了
            pnl.SetMiss(this, sec);
            Singleton<ComboManager>.instance.ResetCombo(imgStart.transform);
            RhythmSoundCtrl.PlaySound("Battle_SE_Miss");
        } else {
            CheckPressCombo();
        }    
    }

    public void CheckPressCombo() {
        ComboType quality = Singleton<ComboManager>.instance.CheckJoinQte(sec, showIndex, imgStart.transform);
        bool isMiss2 = quality == ComboType.Miss;

        if (isMiss2) {
            RhythmSoundCtrl.PlaySound("Battle_SE_Miss");
        } else {
            RhythmSoundCtrl.PlaySound("Battle_SE_Hit");
        }


        // For joins, a good press unlocks dragging through isComboClick and shows the swipe effect
        // at the start point; a miss freezes the cue.
        if (IsJoin) {
            if (quality == ComboType.Miss) {
                isComboClick = false;
                SetToMiss();
            } else {
                isComboClick = true;
            }
            pnl.SetEffPos(imgStart.transform.position);
            pnl.ShowEff();
        }
    }

    public void OnDrag(BaseEventData eventData) {
        // Drags count only after a good press on a live join that has not finished dragging.
        if (isMiss || !IsJoin || isDragEnd || !gameObject.activeSelf) {
            return;
        }
        if (!isComboClick) {
        	return;
        }
        PointerEventData pData = eventData as PointerEventData;
        // Touching the current end target grades the point directly. Otherwise the touch is mapped
        // onto this rect's plane and moves the start image along the line.
        if (pData.pointerEnter == goEnd) {
            EventJoin();
        }else {
            Vector3 touch;
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(dragObjRect, pData.position, pData.pressEventCamera, out touch)) {
                SetFill(touch);
            }
        }
    }

    /// <summary>
    /// 触发合流
    /// </summary>
    void EventJoin() {
       // The point is graded on its own beat: one past the cue's beat, plus the segments already
       // done.
       ComboType quality = Singleton<ComboManager>.instance.CheckJoinQte(sec, showIndex + 1 + curJoinIndex, curImageEnd.transform);
       if(quality == ComboType.Miss) {
            RhythmSoundCtrl.PlaySound("Battle_SE_Miss");
            SetToMiss();
            isMiss = true;
            isDragEnd = true;
        }else {
            RhythmSoundCtrl.PlaySound("Battle_SE_Hit");
            // Hiding the reached join image and advancing the cursor repoints the line, images and
            // target to the next segment.
            imgJoins[curJoinIndex].enabled = false;
            curJoinIndex++;
            if (curEndParent) {
                // The moving start image takes the normal sprite of the beat just reached, and
                // drag progress restarts for the new segment.
                imgStart.sprite = pnl.GetSpr(showIndex - sec.startBeat + curJoinIndex);
                minPercent = 0f;
            } else {
                // No further target means the last point was reached, so the cue ends.
                Hide();
            }
        }
        pnl.HideEff();
    }

    /// <summary>
    /// 设置线和点
    /// </summary>
    /// <param name="touchPos"></param>
    public void SetFill(Vector3 touchPos) {
        pnl.SetEffPos(touchPos);
        if (curImgLine.fillOrigin != 0) {
            curImgLine.fillOrigin = 0;
        }
        Vector3 startPos = curStartParent.position;
        Vector3 endPos = curImageEnd.transform.position;
        // The axis runs from end to start, so a non-positive dot means the touch lies toward the
        // end; touches behind the start are ignored.
        Vector3 lineStartEnd = startPos - endPos;
        Vector3 realMove = Vector3.Project(touchPos - startPos, lineStartEnd);
        float dot = Vector3.Dot(lineStartEnd, realMove);
        if(dot <= 0) {
            // Example: a 200-unit segment with a 50-unit projection gives 0.25. The line is left
            // three quarters full and the start image a quarter of the way along. minPercent holds
            // the largest value so far, so the image never slides back.
            float percent = Mathf.Clamp01(realMove.magnitude / lineStartEnd.magnitude);
            if (percent < minPercent) {
                percent = minPercent;
            } else {
                minPercent = percent;
            }
            curImgLine.fillAmount = 1 - percent;
            imgStart.transform.position = Vector3.Lerp(startPos, endPos, percent);
            // Only a fully clamped 1 triggers the join here; OnDrag can also trigger it on the end
            // target.
            if(percent == 1) {
                EventJoin();
            }
        }
        
    }

    /// <summary>
    /// 剑帝训练
    /// </summary>
    /// <param name="value"></param>
    public void SetFillByTrain(float value) {
        // Driven by a value instead of a touch. value is the remaining fill, so the start image
        // sits at 1 - value between Show's startPos and endPos, and 0 grades the point.
        if (curImgLine.fillOrigin != 0) {
            curImgLine.fillOrigin = 0;
        }
        curImgLine.fillAmount = value;
        imgStart.transform.position = Vector3.Lerp(startPos, endPos, 1 - value);
        if (value == 0) {
            EventJoin();
        }
    }




    void SetEnableJoin(int joinIndex,bool enable) {
        imgJoins[joinIndex].enabled = enable;
        imgLines[joinIndex].enabled = enable;
    }

    /// <summary>
    /// Show calls this so a reused object starts with all three joins and lines hidden.
    /// </summary>
    void SetFalseEnableJoins() {
        SetEnableJoin(0, false);
        SetEnableJoin(1, false);
        SetEnableJoin(2, false);
    }

    public void KMDebug() {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }


    [UnityEngine.ContextMenu("设定Line")]
    public void TestSetImg() {

    }

    public void KMEditor() {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
