/*
 * One row of the PVP rank reward list. Refresh(m) stores the model and fills the texts, button
 * label and icon; the no-argument Refresh repeats this with the stored model. When CanGet passes,
 * BtnGet grants the reward: shop boxes through ShopManager and gems through DropCtrl. It then
 * records the claim with A_PvpStepManager and redraws the row. Otherwise it shows a toast
 * explaining why the claim failed.
 */
using UnityEngine;
using UnityEngine.UI;
using LeanCloud;

public class UIA_PvpStepItem : MonoBehaviour
{
    private ModelActivityPvpStep model;

    [SerializeField]
    private Text txtDesc;
    [SerializeField]
    private Text txtStage;
    [SerializeField]
    private Text txtCount;
    [SerializeField]
    private Button btnTake;
    [SerializeField]
    private Text txtButton;
    [SerializeField]
    private Image imgIcon;
    [SerializeField]
    private Image imgIconForBox;

    int curStep { get { return ZenveRix.LocalInt<A_PvpStepData, ED_A_PvpStep>.instance.CurStep; } }

    // Use this for initialization
    void Start()
    {

    }
    public void Refresh()
    {
        // Called by the panel's OnEnable. With no stored model, the null check below skips every
        // update.
        Refresh(model);
    }
    public void Refresh(ModelActivityPvpStep m)
    {
        model = m;
        if (m != null)
        {
            if (txtDesc)
            {
                txtDesc.text = "到达" + m.StepName + string.Empty;
            }

            if (txtStage)
            {
                txtStage.text = m.StepName;
            }
            if (txtCount)
            {
                txtCount.text = m.rewardNum.ToString();
            }
            if (txtButton)
            {
                bool isOpen = ZenveRix.LocalInt<A_PvpStepData, ED_A_PvpStep>
                    .instance.IsOpen();
                if (isOpen)
                {
                    // A false result from A_PvpStepData.CanGet is read as already claimed, before
                    // the rank is checked.
                    bool isTake = !ZenveRix.LocalInt
                        <A_PvpStepData,ED_A_PvpStep>.instance.CanGet(m);
                    if (isTake)
                    {
                        //领取过了
                        txtButton.text = "已领取";
                    }
                    else
                    {
                        // m.CanGet also requires the step, so an unclaimed reward whose step isn't
                        // reached shows the not-reached label.
                        if (m.CanGet())
                        {
                            txtButton.text = "领取";

                        }
                        else
                        {
                            txtButton.text = "未达到";
                        }
                    }
                }
                else
                {
                    txtButton.text = "未开启";
                }

            }
            if (btnTake)
            {
                // The button is tinted by the full CanGet check, the same test that BtnGet runs
                // first.
                KMUITools.SetButtonColor(btnTake,m.CanGet());
            }
            // Shop boxes use a separate image sized to its sprite. The gem case keeps imgIcon's
            // existing sprite and only toggles which image is visible.
            if (m.IsShopBox())
            {
                //宝箱
                if (imgIcon)
                {
                    imgIcon.enabled = false;
                }
                if (imgIconForBox)
                {
                    imgIconForBox.sprite = m.GetSpr();
                    imgIconForBox.enabled = true;
                    imgIconForBox.SetNativeSize();
                }
            }
            else
            {
                //宝石
                if (imgIcon)
                {
                    imgIcon.enabled = true;
                }
                if (imgIconForBox)
                {
                    imgIconForBox.enabled = false;
                }
            }
        }
    }

    public void BtnGet()
    {
        // Refresh must have stored a model before this button is used, because model is read
        // directly here.
        if (model.CanGet())
        {
            //打开宝箱
            if (model.IsShopBox())
            {
                //是宝箱
                ModelShopBoxContent box = StaticJson<StaticShopBoxContent>
                    .Instance().GetModel(model.rewardId);
                Singleton<ShopManager>.instance.OpenShopBox(box, true);
                if (UIBoxContentPanel.instance)
                {
                    UIBoxContentPanel.instance.Refresh(box, false);
                }
            }
            else if (model.IsDiamond())
            {

                //是钻石
                Vector3 pos = transform.position;
                if (imgIcon)
                {
                    // The drop animation starts from the icon when there is one, otherwise from
                    // the row itself.
                    pos = imgIcon.transform.position;
                }

                int diamond = model.rewardNum * 3;
                if (diamond < 60)
                {
                    diamond = 60;
                }
                // Both the drop value and the drop count come from rewardNum.
                DropCtrl.Draw(DropType.Gem, new BasicValue(model.rewardNum),
                    model.rewardNum, pos);
            }
            else
            {
                Debug.LogError("配置了未知的奖励，但是这里面没打开");
            }
            //领取后刷新列表
            Singleton<A_PvpStepManager>.instance.GetAward(model);
            Refresh();
        }
        else
        {
            //还没有达到条件
            if (!ZenveRix.LocalInt<A_PvpStepData, ED_A_PvpStep>
                .instance.IsOpen())
            {
                ToastManager.Show("活动已结束");
            }
            else if (model.CanByNotGet())
            {
                ToastManager.Show("未到达段位");
            }
            else
            {
                //已经领取过了
                ToastManager.Show("已领取");
            }

        }
    }

    void GetAward()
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
