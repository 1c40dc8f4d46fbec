/*
 * Loads all rank records and answers stage-based queries over them. These cover lookup by stage or
 * id, which music can be played at the player's current rank, picking a random track, and mapping
 * a flower total to a stage. The current rank comes from PVPPlayerManager.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class StaticVersusRank : StaticJson<StaticVersusRank>
{
    public List<ModelVersusRank> listModel = new List<ModelVersusRank>();
    protected override void ReadData()
    {
        base.ReadData();
        for (int i = 0; i < allID.Length; i++)
        {
            ModelVersusRank model = new ModelVersusRank(allID[i]);
            listModel.Add(model);
        }
    }

    //通过舞段
    public ModelVersusRank GetModelByStage(int stage)
    {
        for (int i = 0; i < listModel.Count; i++)
        {
            if (stage == listModel[i].Stage)
            {
                return listModel[i];
            }
        }
        return null;
    }

    public ModelVersusRank GetModelById(int id)
    {
        for (int i = 0; i < listModel.Count; i++)
        {
            if (id == listModel[i].templateID)
            {
                return listModel[i];
            }
        }
        return null;
    }

    //当前已开启的音乐（就是玩家已解锁的段位）
    public List<int> GetHasMusic()
    {
        List<int> res = new List<int>();
        var m = Singleton<PVPPlayerManager>.instance.modelRank; //当前解锁到的段
        int curId = 0;
        if(m != null)
        {
            curId = m.templateID;
            KMTools.AddRange(res, m.music);
        }
        else
        {
            Debug.LogError("m 是空的，这是不对的");
            m = GetModelById(curId);
            KMTools.AddRange(res, m.music);
        }

        //之前开启的，获取到前面出现的曲库音乐
        for (int i = 0; i < curId; i++)
        {
            m = GetModelById(i);
            KMTools.AddRange(res, m.music);
        }
        return res;
    }

    //通过等段位找出当前应该出的曲库
    public List<int> GetCurCanUseMusic()
    { 
        List<int> res = new List<int>();
        var m = Singleton<PVPPlayerManager>.instance.modelRank; //当前解锁到的段
        // Stage 0 uses StaticMusic's zero-stage track list and none of the rank music.
        if(m != null && m.Stage == 0)
        {
            var list = StaticMusic.Instance().zeroModels;
            for (int i = 0; i < list.Count; i++)
            {
                res.Add(list[i].templateID);
            }
            return res;
        }
        int curId = 0;
        if (m != null)
        {
            curId = m.templateID;
            KMTools.AddRange(res, m.music);
        }
        else
        {
            Debug.LogError("m 是空的，这是不对的");
            m = GetModelById(curId);
            KMTools.AddRange(res, m.music);
        }
        //当前段位往前推几段的音乐
        int start = curId - GlobalParms.GetInt("step_music_count") + 1;
        if(start < 0)
        {
            start = 0;
        }
        for (int i = start; i < curId; i++)
        {
            m = GetModelById(i);
            KMTools.AddRange(res, m.music);
        }
        return res;
    }

    //由于删除了音乐库，所以需要提前计算出来随机哪个音乐，然后再初始化界面
    public int GetRandomMusicId(int removeId)
    {
        List<int> list = GetCurCanUseMusic();
        if (list.Contains(removeId))
        {
            // Removes the previous track so it is not drawn twice in a row; List.Remove removes
            // only its first occurrence.
            list.Remove(removeId);
            if(Application.isEditor)
            Debug.Log("移除了上次的音乐ID " + removeId +" 当前音乐数量为"+list.Count);
        }
        // Random.Range's integer form excludes the upper bound, so any index is valid; an empty
        // list throws here.
        return list[Random.Range(0, list.Count)];
    }

    //通过总和花束获取当前所在的段位
    public int GetStage(int flowers,out int f)
    {
        f = 0;
        for (int i = 0; i < listModel.Count; i++)
        {
            // Flowers are consumed rank by rank. With thresholds 10, 20, 30 and 25 flowers, 15
            // remain after the first rank, and 15 is not above 20. The second rank's stage is
            // returned with f = 15. Exactly 10 flowers stay at the first rank.
            if(flowers > listModel[i].Flower)
            {
                flowers -= listModel[i].Flower;
            }
            else
            {
                f = flowers;
                return listModel[i].Stage;
            }
        }
        // A total beyond every threshold returns stage 0 with the leftover in f.
        f = flowers;
        return 0;
    }

    //通过段位获取段位名称
    public string GetStageName(int stage)
    {
        for (int i = 0; i < listModel.Count; i++)
        {
            if(listModel[i].Stage == stage)
            {
                return listModel[i].StageName;
            }
        }
        return string.Empty;
    }

    //通过段位获取段位前的小图标
    public string GetStageIconRes(int stage)
    {
         for (int i = 0; i < listModel.Count; i++)
        {
            if(listModel[i].Stage == stage)
            {
                return listModel[i].StepIconRes;
            }
        }
        return string.Empty;
    }
}
