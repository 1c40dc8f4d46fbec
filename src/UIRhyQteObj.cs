/*
 * One pooled marker for a beat of a hit QTE section. Show places it on a slot with the tip sprite
 * and sound for that beat, and SetToClick and PlayCanClickEf change its look. OnClick judges a
 * press through ComboManager, and OnExitQte hides the marker four beats after its own beat.
 * UIRhyQtePanel handles misses by calling SetMiss, and Hide returns the marker to that panel's
 * pool.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 讲课连击点击UI
/// </summary>
public class UIRhyQteObj : MonoBehaviour
{
    [SerializeField]
    private Image img;

    [SerializeField] private Image imgFrame;
    [SerializeField] private Image imgNull;

    [SerializeField] private Animation anim;

    public Section_HitQte sec;

    private int showIndex;

    public Transform parent;

    private bool isMiss;

    private UnityEngine.GameObject goFx;

    private UIRhyQtePanel pnl
    {
        get { return UIRhyQtePanel.instance; }
    }

	// Use this for initialization
	void Start () {
		
	}

    /// <summary>
    /// 奖励提示的节拍信息，播放时动画，特效
    /// </summary>
    /// <param name="sec"></param>
    /// <param name="showIndex"></param>
    public void Show(Section_HitQte sec, int showIndex, Transform t)
        //--因为动画问题，有个节拍是--空节拍--一秒倒计时，有个正常的节拍
    {
        // showIndex is an absolute beat number; subtracting startBeat gives the offset 0 to 3 used
        // for sounds and sprites. A null beat shows only the null image and plays no sound.
        if (sec.IsNullBeat(showIndex))
        {
            if (imgFrame)
            {
                imgFrame.enabled = false;
            }
            imgNull.enabled = true;
            img.enabled = false;
            
        }
        else
        {
            imgNull.enabled = false;
            if (imgFrame)
            {
                imgFrame.enabled = true;
            }
            //--声音
            if (showIndex - sec.startBeat == 3)
            {
                // Offset 3 plays Chan1 and the other offsets play SandHammer1; both trigger a
                // haptic impact on the non-Android path.
                RhythmSoundCtrl.PlaySound("Chan1");
            }
            else
            {
                RhythmSoundCtrl.PlaySound("SandHammer1");
            }
            img.enabled = true;
            img.sprite = pnl.GetSprTip(showIndex - sec.startBeat);
        }
        //--透明铺底
        SetAlpha(GlobalParms.GetFloat("rhy_tip_alpha"));
        //--动画
        if (anim)
        {
            anim.Play();
            // Sample applies the animation's first frame at once, before the object is shown.
            anim.Sample();
        }
        this.sec = sec;
        this.showIndex = showIndex;
        this.parent = t;

        isMiss = false;

        transform.position = t.position;
        gameObject.SetActive(true);
    }

    public void SetAlpha(float a)
    {
    }

    public void SetToClick()
    {
        if (!sec.IsNullBeat(showIndex))
        {
            img.sprite = pnl.GetSpr(showIndex - sec.startBeat);
        }
        
        //--动画--变小
        if (anim)
        {
            anim.Play("RhyEvent@Shake");
        }
    }

    public void PlayCanClickEf()
    {
        if (goFx == null)
        {
            // The effect is created on first use and reactivated afterwards; OnDisable hides it,
            // so a reused marker starts without it.
            goFx = KMTools.AddGameObj(gameObject, pnl.prbCanClickFx, true);
        }
        else
        {
            goFx.SetActive(true);
        }
    }

    void OnDisable()
    {
        if (goFx)
        {
            goFx.SetActive(false);
        }
    }

    /// <summary>
    /// 当节拍时常都结束时候，通知节拍显示队列删除 下标+4具体原因UIRhyEventPanel的playcount=3是一样的
    /// </summary>
    /// <param name="qte"></param>
    /// <param name="index"></param>
    public bool OnExitQte(Section_HitQte qte, int index)
    {
        // A marker for beat 13 exits when beat 17 arrives. A null beat or an already missed beat
        // hides quietly; a real beat that was never pressed resets the combo.
        if (showIndex + 4 == index)
        {
            if (sec.IsNullBeat(showIndex))
            {
                Debug.Log("隐藏了空节拍", gameObject);
            }
            else if (!isMiss)
            {
                Singleton<ComboManager>.instance.ResetCombo(this.transform);
                RhythmSoundCtrl.PlaySound("Battle_SE_Miss");
            }
            Hide();
            // True tells the caller this marker has been released.
            return true;
        }
        return false;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        pnl.AddToGc(this);
    }

    /// <summary>
    /// 传入特定一个section 下示一节拍后变miss
    /// </summary>
    /// <param name="s"></param>
    public void SetMiss(Section_HitQte s, int index)
    {
        // Only markers of the same section whose beat is at or after the given index are flagged;
        // for a miss at beat 14, markers at 14 to 16 qualify and 13 does not.
        if (s == sec && showIndex >= index)
        {
            //暂时用一张图代替--只需要动向
            if (img)
            {
                img.sprite = pnl.GetSprTipMiss(showIndex - sec.startBeat);
            }
            isMiss = true;
        }
    }

    /// <summary>
    /// 点击的时候调用节拍
    /// </summary>
    public void OnClick()
    {
        if (isMiss) return;
        // Presses during the section's tip steps, judged by the flow controller's last beat, are
        // ignored. Pressing a null beat counts as a miss.
        if (sec.IsTipStep(Singleton<RhythmFlowCtrl>.instance.lastBeatIndex)) return;
        if (sec.IsNullBeat(showIndex))
        {
            Debug.Log("TODO 点击了空节拍", gameObject);
            pnl.SetMiss(this, sec, showIndex);
            RhythmSoundCtrl.PlaySound("Battle_SE_Miss");
        }
        else
        {
            ComboType ct = Singleton<ComboManager>.instance.OnClickHitQTE(sec, showIndex, transform);
            if (ct == ComboType.Miss)
            {
                pnl.SetMiss(this, sec, showIndex);
                RhythmSoundCtrl.PlaySound("Battle_SE_Miss");
            }
            else
            {
                RhythmSoundCtrl.PlaySound("Battle_SE_Hit");
            }
        }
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
