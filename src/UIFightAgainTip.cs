/*
 * On entering a repeated normal stage, after the restart guide is finished, this plays a retry tip
 * animation when boss HP divided by the summed DPS of the working unlocked units falls below the
 * global boss_life_time value; entering any other flow stops it.
 */
using UnityEngine;
using ZenveRix;

public class UIFightAgainTip : MonoBehaviour
{
    [SerializeField]
    Animator anim;
    
    void Start()
    {
        BattleFlow.eventOnFlowEnter += OnFlowEnter;
    }

    void OnDestroy()
    {
        BattleFlow.eventOnFlowEnter -= OnFlowEnter;
    }
    
    void OnFlowEnter(BattleFlowType tp)
    {
        if (tp == BattleFlowType.NormalRepeatStage)
        {
            if (!LocalInt<GuideData, ED_Guide>.instance.IsFinishFlow(ED_Guide.Restart))
            {
                // 第一次不提示
                return;
            }

            
            BasicValue bossDPS = ModelEnemy.GetBossHPByLevel(LevelData.GetLevelNum());

            FloorData floorData = LocalString<FloorData, E_Floor>.instance;
            BasicValue tagDPS = new BasicValue(0);
            // Only units below needUnlockIndex that can currently work add to the DPS sum.
            for (int i = 0; i < floorData.needUnlockIndex; i++)
            {
                if (floorData.units[i].CanWork())
                {
                    tagDPS += floorData.units[i].GetDPS();
                }
            }

            float parms = GlobalParms.GetFloat("boss_life_time");

            // When this check fails, nothing is called and the animator keeps whatever state it
            // already had.
            if (bossDPS / tagDPS < parms)
            {
                Play();
            }
        }
        else
        {
            Stop();
        }
    }

    void Stop()
    {
        if (anim.enabled)
        {
            anim.StopPlayback();
            anim.enabled = false;
            anim.transform.localScale = Vector3.one;
        }
    }

    void Play()
    {
        anim.enabled = true;
        // Starts the FightTip state on layer 0 at normalized time 1, its end.
        anim.Play("FightTip", 0, 1f);
    }

	// Update is called once per frame
	void Update () {
	
	}
}
