/*
 * Computes and pays out the gold earned while the game was closed. Once online time is available
 * (at start, through the one-shot eventOnline handler, or on resume), CalcOfflineAward reads the
 * stored OfflineTime and clamps the elapsed seconds to configured limits. It then takes out any
 * remaining wheel-skill time and converts the time into income through GetDpsIncome. The result
 * replaces HeroData.OfflineAward and is saved. GetAward later pays it out as gold drops and
 * restarts the offline clock.
 */
using UnityEngine;
using System;
using ZenveRix;

public class OfflineAward : Singleton<OfflineAward>
{
    public int LevelNum { get { return LevelData.GetLevelNum(); } }

    void Start()
    {
        if (!AV_Manager.IsOnlineTime)
        {
            AV_Manager.eventOnline += OnLine;
        }
        else
        {
            // Online time is already available, so the resume path runs the calculation right
            // away.
            OnApplicationPause(false);
        }
    }

    private void OnLine()
    {
        CalcOfflineAward();
        AV_Manager.eventOnline -= OnLine;
    }


    /// <summary>
    /// Unity calls this with true on pause and false on resume; only a resume triggers the
    /// calculation, and only once online time is available.
    /// </summary>
    public void OnApplicationPause(bool pause)
    {
        if (!AV_Manager.IsOnlineTime)
        {
            return;
        }
        if (pause)
        {

        }
        else
        {
            CalcOfflineAward();
        }
    }

    /// <summary>
    /// 计算离线收益
    /// </summary>
    private void CalcOfflineAward()
    {
        string preTimeStr = ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.GetData(E_HeroAttribute.OfflineTime);
        // OfflineTime holds ticks as text, the same string that long.Parse reads below.
        double offlineTime = TimeManager.GetDiffTimeSecond(preTimeStr); //获得离线时间      

        long preTimeLong = long.Parse(preTimeStr);
        int minTime = GlobalParms.GetInt("offline_min_time");
        // Below the minimum, the method returns without touching the stored award.
        if (offlineTime < minTime)       //如果小于最小离线时间，则不计算
        {
            return;
        }
        int maxTime = GlobalParms.GetInt("offline_max_time");
        if (offlineTime > maxTime)       //如果大于最大离线时间，使其等于最大离线时间
        {
            offlineTime = maxTime;
        }

        BasicValue av = new BasicValue(0);

        ModelPassiveSkillWheel wheel = StaticJson<StaticPassiveSkillWheel>.Instance().GetWheelSkill(ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.GetInt(E_HeroAttribute.WheelId));
        if (wheel != null)
        {
            long wheelStartTime = long.Parse(ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.GetData(E_HeroAttribute.WheelStartTime));
            TimeSpan curSpan = new TimeSpan(preTimeLong);
            TimeSpan startSpan = new TimeSpan(wheelStartTime);
            // Seconds between the start of the wheel skill and the moment the player left.
            double hasUse = (curSpan - startSpan).TotalSeconds;

            int sumTime = ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.GetInt(E_HeroAttribute.WheelSkillTime);
            // The wheel seconds left at departure. For example, a total of 600 with 200 used
            // leaves 400.
            double overTime = sumTime - hasUse;
            if (overTime > 0)
            {
                Debug.Log("转盘使用的时间为 " + hasUse + " ---转盘总时间 " + sumTime);
                double calcTime = 0;
                // With 1000 seconds offline and 400 wheel seconds left, 400 seconds go to the
                // wheel portion and 600 remain for the regular portion.
                if (offlineTime > overTime)
                {
                    calcTime = overTime;
                    offlineTime -= overTime;
                }
                else
                {
                    // 当时间不足以耗尽转盘时间时
                    calcTime = offlineTime;
                    offlineTime = 0;
                }

                BasicValue aw = GetDpsIncome(calcTime);

                av += aw;

                Debug.Log("离线转盘收益：" + aw + " 转盘时间" + calcTime);

                // 使用的时间
                preTimeLong += new TimeSpan(0, 0, Convert.ToInt32(calcTime)).Ticks;

                // The wheel manager is refreshed after its remaining time has been consumed
                // offline.
                Singleton<WheelSkillManager>.instance.Refresh();
            }
        }

        if (offlineTime != 0)
        {
            BasicValue aw = GetDpsIncome(offlineTime);
            av += aw;
        }
        // This replaces any unclaimed award rather than adding to it. SaveData also restamps
        // OfflineTime while online, so the next calculation measures from this point.
        ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.SetBasicValue(E_HeroAttribute.OfflineAward, av);
        ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.SaveData();
    }

