/*
 * Shows one side of a PVP match: name, level, stage, rank icon, score, two action slots and, on
 * the player side, flowers. The isPlayer flag picks the data source for the whole component: the
 * local PVPData store and PVPPlayerManager for the player, or the PVPServerData store, the versus
 * rank table and PVPTargetManaer for the opponent. Refresh redraws everything on Start and on each
 * OnEnable. Between refreshes, score changes arrive through a static score event subscribed in
 * Start. With isStepSlider set, the score bar is cut into steps of sliderMaxScore and recolored
 * per step.
 */
using UnityEngine;
using UnityEngine.UI;

//PVP模式的对战双方 模块
public class UIPvpCharInfo : MonoBehaviour
{
    //公用部分
    [SerializeField]
    private Image imgIcon;
    [SerializeField]
    private Text txtName;
    [SerializeField]
    private Text txtLevel;
    [SerializeField]
    private Text txtStageName;
    [SerializeField]
    private Image imgStepIcon;

    [SerializeField]
    private Text txtScore;
    [SerializeField]
    private Slider sldCurScore;//进度条
    [SerializeField]
    private Text txtCurScore;

    [SerializeField]
    private GameObject parentAction1;
    [SerializeField]
    private Image imgAction1;
    [SerializeField]
    private Text txtActionName1;

    [SerializeField]
    private GameObject parentAction2;
    [SerializeField]
    private Image imgAction2;
    [SerializeField]
    private Text txtActionName2;

    //花朵系统
    [SerializeField]
    private GameObject parentFlowers;
    [SerializeField]
    private UIPvpFlowerCtrl prbFlowers;
    private UIPvpFlowerCtrl mFlowers;
    //特有部分
    [SerializeField]
    private bool isPlayer = true;//玩家还是敌方？

    [SerializeField]
    private bool isStepSlider = false;//是否启用阶梯滑动条
    [SerializeField]
    private Image imgFillByCurSld;
    [SerializeField]
    private Image imgBgByStepSld;
    /// <summary>
    /// Index 0 is the fill color at step 0; at step n (1 or 2) the background takes [n-1] and the
    /// fill takes [n], so at least three entries are needed.
    /// </summary>
    [SerializeField]
    private Color[] stepColsSlider = new Color[3];//当前分数百分比的颜色 底图颜色1  2
    // 分数百分比每达到一阶，滑动条颜色可变化
    private int stepBySlider = 0;//稳定值  0 1 2



    //获得组件
    private UIPvpFlowerCtrl uiFlowers
    {
        get
        {
            // The control is built on the first access where both parentFlowers and prbFlowers are
            // assigned, then cached in mFlowers; null comes back while either reference is
            // missing.
            if (mFlowers == null && parentFlowers && prbFlowers)
            {
                mFlowers = KMTools.AddChild<UIPvpFlowerCtrl>(parentFlowers, prbFlowers, true, false);
            }
            return mFlowers;
        }
    }

    void Start()
    {

        if (isPlayer)
        {
            PVPPlayerManager.eventOnCurScore += RefreshPlayerScore;
        }
        else
        {
            PVPTargetManaer.eventOnScore += RefreshEnemyScore;
        }

        this.Refresh();
    }

    void OnDestroy()
    {
        if (isPlayer)
        {
            PVPPlayerManager.eventOnCurScore -= RefreshPlayerScore;
        }
        else
        {
            PVPTargetManaer.eventOnScore -= RefreshEnemyScore;
        }
    }
    /// <summary>
    /// Unity calls OnEnable before Start on first activation, so the first show refreshes twice;
    /// later re-enables refresh only here.
    /// </summary>
    void OnEnable()
    {
        this.Refresh();
    }

    //刷新信息
    //每次成功/失败 以后  会刷新
    public void Refresh()
    {
        if (isPlayer)
        {
            KMUITools.SetText(txtName, ZenveRix.LocalString<PVPData, ED_PvpData>.instance.GetData(ED_PvpData.PVPName));
            KMUITools.SetText(txtLevel, ZenveRix.LocalString<PVPData, ED_PvpData>.instance.GetData(ED_PvpData.PVPStage));
            KMUITools.SetText(txtScore, ZenveRix.LocalString<PVPData, ED_PvpData>.instance.GetData(ED_PvpData.Score));
            //阶段
            StaticJson<StaticVersusRank>.Instance();
            KMUITools.SetText(txtStageName, Singleton<PVPPlayerManager>.instance.modelRank.StageName);
            if (imgStepIcon)
            {

                imgStepIcon.sprite = SpriteRes.GetVersusStepIcon(Singleton<PVPPlayerManager>.instance.modelRank.StepIconRes);
            }

            //动作 角色的动作  就不是出手动作了
            int intActionPos = ZenveRix.LocalString<PVPData, ED_PvpData>.instance.GetInt(ED_PvpData.ActionPos1);
            RefreshAction(0, intActionPos);

            intActionPos = ZenveRix.LocalString<PVPData, ED_PvpData>.instance.GetInt(ED_PvpData.ActionPos2);
            RefreshAction(1, intActionPos);

            //花朵
            if (uiFlowers)
            {
                uiFlowers.Refresh(Singleton<PVPPlayerManager>.instance.modelRank.Flower, ZenveRix.LocalString<PVPData, ED_PvpData>.instance.Flower);
            }
        }
        else
        {
            // For the opponent, only the stage number is read from the server store; the stage
            // name and icon come from the rank table, and the level text shows that number.
            int intStage = ZenveRix.LocalString<PVPServerData, ED_ServerData>.instance.GetInt(ED_ServerData.Stage);
            KMUITools.SetText(txtName, ZenveRix.LocalString<PVPServerData, ED_ServerData>.instance.GetData(ED_ServerData.PVPName));
            KMUITools.SetText(txtLevel, intStage.ToString());
            KMUITools.SetText(txtScore, ZenveRix.LocalString<PVPServerData, ED_ServerData>.instance.GetData(ED_ServerData.Score));
            //阶段
            KMUITools.SetText(txtStageName, StaticJson<StaticVersusRank>.Instance().GetStageName(intStage));
            if (imgStepIcon)
            {
                imgStepIcon.sprite = SpriteRes.GetVersusStepIcon(StaticJson<StaticVersusRank>.Instance().GetStageIconRes(intStage));
            }

            //动作 角色的动作  就不是出手动作了
            int intActionPos = ZenveRix.LocalString<PVPServerData, ED_ServerData>.instance.GetInt(ED_ServerData.ActionPos1);
            RefreshAction(0, intActionPos);

            intActionPos = ZenveRix.LocalString<PVPServerData, ED_ServerData>.instance.GetInt(ED_ServerData.ActionPos2);
            RefreshAction(1, intActionPos);
        }



        //专有部分刷新
        if (isPlayer)
        {//玩家
            // Pulls the current score directly, so the text and bar are right even if no event
            // fired since the last refresh.
            RefreshPlayerScore(Singleton<PVPPlayerManager>.instance.curScore);
        }
        else
        {//对手
            RefreshEnemyScore(Singleton<PVPTargetManaer>.instance.curScore);
        }

        //滑动条进度
        if (isStepSlider)
        {
            //重置变色的阶梯
            stepBySlider = 0;
            // This runs after the score refresh above, so it drops any step colors that call set;
            // the next score event with a step above 0 applies them again.
            if (imgBgByStepSld)
            {
                imgBgByStepSld.enabled = false;
            }
            if (imgFillByCurSld)
            {
                imgFillByCurSld.color = stepColsSlider[0];
            }
        }

    }


