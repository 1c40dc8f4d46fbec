/*
 * Controls the flying sponsor angel. Once the angel system is open, each timer tick counts
 * timeParam down while the angel is hidden and outside the dancer flow, and at zero Check rolls
 * whether to launch it. A launch rolls a new drop, picks a random path and shows the angel. A
 * click stops it and opens a reward dialog, and every way out of that dialog ends in AngelFlyOut,
 * which lifts the angel off screen. The path ending, a rebirth or entering the dancer flow hides
 * it at once.
 */
using SonicBloom.Koreo;
using UnityEngine;
using UnityEngine.UI;
using ZenveRix;

public class AngelViewCtrl : MonoBehaviour {

    public static AngelViewCtrl instance;

    [SerializeField]
    Image imgMain;
    [SerializeField]
    Sprite sprHas;
    [SerializeField]
    Sprite sprDiamond;

    public delegate void DelOnDrop(BasicValue bv);
    public static DelOnDrop eventGetDiamondByAngel;

    [SerializeField]
    WayController[] ways;
    [SerializeField]
    WayAnimator wayAnim;
    [SerializeField]
    GameObject goAngel;
    [SerializeField]
    Animator animtorAngel;

    AngelDropData angelData;

    // 只能点击一次
    bool isClick;
    /// <summary>
    /// True once OnOpen has run Begin; OnDestroy uses it to choose which events to unhook.
    /// </summary>
    bool isInit;

    /// <summary>
    /// Checks in a row that failed the roll; reset to 0 whenever the angel is launched.
    /// </summary>
    int noAprCount;

    /// <summary>
    /// Ticks left until the next Check, reset to angel_apr_time after every check.
    /// </summary>
    [SerializeField, ZenveRix.DisableEdit]
    float timeParam;

    float angel_apr_time { get { return GlobalParms.GetFloat("angel_apr_time"); } }
    float angel_apr_rare {
        get {
            float df = GlobalParms.GetFloat("angel_apr_rare");
            return df;
        }
    }
    void Awake() {
        instance = this;
        angelData = new AngelDropData();
    }

    void Start() {
        LocalInt<GameSystemData, ED_GameSystem>.eventOnValue += OnOpen;
        // Calling OnOpen directly covers a system that is already open; otherwise the value event
        // retries it until the system opens.
        OnOpen(ED_GameSystem.Angel, 0);
    }
    void OnDestroy() {
        if(isInit) {
            TimeManager.eventOnTimming -= TimeCount;
            RebornManager.eventOnReborn -= OnReborn;
            BattleFlow.eventOnFlowEnter -= OnFlowEnter;
        } else {
            LocalInt<GameSystemData, ED_GameSystem>.eventOnValue -= OnOpen;
        }
    }
    /// <summary>
    /// Ignores its arguments and re-reads whether the angel system is open, so any value change can
    /// start it. Begin then unhooks this handler so the start happens once.
    /// </summary>
    void OnOpen(ED_GameSystem e, int v) {
        if(LocalInt<GameSystemData, ED_GameSystem>.instance.IsOpen(ED_GameSystem.Angel)) {
            Begin();
            BattleFlow.eventOnFlowEnter += OnFlowEnter;
            isInit = true;
        }
    }

    void OnFlowEnter(BattleFlowType tp) {
        if(BattleFlow.IsDancerFlow()) {
            ForceHide();
        }
    }
    /// <summary>
    /// The flying sound is stopped only when the angel was showing.
    /// </summary>
    void ForceHide() {
        if(goAngel.activeSelf) {
            SoundManager.StopSound("Aerial_Flying");
        }
        goAngel.SetActive(false);
    }

    void Begin() {
        LocalInt<GameSystemData, ED_GameSystem>.eventOnValue -= OnOpen;
        wayAnim.AnimFinished += WayFinished;

        goAngel.SetActive(false);
        ResetTime();

        TimeManager.eventOnTimming += TimeCount;
        RebornManager.eventOnReborn += OnReborn;
    }

    void OnReborn() {
        ForceHide();
    }

