/*
 * One pooled marker for a four-beat section. The panel shows it on a random slot and forwards
 * every beat and exit of the section to it. The marker plays beat sounds, swaps sprites and judges
 * presses through ComboManager, then returns itself to the panel's pool when it hides.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRhyFourBeatObj : MonoBehaviour
{
    [SerializeField] private Image imgSprite;
    [SerializeField] private Image imgMain;
    [SerializeField] private Animation anim;

    public static UIRhyFourBeatPanel ctrl {
        get { return UIRhyFourBeatPanel.pnl; }
    }
    private Section_4Rhythm sec;
    public Transform parent;

    private bool isMiss;
    private int curIndex;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// 正常开始--准备点击
    /// </summary>
    /// <param name="index"></param>
    public void OnBeat(Section_4Rhythm s, int index)
    {
        curIndex = index;
        // Every active marker receives every beat, so only the one bound to this section reacts.
        // Beats 0 to 2 play the drum; beat 3 shows the hit sprite, or its miss form if an earlier
        // press missed.
        if (s == sec)
        {
            if (index > 3)
            {
                Debug.Log("index is error ---start beat--" + s.startBeat);
                return;
            }

            if (index != 3)
            {
                RhythmSoundCtrl.PlaySound("Battle_SE_Drum");
            }
            else
            {
                imgMain.sprite = isMiss ? ctrl.sprMainDaMiss : ctrl.sprMainDa;
            }
            if (anim) anim.Play();
            imgSprite.sprite = ctrl.GetSprTip(index);
        }
    }

    /// <summary>
    /// 上层窗口调用
    /// </summary>
    public void OnPress()
    {
        if (isMiss) return;
        ComboType ct = Singleton<ComboManager>.instance.OnClickRhy4(sec, transform);
        if (ct == ComboType.Miss)
        {
            // A miss on beat 3 ends the marker at once; an earlier miss leaves it visible in the
            // miss state, which blocks later presses.
            if (curIndex == 3)
            {
                Hide();
            }
            else
            {
                SetToMiss();
            }
        }
        else
        {
            Hide();
            RhythmSoundCtrl.PlaySound("Battle_SE_Hit");
        }
    }

    public void OnExit(Section_4Rhythm s)
    {
        if (s == sec)
        {
            // A marker that leaves its section without a hit or a miss resets the combo; one
            // already missed is not penalised again.
            if (!isMiss)
            {
                Singleton<ComboManager>.instance.ResetCombo(this.transform);
                RhythmSoundCtrl.PlaySound("Battle_SE_Miss");
            }
            Hide();
        }
    }

    public void Show(Section_4Rhythm sec, Transform t)
    {
        this.sec = sec;
        transform.position = t.position;
        gameObject.SetActive(true);
        isMiss = false;
        imgMain.sprite = ctrl.sprMain;
        parent = t;
    }

    void SetToMiss()
    {
        isMiss = true;
        imgMain.sprite = ctrl.sprMainMiss;
        RhythmSoundCtrl.PlaySound("Battle_SE_Miss");
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        ctrl.AddToGc(this);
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
