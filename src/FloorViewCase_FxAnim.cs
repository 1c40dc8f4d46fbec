/*
 * Drives the visuals for one crisis: range effects and two step effects that are hidden as the
 * crisis progresses, click effects at the last input position and, for case index 2, an extra
 * prefab over each crisis NPC. FloorViewCase calls Init once after creating it, OnClick on each
 * tap and OnFinishStep at the step thresholds. OnDisable destroys the NPC add-ons.
 */
using UnityEngine;
using System.Collections.Generic;

public class FloorViewCase_FxAnim : MonoBehaviour {

    protected FloorView_Normal curFvn;
    [SerializeField]
    protected GameObject prbFxClick;
    [SerializeField]
    protected Animation prbAnimClick;
    [SerializeField]
    protected string audioClick;

    [SerializeField]
    protected GameObject[] fxFinishStepRange;
    [SerializeField]
    protected GameObject fxFinishStep01;
    [SerializeField]
    protected GameObject fxFinishStep02;
    [SerializeField]
    protected Animation animFinishStep;
    [SerializeField]
    protected string clipStep01;
    [SerializeField]
    protected string clipStep02;

    [SerializeField]
    private GameObject prbSan;

    [SerializeField]
    private string stateAudio;

    private List<GameObject> listSan = new List<GameObject>();
    // Use this for initialization
    void Start()
    {

    }
    /// <summary>
    /// Reactivates every range and step effect, then replays any steps already reached, so a
    /// controller built partway through a crisis starts in the matching stage.
    /// </summary>
    public virtual void Init(FloorView_Normal fvn)
    {
        curFvn = fvn;
        int crisisCount = fvn.model.curCaseTapCount;
        for (int i = 0; i < fxFinishStepRange.Length; i++)
        {
            fxFinishStepRange[i].SetActive(true);
        }
        if (fvn.model.curCaseIndex == 2)
        {
            // Invoke finds its method by name, so renaming CreateSan, OnStep01 or OnStep02
            // silently stops these calls.
            Invoke("CreateSan", 0.5f);
        }
        if (fxFinishStep01)
        {
            fxFinishStep01.SetActive(true);
        }
        if (fxFinishStep02)
        {
            fxFinishStep02.SetActive(true);
        }

        // Below 14 taps left, the 13-tap threshold in FloorViewCase.BtnClick has already passed;
        // step 1 is scheduled before step 2 (0.1 s vs 0.15 s) so they run in order.
        if (crisisCount < 14)
        {
            Invoke("OnStep01", 0.1f);
        }

        if (crisisCount < 8)
        {
            Invoke("OnStep02", 0.15f);
        }
    }
    void CreateSan()
    {
        List<Npc_AnimCtrl> crisisNpcList = curFvn.NpcCtrl.crisisNpcList;
        for (int i = 0; i < crisisNpcList.Count; i++)
        {
            Npc_AnimCtrl npc = crisisNpcList[i];
            GameObject g = KMTools.AddGameObj(npc.gameObject, prbSan, false, false);
            // The negative x scale mirrors the prefab horizontally; the fixed local offset places
            // it relative to the NPC's origin.
            g.transform.localScale = new Vector3(-1, 1, 1);
            g.transform.localPosition = new Vector3(-0.86f, 1.93f, 0);
            g.gameObject.SetActive(true);
            listSan.Add(g);
        }
    }

    protected virtual void OnDisable()
    {
        for (int i = 0; i < listSan.Count; i++)
        {
            // Unity's overloaded null check skips objects already destroyed along with their NPC.
            if (listSan[i].gameObject)
            {
                Destroy(listSan[i].gameObject);
            }
        }
        listSan.Clear();
    }
    void OnStep01()
    {
        OnFinishStep(1);
    }
    void OnStep02()
    {
        OnFinishStep(2);
    }
    public void PlayStateAudio()
    {
        if (!string.IsNullOrEmpty(stateAudio))
        {
            ZenveRix.SoundManager.PlaySound(stateAudio, InputListener.LastPos);
        }
    }
    public void OnClick()
    {
        if (!string.IsNullOrEmpty(audioClick))
        {
            ZenveRix.SoundManager.PlaySound(audioClick, InputListener.LastPos);
        }

        if (prbFxClick)
        {
            GameObject g = KMTools.AddGameObj(gameObject, prbFxClick, false, false);
            Vector3 p = InputListener.LastPos;
            // Zero z keeps the effect on the sprites' plane, whatever depth the input position
            // has.
            p.z = 0;
            g.transform.position = p;
            Destroy(g, 2);
        }
        if (prbAnimClick)
        {
            Animation anim = KMTools.AddChild<Animation>(gameObject, prbAnimClick);
            Vector3 p = InputListener.LastPos;
            p.z = 0;
            anim.transform.position = p;
            // The spawned animation is removed once its default clip has played for its full
            // length.
            Destroy(anim.gameObject, anim.clip.length);
        }
    }
    /// <summary>
    /// Each call hides one randomly chosen range effect that is still active, so repeated steps
    /// thin them out; any step other than 1 is handled as step 2.
    /// </summary>
    public virtual void OnFinishStep(int step)
    {
        List<GameObject> list = new List<GameObject>();
        for (int i = 0; i < fxFinishStepRange.Length; i++)
        {
            GameObject g = fxFinishStepRange[i];
            if (g.activeSelf)
            {
                list.Add(g);
            }
        }
        if (list.Count > 0)
        {
            GameObject g = list[Random.Range(0, list.Count)];
            g.SetActive(false);
        }


        if (step == 1)
        {
            if (fxFinishStep01)
            {
                fxFinishStep01.SetActive(false);
            }
            if (animFinishStep)
            {
                animFinishStep.Play(clipStep01);
            }
        }
        else
        {
            if (fxFinishStep02)
            {
                fxFinishStep02.SetActive(false);
            }
            if (animFinishStep)
            {
                animFinishStep.Play(clipStep02);
            }
        }
    }
}
