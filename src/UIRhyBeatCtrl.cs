/*
 * On each tip beat RhythmFlowCtrl reports for a Section_4Rhythm, flashes the matching pair of left
 * and right markers and plays a drum sound.
 */
using UnityEngine;

public class UIRhyBeatCtrl : MonoBehaviour
{
    [SerializeField]
    private UIRhyBeatNodeObj imgLeft01;
    [SerializeField]
    private UIRhyBeatNodeObj imgLeft02;
    [SerializeField]
    private UIRhyBeatNodeObj imgLeft03;

    [SerializeField]
    private UIRhyBeatNodeObj imgRight01;
    [SerializeField]
    private UIRhyBeatNodeObj imgRight02;
    [SerializeField]
    private UIRhyBeatNodeObj imgRight03;

    void Start()
    {
        RhythmFlowCtrl.eventOnTip += OnBeat;
    }

    void OnBeat(Section_4Rhythm sec, int cur)
    {
        // Converts to a 1-based beat in the section: startBeat 8 and cur 9 give 2 and flash the
        // second pair; other positions flash nothing.
        switch (cur - sec.startBeat + 1)
        {
            case 1:
                imgLeft01.OnHit();
                imgRight01.OnHit();
                break;
            case 2:
                imgLeft02.OnHit();
                imgRight02.OnHit();
                break;
            case 3:
                imgLeft03.OnHit();
                imgRight03.OnHit();
                break;
        }

        // The drum plays for offsets 0 to 2 and also for any cur before startBeat, where no pair
        // flashes.
        if (cur - sec.startBeat < 3)
        {
            ZenveRix.SoundManager.PlaySound("Battle_SE_Drum", transform.position);
        }
    }

    void OnDestroy()
    {
        RhythmFlowCtrl.eventOnTip -= OnBeat;
    }

    void Update()
    {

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
