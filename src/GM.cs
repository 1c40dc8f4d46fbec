/*
 * Panel of test controls for changing game state by hand. Start subscribes to enemy and level-data
 * events to keep the info texts current. It also wires integer-only input fields whose end-of-edit
 * callbacks add currency, jump to a level or stage, or add reborn coins; OnDestroy removes the
 * event handlers. Buttons clear saved data sets, raise progress counters, grant the offline award
 * for the slider's minutes, change Time.timeScale in 0.5 steps and set a PVP step.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenveRix;

public class GM : MonoBehaviour {


    [SerializeField]
    private Text textLevelInfo;
    [SerializeField]
    private Text textCurFood;
    [SerializeField]
    private Text textCurDrop;
    [SerializeField]
    private InputField inputAddGold;
    [SerializeField]
    private InputField inputAddGem;
    [SerializeField]
    private InputField inputLevel, inputStage;
    [SerializeField]
    private InputField inputRebornCoin;

	void Start () {

        // Both static subscriptions are removed in OnDestroy; otherwise a destroyed panel would
        // still receive them.
        EnemyManager.eventOnEnemy += RefreshFood;

        LocalInt<LevelData, E_LevelData>.eventOnValue += RefreshLevelInfo;

        // The gold field is not limited to integers; its text goes straight to BasicValue.
        if(inputAddGold)
        {
            inputAddGold.onEndEdit.AddListener(AddGold);
        }

        InitIntInput(inputAddGem, AddGem);
        InitIntInput(inputLevel, SkipLevel);
        InitIntInput(inputStage, SetStage);
        InitIntInput(inputRebornCoin, AddRebornCoinForBank);


        // Fills the level info once for the current level; later level changes come through
        // RefreshLevelInfo.
        RefreshLevel(LevelData.GetLevelNum());
    }

    void InitIntInput(InputField inputF, UnityEngine.Events.UnityAction<string> me)
    {
        if(inputF)
        {
            // Typing is limited to integers, but empty text can still arrive, and each handler
            // either drops it or fails to parse it.
            inputF.characterValidation = InputField.CharacterValidation.Integer;
            inputF.onEndEdit.AddListener(me);
        }
    }

    void RefreshFood(EnemyBase fb)
    {
        if(fb==null)
        {
            return;
        }

        if(textCurFood)
        {
            EnemyBase enemy = fb;
            ModelEnemy model = enemy.mData;
            // Shows current over max HP, then adds a boss line and a chest-monster line when they
            // apply.
            textCurFood.text = "\n" + model.curHP + "/" + model.maxHP;

            if(fb.isBoss)
            {
                textCurFood.text += "\nBOSS!!";
            }

            if(model.isBoxDrop)
            {
                textCurFood.text += "\n宝箱怪";
            }
        }        
    }

    void RefreshLevelInfo(E_LevelData e, int value)
    {
        // Only level changes redraw the level info; a flow index change redraws the current drop
        // for a boss or normal flow; stage changes are ignored.
        switch(e)
        {
            case E_LevelData.CurLevel:
                RefreshLevel(value);
                break;
            case E_LevelData.LevelStage:
                break;
            case E_LevelData.CurFlowIndex:
                RefreshDrop( BattleFlow.IsBossFlow(  ) );
                break;
        }
    }

    void RefreshLevel(int level)
    {
        if(textLevelInfo)
        {
            string text = "小兵掉落总数：" + ModelEnemy.GetDrop(level) +
            "\n小兵HP："+ModelEnemy.GetHPByLevel(level)+
            "\nBoss掉落总数：" + ModelEnemy.GetDropByBoss(level) +
            "\nBoss HP: " + ModelEnemy.GetBossHPByLevel(level) +
            "\nbox drop: " + ModelEnemy.GetDropByBox(level);

            textLevelInfo.text = text;
        }
    }

    void RefreshDrop(bool isBoss)
    {
        BasicValue bv = new BasicValue(0);
        if (isBoss)
        {
            bv = ModelEnemy.GetDropByBoss(LevelData.GetLevelNum());
        }
        else
        {
            bv = ModelEnemy.GetDrop(LevelData.GetLevelNum());
        }

        if(textCurDrop)
        {
            textCurDrop.text = " 当前掉落 \n";
            textCurDrop.text += " : " + bv.ToString() + "\n";                
        }
    }


	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// 重置通关层数
    /// </summary>
    public void BtnClearLevelData()
    {
        // After the level data is wiped, the battle flow starts again from the cleared state.
        LocalInt<LevelData, E_LevelData>.instance.ClearData();

        BattleFlow.BeginFlow();
    }

    public void BtnClearHero()
    {
        LocalString<HeroData, E_HeroAttribute>.instance.ClearData();
    }

    public void BtnClearAchieve()
    {
        LocalListString<AchievementData, E_AchievementData>.instance.ClearData();
    }

    public void BtnClearStatisics()
    {
        LocalString<StatisticsData, E_Statistic>.instance.ClearData();
    }

    /// <summary>
    /// 吞噬敌人
    /// </summary>
    public void BtnEatCurFood()
    {
        Singleton<EnemyManager>.instance.CurEnemyDead();
    }

    public void BtnAddEatFoodCount()
    {
        LocalString<StatisticsData, E_Statistic>.instance.AddInt(E_Statistic.FinishStep, 1000);
    }

    /// <summary>
    /// 测试收集金币量
    /// </summary>
    public void BtnCollectGoldCount()
    {
        LocalString<StatisticsData, E_Statistic>.instance.AddEatValue( E_Statistic.CollectGoldCount, new BasicValue("1T"));
    }

    /// <summary>
    /// 测试点击数
    /// </summary>
    public void BtnTapCount()
    {
        LocalString<StatisticsData, E_Statistic>.instance.AddInt(E_Statistic.TapCount, 1000);
    }

    /// <summary>
    /// 填满阶段
    /// </summary>
    public void BtnFullStage()
    {
        // Sets the stage to StageCount, filling it completely.
        LocalInt<LevelData, E_LevelData>.instance.SetData(E_LevelData.LevelStage, LevelData.StageCount());
    }

    public void BtnClosePanel()
    {   
        // When UITopInfoCtrl exists it hides all top panels; otherwise only this panel
        // deactivates.
        if(UITopInfoCtrl.instance)
        {
            UITopInfoCtrl.instance.HideAll();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void BtnClearLocalData()
    {
        LocalTools.ClearAllData();
    }

    public void BtnAddAngel()
    {
        if(AngelViewCtrl.instance)
        {
            // Uses AngelViewCtrl's own debug hook to add an angel.
            AngelViewCtrl.instance.KMDebug();
        }
    }

    void AddGold(string value)
    {
        // Only null is filtered here; AddMoney also drops empty text.
        if(value!=null)
        AddMoney(E_HeroAttribute.Gold, value );
    }

    void AddGem(string value)
    {
        if(value!=null)
        {
            int iValue = 0;
            // Text that is not a number, or is outside int range, is ignored.
            if(int.TryParse(value,out iValue))
            {
                LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.Diamond, new BasicValue(iValue));
            }            
        }
        
    }

    void SetStage(string s)
    {
        if(string.IsNullOrEmpty(s))
        {
            return;
        }

        int iS;
        if(!int.TryParse(s, out iS))
        {
            return;
        }
        LevelData.SetStage(iS);
    }

    void SkipLevel(string l)
    {
        if(string.IsNullOrEmpty(l))
        {
            return;
        }
        int curLevel;
        if(!int.TryParse(l, out curLevel))
        {
            return;
        }
        LocalInt<LevelData, E_LevelData>.instance.SetData(E_LevelData.CurLevel, curLevel);
    }

    void AddMoney(E_HeroAttribute e, string value)
    {
        if(string.IsNullOrEmpty(value))
        {
            return;
        }

        LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(e,new BasicValue(value));
    }

    /// <summary>
    /// 批量添加重生币
    /// </summary>
    /// <param name="arg0"></param>
    void AddRebornCoinForBank(string arg0)
    {
        if(string.IsNullOrEmpty(arg0))
        {
            return;
        }

        LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.RebornCoin, new BasicValue(arg0));
        // Saved at once, unlike the other currency additions in this panel.
        LocalString<HeroData, E_HeroAttribute>.instance.SaveData();
    }
    
    // 添加重生箱子
    void AddRebornBoxForBank( string arg0)
    {
        if(string.IsNullOrEmpty(arg0))
        {
            return;
        }
        ToastManager.Show("没有这个功能");
    } 

    #region 离线奖励

    [SerializeField]	
	private Text txtCurOfflineTime,txtCurOfflineAward;
	/// <summary>
	/// Minutes chosen on the slider, starting at 1; they are turned into seconds, so 5 minutes asks
	/// CalcOfflineAward for 300 s.
	/// </summary>
	private int curTime = 1;

	private BasicValue curOfflineAward;

	public void OnTimeSlider(float time)
	{
		// The slider value is cut down to a whole number, so 2.9 becomes 2 minutes.
		curTime = (int)time;
        if (txtCurOfflineTime)
        {
            txtCurOfflineTime.text = curTime + "分钟";
        }
		RefreshOfflineAward();              
	}

	void OnDestroy()
	{
        EnemyManager.eventOnEnemy -= RefreshFood;
        LocalInt<LevelData, E_LevelData>.eventOnValue -= RefreshLevelInfo;
	}

	void OnEnable()
	{
		// Recalculated each time the panel is shown, so the text uses the game state at that
		// moment.
		RefreshOfflineAward();
	}

	void RefreshOfflineAward()
	{
		curOfflineAward = Singleton<OfflineAward>.instance.CalcOfflineAward(curTime*60);
        if (txtCurOfflineAward)
        {
            txtCurOfflineAward.text = curOfflineAward.ToString();
        }
	}

	public void BtnGetOffline()
	{
		// Grants the last calculated award, not a new calculation.
		LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.Gold, curOfflineAward);
	}

    #endregion

    [SerializeField]
    private Text txtTimeScale;
    public void BtnAddTimeScale()
    {
        // Each press adds 0.5 with no upper limit, so 1 becomes 1.5.
        Time.timeScale += 0.5f;
        if(txtTimeScale)
        {
            txtTimeScale.text = "当前时间倍数" + Time.timeScale;
        }
    }

    public void BtnNavTimeScale()
    {
        // Lowers the scale only while it is above 0.
        if(Time.timeScale>0)
        {
            Time.timeScale -= 0.5f;
        }
        if(txtTimeScale)
        {
            txtTimeScale.text = "当前时间倍数" + Time.timeScale;
        }
    }

    #region Pvp相关

    [SerializeField]
    private Text txtStep;

    /// <summary>
    /// Stays 20 until the slider moves; after that it holds the slider value cut to a whole number.
    /// </summary>
    private int pvpStep = 20;
    public void OnStepSlider(float step)
    {
        if(txtStep)
        {
            txtStep.text = "想设置的段位："+ step;
        }

        pvpStep = (int)step;
    }

    public void BtnSetPvpStep()
    {
        // Sends the last slider value to PVPPlayerManager.
        Singleton<PVPPlayerManager>.instance.TestSetStep(pvpStep);
    }

    #endregion


#region ZenveRix

public void KMDebug()
{
    Debug.Log(" ---------KMDebug----------",this.gameObject);
}

public void KMEditor()
{
    Debug.Log(" ---------KMEditor----------",this.gameObject);
}

#endregion

}
