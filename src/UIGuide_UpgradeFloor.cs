/*
 * Guides the first floor upgrade. Once gold reaches 22 it shows a dialog and a pointer on the
 * normal floor, and hides the pointer again below that amount. Any one of three conditions ends
 * the step: floor 0 above level 1, needUnlockIndex above 1, or current level 5 or more. The
 * overridden SetFinish removes all four subscriptions before the base finish, so the first
 * condition met stops the others.
 */
using ZenveRix;
using UnityEngine;
using UnityEngine.UI;

public class UIGuide_UpgradeFloor : UIGuide_Base
{
    private bool isShow;

    public UIGuide_UpgradeFloor()
    {
    }

    public override ED_Guide GuideType()
    {
        return ED_Guide.UpgradeFloor;
    }

    protected override void OnShow()
    {
        HeroData.eventOnAddGold += CheckGold;
        FloorManager.eventOnUpgrade += OnUpgrade;
        LocalInt<LevelData, E_LevelData>.eventOnValue += OnLevel;

        FloorData.eventOnUnlock += OnUnlock;

        // Gold and upgrade are checked right away; the unlock and level conditions are checked
        // only when their events fire.
        CheckGold(null);
        OnUpgrade(0);
    }

    private void OnDestroy()
    {
        HeroData.eventOnAddGold -= CheckGold;
        FloorManager.eventOnUpgrade -= OnUpgrade;
        LocalInt<LevelData, E_LevelData>.eventOnValue -= OnLevel;
        FloorData.eventOnUnlock -= OnUnlock;
    }

    private void Update()
    {
        HideAnimByFloor();
    }

    private void CheckGold(BasicValue bv)
    {
        if (LocalString<HeroData, E_HeroAttribute>.instance.Gold >= new BasicValue(22))
        {
            if (!isShow)
            {
                isShow = true;
                // Dialog 0x79 appears again each time gold climbs back to 22 or more after
                // dropping below it.
                UIGuideDialogCtrl.instance.ShowDialog(0x79, GuideAnim);
            }
        }
        else
        {
            if (isShow)
            {
                isShow = false;
                animCtrl.Hide();
            }
        }
    }

    private void GuideAnim()
    {
        animCtrl.SetPos(FloorViewCtrl.instance.GuideGetNormalFloor().position);
        animCtrl.PlayePoint();
        animCtrl.SetParent(UIBattleCtrl.instance.transform);
        animCtrl.KeepPos(true);
    }

    private void OnUpgrade(int addlv)
    {
        if (LocalString<FloorData, E_Floor>.instance.GetFloor(0).Level > 1)
        {
            Debug.Log("楼层等级大于1 完成此引导 " + GuideType());
            SetFinish();
        }
    }

    private void OnUnlock(ModelFloor m)
    {
        if (LocalString<FloorData, E_Floor>.instance.needUnlockIndex > 1)
        {
            SetFinish();
        }
    }

    private void OnLevel(E_LevelData e, int lv)
    {
        if (e == E_LevelData.CurLevel)
        {
            if (lv >= 5)
            {
                SetFinish();
            }
        }
    }

    protected override void SetFinish()
    {
        // Removing a handler that is no longer subscribed does nothing, so this is harmless when
        // called from inside one of these handlers or more than once.
        HeroData.eventOnAddGold -= CheckGold;
        FloorManager.eventOnUpgrade -= OnUpgrade;
        LocalInt<LevelData, E_LevelData>.eventOnValue -= OnLevel;
        FloorData.eventOnUnlock -= OnUnlock;

        base.SetFinish();
    }

    private void Start()
    {
    }

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", base.gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", base.gameObject);
    }
}