    public BasicValue CalcOfflineAward(double time)
    {
        return GetDpsIncome(time);
    }

    /// <summary>
    /// 在线时长
    /// </summary>
    /// <param name="sumTime"></param>
    /// <returns></returns>
    public BasicValue GetDpsIncome(double sumTime)
    {
        FloorData fd = ZenveRix.LocalString<FloorData, E_Floor>.instance;
        BasicValue totalDps = new BasicValue(0);
        // Adds the offline DPS of every unit below needUnlockIndex that reports CanWork.
        for (int z = 0; z < fd.needUnlockIndex; z++)
        {
            if (fd.units[z].CanWork())
            {
                totalDps += fd.units[z].GetDPSByOffline();
            }
        }
        // A total DPS below 1 yields no income.
        if (totalDps < 1)
        {
            return new BasicValue(0);
        }

        int currentLevel = LevelData.GetLevelNum();

        BasicValue maxHp = ModelEnemy.GetHPByLevel(currentLevel);
        // Seconds per order: enemy HP divided by DPS plus two fixed order delays, capped below at
        // offline_award_max_time.
        double monsterDieTime = maxHp / totalDps + GlobalParms.GetFloat("order_finish_time") + GlobalParms.GetFloat("offline_order_time");

        float awardTime = GlobalParms.GetFloat("offline_award_max_time");
        if (monsterDieTime > awardTime)
        {
            monsterDieTime = awardTime;
        }

        // Only whole orders count. For example, 3600 seconds at 45 seconds per order gives 80.
        int killCount = (int)(sumTime / monsterDieTime);
        // The offline drop per order is divided by offline_order_parm.
        BasicValue oneMonsterDrop = ModelEnemy.GetDropByOffline(currentLevel) / GlobalParms.GetFloat("offline_order_parm");

        BasicValue totalDrop = oneMonsterDrop * killCount;

        if (Application.isEditor)
        {
            Debug.Log("DPS:" + totalDps + "\n当前订单掉落：" + oneMonsterDrop + "\n每" + monsterDieTime + "秒1个订单\n一共订单数为：" + killCount + "\n最终收益" + totalDrop);
        }
        return totalDrop;
    }

    /// <summary>
    /// 进入游戏领取离线钱并刷新时间 在调用前检查是否可领取
    /// </summary>
    public void GetAward(int dou, Vector3 pos)
    {
        BasicValue curOffLineAward = ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.OfflineAward; //获得总离线奖励
        if (curOffLineAward > new BasicValue(0))
        {
            //有翻倍则翻倍
            BasicValue totalCount = curOffLineAward * dou;
            int count = GlobalParms.GetInt("offline_gold_count");

            // The number of drop pieces is capped at offline_gold_count, and is lowered to the
            // total when the total is smaller: a total of 3 against a count of 20 gives 3 pieces.
            if (totalCount < count)
            {
                count = (int)totalCount.largeValue;
            }
            DropCtrl.Draw(DropType.Gold, totalCount, count, pos, transform);

            // The award is cleared, the offline clock restarts at the current time, and both are
            // saved so the same gold cannot be paid twice.
            ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.SetBasicValue(E_HeroAttribute.OfflineAward, new BasicValue(0));  //重置
            ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.SetData(E_HeroAttribute.OfflineTime, TimeManager.GetCurTime().ToString());          //使当前时间为离线时间
            ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.SaveData();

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
