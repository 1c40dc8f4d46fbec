/*
 * Settings panel whose sliders set the dance music, main music and sound volumes and show them as
 * percentages. Any change marks the panel dirty, so disabling it asks the rhythm manager to save
 * volume. A button calls the group-join helper and logs an analytics event only once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using ZenveRix;

public class UISettingPanel : MonoBehaviour
{
    [SerializeField]
    Text txtDanceMusic;

    [SerializeField]
    Text txtMainMusic;

    [SerializeField]
    Text txtMainSound;

    [SerializeField]
    Slider sldDanceMusic;

    [SerializeField]
    Slider sldMainMusic;

    [SerializeField]
    Slider sldMainSound;

    bool needSave;
    void Start()
    {
        // Sliders start from the current stored volumes; the percent labels are only written by
        // the On handlers.
        sldDanceMusic.normalizedValue = RhythmManager.volume;
        sldMainMusic.normalizedValue = SoundManager.musicVolume;
        sldMainSound.normalizedValue = SoundManager.soundVolume;
    }

    void Update()
    {

    }

    void OnDisable()
    {
        if(needSave)
        {
            needSave = false;
            RhythmManager.needSaveVolume = true;
        }
    }

    public void OnDanceMusic(float f)
    {
        // Truncates rather than rounds: 0.999 shows 99%.
        txtDanceMusic.text = (int)(f*100) + "%";
        RhythmManager.volume = f;
        needSave = true;
    }
    public void OnMainMusic(float f)
    {
        txtMainMusic.text = (int)(f*100) + "%"; 
        SoundManager.musicVolume = f;
        needSave = true;
    }
    public void OnMainSound(float f)
    {
        txtMainSound.text = (int)(f*100) + "%"; 
        SoundManager.soundVolume = f;
        needSave = true;
    }

    public void BtnAddQQ()
    {
        QQGroup.AddToQQGroup();
        // A PlayerPrefs flag limits the analytics event to once per device, while the join call
        // runs on every click.
        if(PlayerPrefs.GetInt("joinQQGroup",0) == 0)
        {
            //只记录一次
            Analytics.CustomEvent("joinQQGroup");
            PlayerPrefs.SetInt("joinQQGroup",1);
        }
    }


    #region 调试
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
    #endregion 调试
}
