/*
 * Shows the floor the player can unlock next, with its cost, and shows whether current gold covers
 * it. It rechecks on every TimeManager tick from Start until it is destroyed, and again right
 * after Init binds a model. Refresh takes that model from FloorData's needUnlockFloor.
 */
using UnityEngine;
using ZenveRix;

/// <summary>
/// 建造楼层
/// </summary>
public class FloorView_Build : FloorView_Base
{
    //金币不够时应作为提示判断使用
    [SerializeField]
    SpriteRenderer sprRedPoint;
    [SerializeField]
    TextMesh txtUnlockCost;
    [SerializeField]
    SpriteRenderer sprCoin;
    [SerializeField]
    SpriteButtonColor sprBtnColor;

    public Transform btnUnlock;
    /// <summary>
    /// 框架生命周期
    /// </summary>
    void Start()
    {
        TimeManager.eventOnTimming += CheckUnlockState;
        CheckUnlockState(0F);
    }

    private void OnDestroy()
    {
        TimeManager.eventOnTimming -= CheckUnlockState;
    }

    void CheckUnlockState(float time)
    {
        // Inactive views and views without a model do nothing, and they leave the red point data
        // unchanged.
        if (this.gameObject.activeSelf && model != null)
        {
            // The cost string is parsed into a BasicValue on every check.
            bool result = ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.Gold >= new BasicValue(model.StrCost);

            if (sprRedPoint)
            {
                sprRedPoint.enabled = result;
            }

            if (sprBtnColor)
            {
                sprBtnColor.SetEnable(result);

                if (txtUnlockCost)
                {
                    // The cost text and the coin take the button's normal or disabled colour, so
                    // they match its state.
                    txtUnlockCost.color = result ? sprBtnColor.normalColor : sprBtnColor.disableColor;
                }

                if (sprCoin)
                {
                    sprCoin.color = result ? sprBtnColor.normalColor : sprBtnColor.disableColor;
                }
            }

            // Shares the CanUnlockFloorOrBuild key with FloorView_Buttom.CheckRedPoint, so the
            // stored value is whichever of them ran last.
            ZenveRix.LocalInt<RedPointData, ED_RedPoint>.instance.SetData(ED_RedPoint.CanUnlockFloorOrBuild, result ? 1 : 0);
        }
    }

    /// <summary>
    /// 根据需要解锁的楼层进行刷新
    /// </summary>
    public void Refresh()
    {
        ModelFloor m = ZenveRix.LocalString<FloorData, E_Floor>.instance.needUnlockFloor;
        // When there is no floor left to unlock, the previously bound model stays.
        if (m != null)
        {
            Init(m);
        }
    }

    public override void Init(ModelFloor m)
    {
        model = m;

        if (txtUnlockCost)
        {
            txtUnlockCost.text = m.StrCost;
        }

        CheckUnlockState(0F);
    }

    /// <summary>
    /// 解锁按键
    /// </summary>
    public void BtnUnlock()
    {
        Singleton<FloorManager>.instance.UnlockFloor(null);
    }

    #region 全局debug
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", this.gameObject);
    }
    #endregion

    #region 全局debug_editor
    /// <summary>
    /// 编辑器功能
    /// </summary>
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", this.gameObject);
    }

    #endregion
}
