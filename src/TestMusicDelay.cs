/*
 * Debug panel for tuning the Koreographer event delay. It shows the device model once at start and
 * copies the current delay into a text field every frame. Its button handlers nudge the delay by
 * ±0.01 or ±0.001 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using SonicBloom.Koreo;
/// <summary>
/// 测试手机的延迟
/// </summary>
public class TestMusicDelay : MonoBehaviour
{
    [SerializeField]
    Text txtModel;

    [SerializeField]
    Text txtDelay;

    [SerializeField]
    Text txtInfos;

    RhythmManager manager
    {
        get
        {
            return RhythmManager.instance;
        }
    }
    

    // Use this for initialization
    void Start ()
    {        
        if (txtModel)
        {
            txtModel.text = SystemInfo.deviceModel;
        }
        RefreshInfos();
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (txtDelay)
        {
            txtDelay.text = Koreographer.Instance.EventDelayInSeconds.ToString();
        }

    }

    void OnPlay(Koreography ko)
    {
        RefreshInfos();
    }

    void RefreshInfos()
    {
    }

    public void BtnAdd()
    {
        AddDelay(0.01f);
    }

    public void BtnNav()
    {
        AddDelay(-0.01f);
    }
    public void BtnAdd1()
    {
        AddDelay(0.001f);
    }

    public void BtnNav1()
    {
        AddDelay(-0.001f);
    }
    void AddDelay(float d)
    {
        // Changes the global Koreographer delay, so every event consumer shares the adjustment.
        // The text is set at once rather than on the next Update.
        Koreographer.Instance.EventDelayInSeconds += d;
        if (txtDelay)
        {
            txtDelay.text = Koreographer.Instance.EventDelayInSeconds.ToString();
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