    //刷新动作
    void RefreshAction(int index, int id)
    {
        //获得组件
        GameObject parentAction = index == 0 ? parentAction1 : parentAction2;
        // Index 0 selects the first slot's widgets, and any other index selects the second.
        Image imgAction = index == 0 ? imgAction1 : imgAction2;
        Text txtAction = index == 0 ? txtActionName1 : txtActionName2;
        //获得数据
        ModelRoleDance model = StaticJson<StaticRoleDance>.Instance().GetModel(id);
        // An id with no dance row hides the slot; a known id shows it again.
        if (model != null)
        {
            //激活图片
            if (imgAction)
            {
                imgAction.sprite = SpriteRes.GetActionIcon(model.Iconres);

                // The action counts as active when its skill gives the current music a factor
                // above 0; otherwise the icon gets the gray material, and a null material restores
                // the default.
                bool isAct = Singleton<RhythmFlowCtrl>.instance.modelMusic.GetFactor(new ModelPassiveSkill[] { model.skill01 }) > 0;

                imgAction.material = isAct ? null : ZenveRix.ResourcesInstance<ResManager>.instance.uiGrayMat;
            }
            else
            {
                Debug.Log("imgAction is null");
            }
            if (parentAction)
            {
                parentAction.SetActive(true);
            }
            if (txtAction)
            {
                txtAction.text = model.Name;
            }
        }
        else
        {//没有此动作
            if (parentAction)
            {
                parentAction.SetActive(false);
            }
        }
    }

    //刷新分数
    void RefreshPlayerScore(int score)
    {
        int max = PVPPlayerManager.sliderMaxScore;
        //阶梯的滑动条 或者 普通滑动条
        KMUITools.SetText(txtCurScore, score.ToString());//分数
        if (isStepSlider)
        {
            RefreshStepScore(score, max);
        }
        else if (sldCurScore)
        { //没有滑动条  就不用显示滑动条啦
            sldCurScore.value = score * 1.0f / max;
        }

    }
    void RefreshEnemyScore(int score)
    {
        int max = PVPPlayerManager.sliderMaxScore;
        //阶梯的滑动条 或者 普通滑动条
        KMUITools.SetText(txtCurScore, score.ToString());//分数
        if (isStepSlider)
        {
            RefreshStepScore(score, max);
        }
        else if (sldCurScore)
        { //没有滑动条  就不用显示滑动条啦
            sldCurScore.value = score * 1.0f / max;
        }
    }

    //刷新阶梯积分
    void RefreshStepScore(int score, int max)
    {
        if (max == 0)
        {
            return;
        }
        // Integer division counts whole maxima reached; a score below max, or a negative one,
        // gives step 0 and takes the plain branch. Steps stop at 2, the last color index.
        int curStep = score / max;
        if (curStep > 0)
        {
            if (curStep > 2)
            {
                curStep = 2;
            }

            // Colors change only when the step changes, so repeated events within one step leave
            // them alone.
            if (stepBySlider != curStep)
            {
                stepBySlider = curStep;
                if (imgBgByStepSld)
                {
                    imgBgByStepSld.enabled = true;
                    imgBgByStepSld.color = stepColsSlider[curStep - 1];
                }
                if (imgFillByCurSld)
                {
                    imgFillByCurSld.color = stepColsSlider[curStep];
                }
            }
            //显示 滑动条的进度
            if (sldCurScore)
            {
                // The bar shows the remainder inside the step. With max 100 and score 250, step 2
                // leaves 50, so 0.5. At score 350 the step is clamped to 2, leaving 150, so 1.5.
                int temp = score - max * curStep;
                sldCurScore.value = temp * 1.0f / max;
            }

        }
        else
        {
            if (sldCurScore)
            {
                sldCurScore.value = score * 1.0f / max;
            }
        }

    }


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