    /// <summary>
    /// Each call takes one off timeParam whatever time is passed, and nothing counts down while the
    /// angel is visible.
    /// </summary>
    void TimeCount(float time) {
        if(BattleFlow.IsDancerFlow()) {
            // 舞台战斗挂机中时 不获得天使
            return;
        }
        if(goAngel.activeSelf) {
            return;
        }
        timeParam -= 1f;
        if(timeParam <= 0) {
            // 毫秒时间轴 => 检测周期到了
            Check();
        }
    }

    /// <summary>
    /// Below the angel_apr_level level nothing rolls, but the timer still resets. The chance is
    /// angel_apr_rare scaled by the sponsor refresh buff: 0.1 with a 0.5 buff gives 0.15. After two
    /// misses in a row, the third check launches regardless of the roll.
    /// </summary>
    void Check() {
        int limit = (int)GlobalParms.GetFloat("angel_apr_level");
        if(LevelData.GetLevelNum() >= limit) {
            float brand = BuffModelManager.GetValue(BuffType.赞助商的刷新几率);
            float defApr = angel_apr_rare;
            defApr *= 1f + brand;
            if(KMTools.OddsByFloat(defApr) || noAprCount >= 2) {
                InitAngel();
                noAprCount = 0;
            } else {
                noAprCount++;
            }
        }
        ResetTime();
    }
    void ResetTime() {
        timeParam = angel_apr_time;
    }

    /// <summary>
    /// angelData.Init rolls the drop first, so the icon shows a diamond for gem drops and the
    /// default sprite otherwise. The path then restarts from its start, and the flying sound lasts
    /// as long as that path.
    /// </summary>
    void InitAngel() {
        angelData.Init();
        if(imgMain) {
            if(angelData.dropType == DropType.Gem) {
                imgMain.sprite = sprDiamond;
            } else {
                imgMain.sprite = sprHas;
            }
            imgMain.enabled = true;
        }

        // 第几条路线
        var way = ways[Random.Range(0, ways.Length)];
        wayAnim.SetParms(way, WayAnimator.modes.once);
        wayAnim.Stop();
        wayAnim.Play();

        wayAnim.Seek(0);
        goAngel.SetActive(true);
        isClick = false;
        float fadeIn = GlobalParms.GetFloat("fadeIn_time");
        float fadeOut = GlobalParms.GetFloat("fadeOut_time");
        SoundManager.PlaySound("Aerial_Flying", transform.position, way.pathTime, fadeIn, fadeOut);
        animtorAngel.Play("FlyRobot@Fly");

        TapticPlugin.TapticManager.Notification(TapticPlugin.NotificationFeedback.Warning);
    }

    /// <summary>
    /// The path ended without a click, so the angel just disappears.
    /// </summary>
    void WayFinished() {
        goAngel.SetActive(false);
    }

