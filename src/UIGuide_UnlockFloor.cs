/*
 * Guides the first floor unlock. Whenever gold changes, CheckGold either places and pins the
 * pointer on the unlock-floor control or calls ShowTap. The step finishes once needUnlockIndex is
 * above zero; OnUnlock checks this at start and on each FloorData unlock event, and then drops
 * both handlers.
 */
using ZenveRix;
using UnityEngine;
using UnityEngine.UI;

public class UIGuide_UnlockFloor : UIGuide_Base
{
    public UIGuide_UnlockFloor()
    {
    }

    public override ED_Guide GuideType()
    {
        return ED_Guide.UnlockFloor;
    }

    protected override void OnShow()
    {
        Begin();
    }

    private void Begin()
    {
        FloorData.eventOnUnlock += OnUnlock;
        HeroData.eventOnAddGold += CheckGold;
        // Both run once with null because neither handler reads its argument. Gold is checked
        // first, so the pointer may be placed even if OnUnlock then finishes straight away.
        CheckGold(null);
        OnUnlock(null);
    }

    private void OnDestroy()
    {
        FloorData.eventOnUnlock -= OnUnlock;
        HeroData.eventOnAddGold -= CheckGold;
    }

    private void Update()
    {
        HideAnimByFloor();
    }

    private void CheckGold(BasicValue bv)
    {
        // For example, 19 gold calls ShowTap, while 20 or more places and pins the pointer.
        if (LocalString<HeroData, E_HeroAttribute>.instance.Gold>= new BasicValue(20))
        {
            animCtrl.SetPos(FloorViewCtrl.instance.GuideUnlockFloor().position);
            animCtrl.SetRot(Quaternion.identity);
            animCtrl.PlayePoint();
            animCtrl.KeepPos(true);
        }
        else
        {
            ShowTap();
        }
    }

    private void OnUnlock(ModelFloor m)
    {
        if (LocalString<FloorData, E_Floor>.instance.needUnlockIndex > 0)
        {
            SetFinish();
            HeroData.eventOnAddGold -= CheckGold;
            FloorData.eventOnUnlock -= OnUnlock;
        }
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
