/*
 * Keeps the list of floors with an open crisis case, creates new cases on a random countdown and
 * clears them when they are resolved. Start first restores that list from floors already holding a
 * case and loads the saved countdown. Only then does it call InitThis, which subscribes to events
 * and spends the stored offline time against the countdown. When the countdown runs out,
 * CreateByRare picks an eligible building at random and ClacIndex picks a floor in it by weight,
 * possibly none.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FloorCaseManager : Singleton<FloorCaseManager>
{
    public delegate void DelOnCase(ModelFloor m);

    public static DelOnCase eventOnFinishCase;
    public static DelOnCase eventOnCreateCase;
    public static DelOnCase eventOnReborn;


    public ModelFloor curCrisisFloor
    {
        get
        {
            // Cases are appended, so index 0 is the earliest one still open.
            return listCaseFloor.Count > 0 ? listCaseFloor[0] : null;
        }
    }


    public int CaseCount
    {
        get
        {
            return listCaseFloor.Count;
        }
    }

    /// <summary>
    /// GetCrisisList returns this same list, so callers that change it also change the cap check in
    /// CanCreateCrisis.
    /// </summary>
    List<ModelFloor> listCaseFloor = new List<ModelFloor>();

    /// <summary>
    /// Countdown to the next crisis; OnSave persists it under "CrisisTime".
    /// </summary>
    [ZenveRix.DisableEdit]
    [SerializeField]
    float crisisTimeParam;


    public static int MinMinute { get { return GlobalParms.GetInt("crisis_min_minute"); } }

    public static int MaxMinute { get { return GlobalParms.GetInt("crisis_max_minute"); } }

    public static int NormalWeight { get { return GlobalParms.GetInt("crisis_normal_weigth"); } }

    public static int NoRoleAddWeight { get { return GlobalParms.GetInt("crisis_noRoleAdd"); } }

    public static int NullRare { get { return GlobalParms.GetInt("crisis_null_value"); } }



    /// <summary>
    /// Must run after crisisTimeParam is loaded, because OnBackGame consumes it straight away.
    /// </summary>
    void InitThis()
    {
        BattleManager.eventOnOfflineTime += OnBackGame;
        BattleManager.eventOnSavePrefes += OnSave;
        OnBackGame(BattleManager.instance.offlineTime);

        TimeManager.eventOnTimming += RefreshTime;
    }


    /// <summary>
    /// The events are static, so without unsubscribing they would keep calling this destroyed
    /// manager.
    /// </summary>
    void OnDestroy()
    {
        BattleManager.eventOnOfflineTime -= OnBackGame;
        BattleManager.eventOnSavePrefes -= OnSave;

        TimeManager.eventOnTimming -= RefreshTime;
    }



    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.1f);



        // The scan stops at the first locked floor, since floors unlock in index order. Each floor
        // found with a case is registered again and its sound restarted.
        foreach (ModelFloor a in ZenveRix.LocalString<FloorData, E_Floor>.instance.units)
        {
            if (a.IsUnlock())
            {
                if (a.HasCase())
                {
                    listCaseFloor.Add(a);
                    string aName = GetCrisisAudioName(a.curCaseIndex);
                    if (!string.IsNullOrEmpty(aName))
                    {
                        ZenveRix.SoundManager.PlaySound(aName, transform.position, 100000, 0);
                    }
                }
            }
            else
            {
                break;
            }
        }


        crisisTimeParam = PlayerPrefs.GetFloat("CrisisTime", GetCrisisRefreshSecond());
        InitThis();
    }


    /// <summary>
    /// Counts one unit per tick and ignores the time argument. A countdown of 5 fires on the sixth
    /// call, at -1, and then draws a new interval. While CanCreateCrisis is false the countdown
    /// pauses.
    /// </summary>
    void RefreshTime(float time)
    {
        if (CanCreateCrisis() == false)
        {
            return;
        }

        crisisTimeParam -= 1;
        if (crisisTimeParam < 0)
        {
            crisisTimeParam = GetCrisisRefreshSecond();
            CreateByRare();
        }
    }

    /// <summary>
    /// Creates one crisis for each full interval that fits in offTime. Example: countdown 100 and
    /// offTime 250 make a crisis and leave 150; a new interval of 400 then drops to 250. If offTime
    /// equals the countdown, the countdown becomes 0 and the next tick creates the crisis. Time
    /// left over when CanCreateCrisis turns false is dropped.
    /// </summary>
    void OnBackGame(float offTime)
    {
        if (CanCreateCrisis() == false)
        {
            return;
        }

        while (true)
        {
            if (CanCreateCrisis() == false)
            {
                break;
            }
            if (offTime > crisisTimeParam)
            {
                offTime -= crisisTimeParam;
                crisisTimeParam = GetCrisisRefreshSecond();
                CreateByRare();
            }
            else
            {
                crisisTimeParam -= offTime;
                offTime = 0f;
            }

            if (offTime <= 0f)
            {
                break;
            }
        }
    }


    [ContextMenu("创建楼层危机")]
    void CreateByRare()
    {
        int index = ZenveRix.LocalString<FloorData, E_Floor>.instance.needUnlockBuildIndex;

        var listList = new List<List<ModelFloor>>();


        for (int i = 0; i < index; i++)
        {
            List<ModelFloor> temUnit = new List<ModelFloor>();
            int bldIndex = i;
            KMTools.AddRange(temUnit, ZenveRix.LocalString<FloorData, E_Floor>.instance.GetBuildingByIndex(bldIndex));


            // A building that holds crisis_max_count cases is skipped; with a limit of 2, one
            // existing case still leaves it eligible. j only advances when a floor is kept,
            // because RemoveAt shifts the next floor into j.
            bool avilible = true;
            int cCount = 0;
            for (int j = 0; j < temUnit.Count;)
            {
                if (temUnit[j].HasCase())
                {
                    cCount += 1;
                    if (cCount >= GlobalParms.GetInt("crisis_max_count"))
                    {
                        avilible = false;
                        break;
                    }

                }

                // A floor already in crisis is counted above but not drawn again.
                if (temUnit[j].IsUnlock() == false || temUnit[j].HasCase())
                {
                    temUnit.RemoveAt(j);
                    continue;
                }
                j++;
            }

            if (avilible && temUnit.Count > 0)
            {
                listList.Add(temUnit);
            }
        }

        if (listList.Count > 0)
        {
            // Buildings are drawn uniformly before floors are weighted, so floors in buildings
            // with fewer candidates get better odds each.
            int buildIndex = UnityEngine.Random.Range(0, listList.Count);
            List<ModelFloor> list = listList[buildIndex];
            if (list.Count > 0)
            {
                int ind = ClacIndex(list);
                // An index past the list is treated as drawing no crisis.
                if (ind < list.Count)
                {
                    CreateCase(list[ind]);
                    Debug.Log(list[ind].modelRes.Name + " 创建了危机");
                }
                else
                {
                    Debug.Log("随机到了无危机 当前Indx"+ind+"  总长度"+list.Count);
                }
            }
        }
    }


    /// <summary>
    /// Skips the countdown, CanCreateCrisis and the per-building filtering, and expects at least
    /// one unlocked floor.
    /// </summary>
    public void GuideCreateCrisis()
    {
        List<ModelFloor> list = ZenveRix.LocalString<FloorData, E_Floor>.instance.GetUnlockFloors();
        int ind = UnityEngine.Random.Range(0, list.Count);
        CreateCase(list[ind]);
    }

    void OnSave()
    {
        PlayerPrefs.SetFloat("CrisisTime", crisisTimeParam);
    }


    /// <summary>
    /// Type 3 and any unlisted value, including 0 after a clear, give an empty name, which every
    /// caller treats as no sound.
    /// </summary>
    string GetCrisisAudioName(int caseIndex)
    {
        string audioName = string.Empty;
        switch (caseIndex)
        {
            case 1:
                audioName = "Crisis_Fire";
                break;
            case 2:
                audioName = "Crisis_Rain";
                break;
            case 3:
                audioName = string.Empty;
                break;
            case 4:
                audioName = "Crisis_Quarrel";
                break;
        }
        return audioName;
    }


    void CreateCase(ModelFloor m)
    {
        // The int upper bound is exclusive, so the case type is 1 to 4.
        int index = UnityEngine.Random.Range(1, 5);
        m.SetCase(index);
        listCaseFloor.Add(m);
        Debug.Log("添加了危机 ： " + m.modelRes.Name);
        if (eventOnCreateCase != null)
        {
            eventOnCreateCase(m);
        }

        string aName = GetCrisisAudioName(index);
        if (!string.IsNullOrEmpty(aName))
        {
            // In dancer flow the crisis sound uses PlaySoundAndSetVol, and the shock sound and
            // haptic below are skipped.
            if (BattleFlow.IsDancerFlow())
            {
                ZenveRix.SoundManager.PlaySoundAndSetVol(aName, transform.position, 100000, 0);
            }
            else
            {
                ZenveRix.SoundManager.PlaySound(aName, transform.position, 100000, 0);
            }
        }
        if (!BattleFlow.IsDancerFlow())
        {
            ZenveRix.SoundManager.PlayRangeSound("Shock", Vector3.zero);
            TapticPlugin.TapticManager.Notification(TapticPlugin.NotificationFeedback.Error);
        }
    }

    /// <summary>
    /// Returns null when the building is locked or missing, when any unlocked floor in it has a
    /// case, or when no free unlocked floor remains.
    /// </summary>
    List<ModelFloor> GetList(int buildIndex)
    {
        if (!ZenveRix.LocalString<FloorData, E_Floor>.instance.IsUnlockBuild(buildIndex))
        {
            return null;
        }

        var allList = ZenveRix.LocalString<FloorData, E_Floor>.instance.GetBuilding(buildIndex);
        if (allList == null)
        {
            return null;
        }

        List<ModelFloor> list = new List<ModelFloor>();

        int cCount = 0;
        for (int i = 0; i < allList.Count; i++)
        {
            ModelFloor m = allList[i];
            if (m.IsUnlock())
            {
                if (m.HasCase())
                {
                    cCount += 1;
                    if (cCount > 0)
                    {
                        return null;
                    }
                }
                else
                {
                    list.Add(m);
                }
            }
        }

        if (list.Count == 0)
        {
            return null;
        }

        return list;
    }

    public void Reborn()
    {
        // There is no increment because each pass removes the head, so the loop ends when the list
        // is empty. Floors keep their curCaseIndex here; only the list and the sounds are reset,
        // and listeners receive null.
        for (int i = 0; i < listCaseFloor.Count;)
        {
            ModelFloor m = listCaseFloor[i];
            listCaseFloor.Remove(m);

            string aName = GetCrisisAudioName(m.curCaseIndex);
            if (!string.IsNullOrEmpty(aName))
            {
                ZenveRix.SoundManager.StopSound(aName);
            }
        }

        if (eventOnReborn != null)
        {
            eventOnReborn(null);
        }

        listCaseFloor.Clear();
    }

    public void BtnRemoveCase(ModelFloor m)
    {
        // Read before SetCase(0) so that the right crisis sound is stopped below.
        int index = m.curCaseIndex;
        m.SetCase(0);

        if (listCaseFloor.Contains(m))
        {
            listCaseFloor.Remove(m);
        }


        ZenveRix.LocalString<StatisticsData, E_Statistic>.instance.AddInt(E_Statistic.ClearFloorCase, 1);
        ZenveRix.LocalString<StatisticsData, E_Statistic>.instance.SaveData();


        ZenveRix.LocalString<FloorData, E_Floor>.instance.SaveData();
        if (eventOnFinishCase != null)
        {
            eventOnFinishCase(m);
        }


        string aName = GetCrisisAudioName(index);
        if (!string.IsNullOrEmpty(aName))
        {
            ZenveRix.SoundManager.StopSound(aName);
        }
        ZenveRix.SoundManager.PlaySound("Crisis_Done", transform.position);
        ZenveRix.SoundManager.PlayRangeSound("Solve", Vector3.zero);
        TapticPlugin.TapticManager.Notification(TapticPlugin.NotificationFeedback.Warning);
    }


    public List<ModelFloor> GetCrisisList()
    {
        return listCaseFloor;
    }

    /// <summary>
    /// Adds 1 + NoRoleAddWeight/100 to the weight of each floor without a role. The weights are
    /// then scaled to share (100 - NullRare) of 100 before KMTools.Odds draws an index. Example
    /// with NormalWeight 10, NoRoleAddWeight 50, NullRare 20, one staffed floor and one roleless
    /// floor: the weights are 10 and 11.5 and the total is 21.5. The odds are 10/21.5*80 ≈ 37.2 and
    /// 11.5/21.5*80 ≈ 42.8, summing to 80.
    /// </summary>
    public static int ClacIndex(List<ModelFloor> list)
    {
        float normalValue = NormalWeight;
        float noRoleValue = NormalWeight + (1 + (float)NoRoleAddWeight / 100f);

        float overideValue = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].modelRole != null)
            {
                overideValue += normalValue;
            }
            else
            {
                overideValue += noRoleValue;
            }
        }

        float nullValue = 1f - (float)NullRare / 100f;

        normalValue = (normalValue / overideValue) * nullValue * 100f;
        noRoleValue = (noRoleValue / overideValue) * nullValue * 100f;

        var oddList = new List<float>();

        string str = "\nodd 数组：";
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].modelRole != null)
            {
                oddList.Add(normalValue);
            }
            else
            {
                oddList.Add(noRoleValue);
            }
            str += " -- " + oddList[i];
        }
        return KMTools.Odds(oddList);
    }


    /// <summary>
    /// False while the FloorCrisis system is closed, while open cases reach crisis_max_count_all,
    /// or before any floor is unlocked.
    /// </summary>
    public bool CanCreateCrisis()
    {
        if (ZenveRix.LocalInt<GameSystemData, ED_GameSystem>.instance.IsOpen(ED_GameSystem.FloorCrisis) == false)
        {
            return false;
        }
        if (CaseCount >= GlobalParms.GetInt("crisis_max_count_all"))
        {
            return false;
        }
        if (ZenveRix.LocalString<FloorData, E_Floor>.instance.needUnlockIndex < 1)
        {
            return false;
        }

        return true;
    }


    /// <summary>
    /// The int maximum is exclusive, so the result runs from MinMinute*60 to MaxMinute*60+59; with
    /// 2 and 3 that is 120 to 239.
    /// </summary>
    public static int GetCrisisRefreshSecond()
    {
        return UnityEngine.Random.Range(MinMinute * 60, MaxMinute * 60 + 60);
    }


    public void KMDebug()
    {
        Debug.Log(" ---------设置危机----------", gameObject);
    }

    [ContextMenu("解除楼层危机")]
    public void TestRemoveCase()
    {
        // BtnRemoveCase takes each floor out of the list, so the index stays at 0 until the list
        // is empty.
        for (int i = 0; i < listCaseFloor.Count;)
            BtnRemoveCase(listCaseFloor[i]);
    }


    [ContextMenu("设置时间为5")]
    void TestSetTime()
    {
        crisisTimeParam = 5;
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
