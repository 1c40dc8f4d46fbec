/*
 * Shows the current run's figures in optional Text labels. The boss name is set once in Start.
 * Every other label is rewritten by Refresh when the object is enabled, and on each TimeManager
 * timing tick while it is active. Unassigned labels are skipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICurGameInfo : MonoBehaviour
{
	[SerializeField]
	Text txtBossName, txtFDPS, txtCritRare, txtCritAddFactor, txtTimeByReborn, txtFloorFactor, txtHeroFactor, txtCoinFactor, txtGoldOrderFactor;

	void Start()
	{
	    TimeManager.eventOnTimming += TimeCount;
	    if (txtBossName)
	    {
	        txtBossName.text = ZenveRix.LocalString<PVPData, ED_PvpData>.instance.GetData(ED_PvpData.PVPName);
	    }
	}

    void OnDestroy()
    {
        TimeManager.eventOnTimming -= TimeCount;
    }

    void OnEnable()
    {
        Refresh();
    }

    void TimeCount(float time)
    {
        // Ticks also arrive while the object is inactive, because the handler stays subscribed
        // until OnDestroy; this check skips them.
        if (gameObject.activeSelf)
        {
            Refresh();
        }
    }

    void Refresh()
    {
        if (txtFDPS)
        {
            txtFDPS.text = ZenveRix.LocalString<FloorData, E_Floor>.instance.Damage + string.Empty;
        }
        if (txtCritRare)
        {
            txtCritRare.text = Singleton<Hero>.instance.GetCritRare() + "%";
        }
        if (txtCritAddFactor)
        {
            // Buff values are fractions shown as percentages with two decimals, so 0.25 becomes
            // 25%.
            txtCritAddFactor.text = KMTools.RoundToDecimal(BuffModelManager.GetValue(BuffType.主动产能的双倍产出加成) * 100f, 2) + "%";
        }
        if (txtTimeByReborn)
        {
            string date = ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.GetData(E_HeroAttribute.LastRebornTime);
            // "0" means no rebirth has been recorded. Otherwise the elapsed time is shown, with
            // days and hours left out when they are zero; 1 day, 0 hours and 5 minutes reads 1天5分.
            if (date == "0")
            {
                txtTimeByReborn.text = "尚未融资";
            }
            else
            {
                System.TimeSpan time = TimeManager.GetDiffDataTime(date);
                string info = string.Empty;
                if (time.Days > 0)
                {
                    info += time.Days + "天";
                }
                if (time.Hours > 0)
                {
                    info += time.Hours + "时";
                }
                info += time.Minutes + "分";
                txtTimeByReborn.text = info;
            }
        }
        if (txtFloorFactor)
        {
            float f = BuffModelManager.GetValue(BuffType.所有楼层产能);
            f += BuffModelManager.GetValue(BuffType.总产能);
            txtFloorFactor.text = KMTools.RoundToDecimal(f * 100f, 2) + "%";
        }
        if (txtHeroFactor)
        {
            // The hero factor is a multiplier, so 1 is subtracted to show only the bonus; a factor
            // of 1.25 gives 25%.
            float f = Singleton<Hero>.instance.GetFactor() - 1f;
            txtHeroFactor.text = KMTools.RoundToDecimal(f * 100f, 2) + "%";
        }
        if (txtCoinFactor)
        {
            float f = BuffModelManager.GetValue(BuffType.现金掉落量);
            f += BuffModelManager.GetValue(BuffType.在线现金获取量);
            txtCoinFactor.text = KMTools.RoundToDecimal(f * 100f, 2) + "%";
        }
        if (txtGoldOrderFactor)
        {
            txtGoldOrderFactor.text = ModelEnemy.box_apr + "%";
        }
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
