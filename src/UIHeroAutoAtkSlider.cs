/*
 * Shows the auto-attack progress bar only while a wheel skill is set, and drives both a slider and
 * an animation from each attack timer tick using the fraction curTime/sumTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHeroAutoAtkSlider : MonoBehaviour
{
    [SerializeField]
    private GameObject parent;
    [SerializeField]
    private Slider sldAtk;
    [SerializeField]
    private Animation animAtk;

    void Start ()
    {
        WheelSkillManager.eventOnSkill += SetSliderActive;
        Hero.eventOnAtkTime += UpdateTime;
        SetSliderActive(WheelSkillManager.instance.curSkill);
    }

    void OnDestroy()
    {
        WheelSkillManager.eventOnSkill -= SetSliderActive;
        Hero.eventOnAtkTime -= UpdateTime;
    }

    public void SetSliderActive(ModelPassiveSkillWheel s)
    {
        parent.SetActive(s != null);
    }

    public void UpdateTime(float curTime, float sumTime)
    {
        if(sldAtk)
        {
            sldAtk.value = curTime / sumTime;
        }

        if(animAtk)
        {
            // Setting normalizedTime, playing, then sampling poses the clip at that fraction right
            // away; e.g. 1.5 of 3 seconds shows the midpoint.
            animAtk["Process@Order"].normalizedTime = curTime / sumTime;
            animAtk.Play();
            animAtk.Sample();
        }
    }

    void Update ()
    {

    }

    // 开发者工具 
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }
    
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
