using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 匹配 某一 段位完成 后  着奖励 信息面板的 行为逻辑
/// </summary>
public class UIPvpMatchDropCtrl : MonoBehaviour
{
    ModelVersusRank model; 
    //信息面板
    [SerializeField]
    UIVersusRankItem parentPanel;//大面板  点击后 打开 奖励内容
    [SerializeField]
    Image imgBox;//宝箱图标

    [SerializeField]
    Text txtBoxName;//宝箱名字

    [SerializeField]
    GameObject pnlNewStage;//等级面板 打开前 要刷新
    [SerializeField]
    UIVersusRankItem itemOld;
    [SerializeField]
    UIVersusRankItem itemNew;
    [SerializeField]
    Text txtSumFlower;

    UIBoxContentPanel pnlBoxContent
    {
        get
        {
            return UIBoxContentPanel.instance;
        }
    }

    // Use this for initialization
    void Start()
    {
        BattleFlow.eventOnFlowEnter += OnEnter;
    }

    void OnDestroy()
    {
        BattleFlow.eventOnFlowEnter -= OnEnter;
        ShareManager.eventOnShareSuccess -= OnShareSuccess;
    }

    bool isDancerFlow = false;
    void OnEnter(BattleFlowType tp)
    {
        isDancerFlow = BattleFlow.IsDancerFlow();
    }
    // Update is called once per frame
    void Update()
    {
        // The new-stage popup waits while a dancer flow is running; the flag stays set, so it
        // shows on the first frame after the flow ends.
        if (!isDancerFlow && PVPMatchManager.needShowNewStage)
        {
            PVPMatchManager.needShowNewStage = false;
            model = Singleton<PVPMatchManager>.instance.curFinishedModel;
            if (model != null)
            {
                parentPanel.gameObject.SetActive(true);
                parentPanel.Refresh(model);

                imgBox.sprite = SpriteRes.GetBoxSpr(model.BoxResName);
                imgBox.SetNativeSize();
                txtBoxName.text = model.BoxName;
                Debug.Log("打开了宝箱！~~~~~~~~~~`" + model.BoxName);
            }
            else
            {
                // With no finished-rank model both old and new items show the current rank and the
                // flower total shows 0.
                Debug.Log("model is null!!!~~`");
                pnlNewStage.SetActive(true);
                ModelVersusRank newData = Singleton<PVPPlayerManager>.instance.modelRank;
                itemOld.Refresh(newData);
                itemNew.Refresh(newData);
                txtSumFlower.text = (0).ToString();
            }
        }
    }

    //打开奖励箱
    public void BtnOpenAward()
    {
        //结束动画 显示宝箱里的内容  还有 等级面板
        parentPanel.gameObject.SetActive(false);
        //刷新新阶段宝箱里的内容
        pnlBoxContent.Refresh(model);
        //显示新 阶段面板 打开1次窗口  就要刷新一次
        pnlNewStage.SetActive(true);
        itemOld.Refresh(model);

        itemNew.Refresh(Singleton<PVPPlayerManager>.instance.modelRank);

        txtSumFlower.text = Singleton<PVPMatchManager>.instance.NavFlowers.ToString();

    }

    //关闭 新版位面板
    public void BtnCloseNewStage()
    {
        BtnSound.PlayBtnClick();
        pnlNewStage.SetActive(false);
        //红点处理
        if (ZenveRix.LocalInt<RedPointData, ED_RedPoint>.instance.GetData(ED_RedPoint.PvpMatch) != 0)
        {
            ZenveRix.LocalInt<RedPointData, ED_RedPoint>.instance.SetData(ED_RedPoint.PvpMatch, 0);
            ZenveRix.LocalInt<RedPointData, ED_RedPoint>.instance.SaveData();
        }
    }

    #region 勋章分享
    public void BtnShare()
    {
        UIShareCtrl shr = UITopInfoCtrl.instance.ShowShareCtrl();
        //勋章信息
        model = Singleton<PVPMatchManager>.instance.curFinishedModel;
        shr.RefreshBox(model);

        //if so 获得双倍信息
        ShareManager.eventOnShareSuccess -= OnShareSuccess;
        ShareManager.eventOnShareSuccess += OnShareSuccess;//自己的设置
    }
    //联网成功 再获得一倍
    void OnShareSuccess()
    {
        //分享成功
        if (model != null)
        {//表示要领取宝箱奖励
            // The reward is granted once more here and then this panel's copy of the rank's box has
            // its diamond and coin values doubled, so its later display shows the doubled totals;
            // the rank's own model keeps the box's values, so a later share grants them again, not
            // the doubled ones. Reborn coins are granted again but not doubled on the model.
            model = model.Clone();
            if (model.diamond != new BasicValue(0))
            {
                ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.Diamond, model.diamond);
                model.diamond *= 2d;
            }

            if (model.coin != new BasicValue(0))
            {
                ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.Gold, model.coin);
                model.coin *= 2d;
            }

            if (model.rebornCoin != new BasicValue(0))
            {
                ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.RebornCoin, model.rebornCoin);
            }

            //被动技能、附加技能 不能奖励2倍

            //存储
            ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.SaveData();

            //视觉效果 刷新 最上层的UI ，这个留在PVP的UI刷新管理里 每5s刷新一次
        }
    }
    #endregion
    #region 常用函数
    /// <summary>
    /// 调试 
    /// </summary>
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", this.gameObject);
    }
    /// <summary>
    /// 编译器测试工具
    /// </summary>
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", this.gameObject);
    }
    #endregion
}
