/*
 * Relays battle-wide static events to the battle screen's panels. Enemy updates, the boss timer
 * and flow changes go to the stage panel, hero string attributes go to the money panel, level
 * values go to the level panel, and hero property changes go to the player panel. Awake subscribes
 * every handler and OnDestroy removes the same set, so both lists must change together, or a
 * destroyed panel stays hooked to a static event. Each finished-flow event waits 0.1 seconds
 * before the end panel and any boss reward appear.
 */
using UnityEngine;
using ZenveRix;

public class UIBattleCtrl : MonoBehaviour {

    [SerializeField]
    private UILevelInfo levelInfo;

	[SerializeField]
	private UIStageInfo foodInfo;
    [SerializeField]
    private UIMoneyInfo moneyInfo;

    [SerializeField]
    private UIPlayerInfo playerInfo;

	/// <summary>
	/// Assigned in Awake, so the last instance to wake is the one held here.
	/// </summary>
	public static UIBattleCtrl instance;

    /// <summary>
    /// Carries the win flag from RefreshBossFinished to the delayed InvokeRefreshBossFinishPanel;
    /// if two finished events land within 0.1 seconds, both delayed calls read the later flag.
    /// </summary>
    private bool isWinInvoke = false;

	void Awake()
	{
		instance = this;
        EnemyManager.eventOnEnemy += RefreshFood;
        LocalString<HeroData,E_HeroAttribute>.eventOnValue += RefreshData;
        LocalInt<LevelData,E_LevelData>.eventOnValue +=  RefreshLevelInfo;
        // 注册boss时间事件
        BattleFlow.eventOnFlowTime += RefreshBossTime;
        // 注册hero事件
        Hero.onValueChange += RefreshPlayer;

        BattleFlow.eventOnFlowEnter += RefreshFlow;
        BattleFlow.eventOnBossFlowFinished += RefreshBossFinished;
        BattleFlow.eventOnDancerFlowFinished+= RefreshBossFinished;
        BattleFlow.eventOnTrainDanceFlowFinished += RefreshBossFinished;

        // 刷新一次关卡数据
        LocalInt<LevelData, E_LevelData>.instance.RefreshEvent(RefreshLevelInfo);
    }

    // Use this for initialization
    void Start () {
	}
	
    void OnDestroy() {
        EnemyManager.eventOnEnemy -= RefreshFood;
        LocalString<HeroData, E_HeroAttribute>.eventOnValue -= RefreshData;
        LocalInt<LevelData, E_LevelData>.eventOnValue -= RefreshLevelInfo;
        BattleFlow.eventOnFlowTime -= RefreshBossTime;
        Hero.onValueChange -= RefreshPlayer;
        BattleFlow.eventOnFlowEnter -= RefreshFlow;

        BattleFlow.eventOnBossFlowFinished -= RefreshBossFinished;
        BattleFlow.eventOnDancerFlowFinished -= RefreshBossFinished;
        BattleFlow.eventOnTrainDanceFlowFinished -= RefreshBossFinished;
    }


    /// <summary>
    /// Each handler tests its panel reference first, so an unassigned panel simply skips the
    /// update.
    /// </summary>
    void RefreshLevelInfo(E_LevelData e, int value)
    {
        if (levelInfo)
        {
            levelInfo.RefreshLevelInfo(e, value);
        }
    }

    void RefreshData(E_HeroAttribute e,string v ) {
        if (moneyInfo) {
            moneyInfo.RefreshData(e, v);
        }
    }

    void RefreshFood(EnemyBase fb)
    {
        if (foodInfo)
        {
            foodInfo.Refresh(fb);
        }
    }

    // 刷新boss时间
    void RefreshBossTime(float time,float max) {
        if(foodInfo) {
            foodInfo.RefreshBossTime(time, max);
        }
    }

    // boss战结束
    void RefreshBossFinished(bool isWin)
    {
        isWinInvoke = isWin;
        // Invoke looks the method up by its string name, so renaming InvokeRefreshBossFinishPanel
        // would silently break this call.
        Invoke("InvokeRefreshBossFinishPanel", 0.1f);
    }

    void InvokeRefreshBossFinishPanel() { 
        bool isWin = isWinInvoke; 
        if(foodInfo) {
             foodInfo.ShowEnd(isWin);
        }

        // 一枚boss掉落
        if (isWin && BattleFlow.IsBossFlow())
        {
            // The boss-flow test runs when the delayed call fires, not when the event arrived, so
            // only a win while the flow still counts as a boss flow at that moment opens the boss
            // award.
            Singleton<DropManager>.instance.OpenAwardByBossLevel();
        }
    }

    // 刷新玩家的生命值伤害
    void RefreshPlayer(Hero.PropType e , string str) {
        if (playerInfo) {
            playerInfo.Refresh(e, str);
        }
    }

    /// <summary>
    /// One flow change updates both the stage panel's level info and the level panel's fight-boss
    /// button.
    /// </summary>
    void RefreshFlow(BattleFlowType tp)
    {
        if (foodInfo)
        {
            foodInfo.SetLevelInfo(tp);
        }

        if (levelInfo)
        {
            levelInfo.RefreshBtnFightBoss(tp);
        }
    }

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", this.gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", this.gameObject);
    }
}