    /// <summary>
    /// isClick lets each appearance be claimed once and is cleared by InitAngel. Every dialog gets
    /// AngelFlyOut plus a reward callback that itself ends in AngelFlyOut, so the angel leaves
    /// whichever button is chosen. A skill drop with skillCenter shows that single skill; otherwise
    /// it offers skill1 and skill2.
    /// </summary>
    public void BtnClick() {
        if(!isClick) {
            SoundManager.SetSoundWaitFadeOutTime("Aerial_Flying", 100f);
            SoundManager.PlaySound("Aerial_Click", Vector3.zero, 0f, 0f, 0f);
            isClick = true;
            wayAnim.Stop();
            string titile = "赞助商";
            string desc = "观看视频可以获得额外的奖励";
            string textNo = "不用";
            string textYes = "观看";
            switch(angelData.dropType) {
                case DropType.Gold:
                    UITipManager.instance.ShowAngelDropMoney(titile, desc, SpriteRes.ResType.Gold, angelData.dropValue.ToString(), textNo, textYes, AngelFlyOut, EventCallBackGold);
                    break;
                case DropType.Gem:
                    UITipManager.instance.ShowAngelDropMoney(titile, desc, SpriteRes.ResType.Gem, angelData.dropValue.ToString(), textNo, textYes, AngelFlyOut, EventCallBackGem);
                    break;
                case DropType.Skill:
                    if(angelData.skillCenter != null) {
                        // 是中奖技能
                        UITipManager.instance.ShowAngelSkill(angelData.skillCenter, AngelFlyOut, EventCallBackSkill);
                    } else {
                        UITipManager.instance.ShowAngelSkill(angelData.skill1, angelData.skill2, AngelFlyOut, EventCallBackSkill);
                    }
                    break;
                case DropType.Reborn:
                    UITipManager.instance.ShowAngelDropMoney(titile, desc, SpriteRes.ResType.Reborn, angelData.dropValue.ToString(), textNo, textYes, AngelFlyOut, EventCallBackReborn);
                    break;
            }
            TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Light);
        }
    }

    /// <summary>
    /// Called by the timer with elapsed and total time; the angel moves linearly by cur / max and
    /// is hidden when cur reaches max.
    /// </summary>
    void FlyOut(float cur, float max) {
        if(instance == null) {  // 会突然出现空引用？
            return;
        }
        if(goAngel) {
            goAngel.transform.localPosition = Vector3.Lerp(flyOutStartPos, flyOutToPos, cur / max);
            if(cur == max) {
                goAngel.SetActive(false);
            }
        }
    }

    Vector3 flyOutStartPos;
    Vector3 flyOutToPos;
    /// <summary>
    /// Keeps x and z of the current position and targets y 1000, reached over 3 seconds through
    /// FlyOut; the icon is hidden at once.
    /// </summary>
    void AngelFlyOut() {
        SoundManager.SetSoundWaitFadeOutTime("Aerial_Flying", 0.1f);

        flyOutStartPos = goAngel.transform.localPosition;
        flyOutToPos = flyOutStartPos;
        flyOutToPos.y = 1000;
        KMTime.AddTimeCount(3f, FlyOut);
        if(imgMain) {
            imgMain.enabled = false;
        }
        animtorAngel.Play("FlyRobot@Out");
    }

    void EventCallBackGold() {
        DropCtrl.Draw(DropType.Gold, angelData.dropValue, angelData.GoldCount, UITipManager.instance.GetIconPos(), true, -1f, false);
        LocalString<StatisticsData, E_Statistic>.instance.AddInt(E_Statistic.AngelLuckyCount);
        AngelFlyOut();
    }
    /// <summary>
    /// Listeners learn the gem amount before the drop animation starts.
    /// </summary>
    void EventCallBackGem() {
        if(eventGetDiamondByAngel != null) {
            eventGetDiamondByAngel(angelData.dropValue);
        }
        DropCtrl.Draw(DropType.Gem, angelData.dropValue, angelData.GemCount, UITipManager.instance.GetIconPos(), true, -1f, false);
        LocalString<StatisticsData, E_Statistic>.instance.AddInt(E_Statistic.AngelLuckyCount);
        AngelFlyOut();
    }
    /// <summary>
    /// Only counts the lucky statistic and flies out; this class grants no skill here.
    /// </summary>
    void EventCallBackSkill() {
        LocalString<StatisticsData, E_Statistic>.instance.AddInt(E_Statistic.AngelLuckyCount);
        AngelFlyOut();
    }
    /// <summary>
    /// The reborn reward is added to the next rebirth coin total and saved at once, not dropped on
    /// screen.
    /// </summary>
    void EventCallBackReborn() {
        LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.NextRebornCoin, angelData.dropValue);
        LocalString<HeroData, E_HeroAttribute>.instance.SaveData();
        LocalString<StatisticsData, E_Statistic>.instance.AddInt(E_Statistic.AngelLuckyCount);
        AngelFlyOut();
    }

    #region GM
    public void KMDebug() {
        Debug.Log(" ---------KMDebug----------", gameObject);
        InitAngel();
    }

    public void KMEditor() {
        Debug.Log(" ---------KMEditor----------", gameObject);

    }

    [ContextMenu("天使飞出")]
    void GMInitAngel() {
        InitAngel();
    }

    [ContextMenu("飞出函数")]
    void GMCheckAngel() {
        Check();
    }
    #endregion
}
