/*
 * Shows the target indicator whenever the offline award is at least 1 and, like the panel itself,
 * asks UIOfflinePanel to open once no dancer flow is running. The indicator's button can also open
 * the panel directly.
 */
using UnityEngine;
using ZenveRix;

public class UIOfflinePanelCheck : MonoBehaviour
{
    public GameObject target;
    bool needShowWindow = false;

    void Start ()
    {
        HeroData.eventOnOfflineAward += Check;
        Check(LocalString<HeroData, E_HeroAttribute>.instance.OfflineAward);
    }

    void OnDestroy()
    {
        HeroData.eventOnOfflineAward -= Check;
    }

    void Update()
    {
        if (needShowWindow && !BattleFlow.IsDancerFlow())
        {
            needShowWindow = false;
            // Relies on UIOfflinePanel.instance, which that panel assigns in its Awake.
            UIOfflinePanel.instance.Refresh();
        }
    }

    public void Check(BasicValue v)
    {
        // Hides the indicator for awards under 1, but an open request that is already pending
        // stays pending.
        target.SetActive (v >= new BasicValue(1));
        if (v >= new BasicValue(1))
        {
            needShowWindow = true;
        }
    }

    public void BtnOpenPanel()
    {
        UIOfflinePanel.instance.Refresh();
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
