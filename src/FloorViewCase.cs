/*
 * Shows the crisis now active on one floor: a case label, a remaining-tap counter, a shrinking bar
 * and an effect controller chosen by case index. Refresh binds it to a FloorView_Normal and its
 * model. BtnClick then lowers the model's tap count on each tap and advances the effect at 13 and
 * 7 taps left. At zero it asks FloorCaseManager to remove the case and drops gold and reborn
 * currency.
 */
using UnityEngine;
using ZenveRix;

public class FloorViewCase : MonoBehaviour
{
    [SerializeField]
    private TextMesh txtCaseName;
    [SerializeField]
    private TextMesh txtCount;

    FloorView_Normal floorView;
    ModelFloor mFloor;
    [SerializeField]
    private FloorViewCase_FxAnim[] prbsFxCtrl;

    [SerializeField]
    private SpriteRenderer sprSlider;
    FloorViewCase_FxAnim curFxCtrl;
    [SerializeField]
    private float sumWeightSlider = 4;

    /// <summary>
    /// Remaining taps are stored on the model, not here, so the count survives this view being
    /// hidden and refreshed; setting it also updates the counter text.
    /// </summary>
    int Hp
    {
        get
        {
            return mFloor.curCaseTapCount;
        }
        set
        {
            mFloor.curCaseTapCount = value;
            if (txtCount)
            {
                txtCount.text = value.ToString();
            }
        }
    }

    void Start()
    {

    }
    public void Refresh(FloorView_Normal fvn)
    {
        floorView = fvn;
        mFloor = fvn.model;

        gameObject.name = "FloorCase_" + fvn.model.modelRes.Name;
        transform.parent = fvn.transform;
        transform.localPosition = Vector3.zero;

        string s = string.Empty;
        int index = fvn.model.curCaseIndex;
        if (txtCaseName)
        {
            // Case indexes 1 to 4 pick one of four fixed labels; any other index leaves the label
            // empty.
            if (index == 1)
            {
                s = "火灾";
            }
            else if (index == 2)
            {
                s = "漏水";
            }
            else if (index == 3)
            {
                s = "停电";
            }
            else if (index == 4)
            {
                s = "争执";
            }
            txtCaseName.text = s;
        }

        // The previous effect controller is destroyed before a new one is built, so reusing this
        // view for another case does not stack effects.
        if (curFxCtrl != null)
        {
            GameObject.Destroy(curFxCtrl.gameObject);
        }
        FloorViewCase_FxAnim prb = GetPrb(index);
        if (prb != null)
        {
            curFxCtrl = KMTools.AddChild<FloorViewCase_FxAnim>(gameObject, prb);
            curFxCtrl.Init(fvn);
        }

        gameObject.SetActive(true);
        Hp = mFloor.curCaseTapCount;
        UpdateFloorCaseTime(Hp);
    }

    FloorViewCase_FxAnim GetPrb(int caseIndex)
    {
        // Case indexes start at 1, so case 1 uses the first prefab; an index past the end of the
        // array returns null and no effect is created.
        int i = caseIndex - 1;
        if (i < prbsFxCtrl.Length)
        {
            return prbsFxCtrl[i];
        }
        return null;
    }

    public void Remove()
    {
        FloorViewCtrl.instance.HideFloorCase(this);
    }
    public void BtnClick()
    {
        if (floorView != null)
        {
            // The buff ratio is read once per tap; when positive, both drops are scaled by 1 +
            // ratio, so 0.5 gives 1.5 times the base amount.
            float ratio = BuffModelManager.GetValue(BuffType.危机救援时的伤害和收益);
            Hp--;
            UpdateFloorCaseTime(Hp);

            if (Hp <= 0)
            {
                Singleton<FloorCaseManager>.instance.BtnRemoveCase(floorView.model);
                Vector3 sp = transform.position;
                sp.y += 0.5f;

                BasicValue gold = ModelEnemy.GetNormalDrop(LevelData.GetLevelNum()) * (double)StaticJson<StaticFloorCrisis>.Instance().PercentForDrop;
                if (ratio>0)
                {
                    gold *= (1 + ratio);
                }
                DropCtrl.Draw(DropType.Gold, gold, 1, sp);

                //重生钻
                BasicValue reborn = StaticJson<StaticFloorCrisis>.Instance().RebornCoin;
                if (ratio > 0)
                {
                    reborn *= (1 + ratio);
                }
                DropCtrl.Draw(DropType.RebornToCurrent, reborn, 1, sp);
            }
            else
            {
                // These thresholds match FloorViewCase_FxAnim.Init, which replays step 1 below 14
                // taps and step 2 below 8, so an effect rebuilt mid-case shows the same stage.
                if (Hp == 13)
                {
                    if (curFxCtrl != null)
                    {
                        curFxCtrl.PlayStateAudio();
                        curFxCtrl.OnFinishStep(1);
                    }
                }
                else if (Hp == 7)
                {
                    if (curFxCtrl != null)
                    {
                        curFxCtrl.PlayStateAudio();
                        curFxCtrl.OnFinishStep(2);
                    }
                }
                if (curFxCtrl != null)
                {
                    curFxCtrl.OnClick();
                }
            }
        }
        else
        {
            Debug.Log("-------------无对象", gameObject);
        }
    }

    /// <summary>
    /// 更新计时
    /// </summary>
    void UpdateFloorCaseTime(int cur)
    {
        if (sprSlider)
        {
            int v = GlobalParms.GetInt("crisis_tap_count");
            // Multiplying by 1f avoids integer division; with 20 taps configured and 10 left, the
            // bar is 0.5 * 4 = 2 units wide at the default width.
            float ratio = cur * 1f / v;
            Vector2 size = sprSlider.size;
            size.x = ratio * sumWeightSlider;
            sprSlider.size = size;
        }
    }

    #region for editor

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
    #endregion
}
