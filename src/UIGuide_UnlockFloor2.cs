/*
 * Guides the second floor unlock and finishes once needUnlockIndex is above 1. With at least 120
 * gold, it moves the camera to one unit above the unlock-floor control and shows dialog 0x83.
 * GuideAnim then parents the pointer to the battle UI and pins it there. When gold drops below
 * 120, the pointer is hidden.
 */
using ZenveRix;
using UnityEngine;
using UnityEngine.UI;

public class UIGuide_UnlockFloor2 : UIGuide_Base
{
    /// <summary>
    /// Records whether the camera move and dialog have run, so they run once each time gold rises
    /// to 120 and the pointer is hidden once when it falls.
    /// </summary>
    private bool isShow;

    public UIGuide_UnlockFloor2()
    {
    }

    public override ED_Guide GuideType()
    {
        return ED_Guide.UnlockFloor2;
    }

    protected override void OnShow()
    {
        FloorData.eventOnUnlock += OnUnlock;
        HeroData.eventOnAddGold += CheckGold;
        CheckGold(null);
        OnUnlock(null);
    }

    private void OnDestroy()
    {
        FloorData.eventOnUnlock -= OnUnlock;
        HeroData.eventOnAddGold -= CheckGold;
    }

    private void CheckGold(BasicValue bv)
    {
        if(LocalString<HeroData, E_HeroAttribute>.instance.Gold >= new BasicValue(120))
        {
            if (!isShow)
            {
                isShow = true;
                Transform floor = FloorViewCtrl.instance.GuideUnlockFloor();
                CamMoveByFloor.instance.BeginMoveToY(floor.transform.position.y + 1, 0.3f);
                UIGuideDialogCtrl.instance.ShowDialog(0x83, GuideAnim);
            }
        }
        else
        {
            // For example, gold of 130, then 100, then 150 shows the dialog twice and hides the
            // pointer once in between.
            if (isShow)
            {
                isShow = false;
                animCtrl.Hide();
            }
        }
    }

    private void GuideAnim()
    {
        animCtrl.SetPos(FloorViewCtrl.instance.GuideUnlockFloor().position);
        animCtrl.SetParent(UIBattleCtrl.instance.transform);
        animCtrl.PlayePoint();
        animCtrl.KeepPos(true);
    }

    private void OnUnlock(ModelFloor m)
    {
        if (LocalString<FloorData, E_Floor>.instance.needUnlockIndex > 1)
        {
            SetFinish();
            HeroData.eventOnAddGold -= CheckGold;
            FloorData.eventOnUnlock -= OnUnlock;
        }
    }

    private void Start()
    {
    }

    private void Update()
    {
        HideAnimByFloor();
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
