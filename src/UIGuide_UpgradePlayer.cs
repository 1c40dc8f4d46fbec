/*
 * Points the player at upgrading the hero until the hero level goes above 1. After a dialog, it
 * follows changes in whether the Hero listener's target is active and changes in gold. It shows
 * the pointer whenever gold is at least 3 and calls ShowHold otherwise. When the target is active,
 * the pointer sits on the target with the upgrade rotation; otherwise it sits on the listener with
 * the hero rotation.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGuide_UpgradePlayer : UIGuide_Base {

    [SerializeField] private Transform rotHero;
    [SerializeField] private Transform rotUpgrade;

    private UIG_Listener lis;
    private bool isAct;

    public override ED_Guide GuideType() {
        return ED_Guide.UpgradePlayer;
    }

    protected override void OnShow() {
        Invoke("ShowDialog", 0.3f);
    }

    private void Update() {
        // 移动到地板下方隐藏
        HideAnimByFloor();
    }

    private void ShowDialog() {
        UIGuideDialogCtrl.instance.ShowDialog(3, Begin);
    }

    private void Begin() {
        HeroData.eventOnAddGold += CheckGold;
        HeroData.eventOnLevel += CheckLevel;

        lis = UIG_Listener.Get("Hero");
        lis.target.eventOnActive += OnActive;
        OnActive(lis.target.gameObject.activeInHierarchy);

        // The level is checked once right away, so a hero already above level 1 finishes without
        // waiting for a level event.
        CheckLevel(0);
    }

    public void OnDestroy() {
        // Unsubscribes regardless of the active state; removing a handler that is not attached has no effect.
        HeroData.eventOnAddGold -= CheckGold;
        HeroData.eventOnLevel -= CheckLevel;
        if(lis != null && lis.target != null) {
            lis.target.eventOnActive -= OnActive;
        }
    }

    protected override void OnHide() {
        animCtrl.Hide();
    }

    private void OnActive(bool isAct) {
        this.isAct = isAct;

        // This is the same gold test as CheckGold. isAct is stored first so that ShowPoint picks
        // the right position.
        if (ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.Gold >= new BasicValue(3)) {
            ShowPoint();
        }
        else {
            ShowHold();
        }
    }

    private void ShowPoint() {
        if(isAct) {
            animCtrl.SetRot(rotUpgrade.rotation);
            animCtrl.SetPos(lis.target.transform.position);
        }
        else {
            animCtrl.SetRot(rotHero.rotation);
            animCtrl.SetPos(lis.transform.position);
        }
        animCtrl.PlayePoint();
    }

    private void CheckGold(BasicValue bv) {
        if (ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.Gold >= new BasicValue(3)) {
            ShowPoint();
        }
        else {
            ShowHold();
        }
    }

    private void CheckLevel(int level) {
        // The level argument is not used; the stored hero Level is read instead, so the call with
        // 0 in Begin works.
        if (ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.Level > 1) {
            SetFinish();

            HeroData.eventOnAddGold -= CheckGold;
            HeroData.eventOnLevel -= CheckLevel;
            lis.target.eventOnActive -= OnActive;
        }
    }

    private void Start() {
        
    }

    #region KMGUI
    public void KMDebug() {
        Debug.Log(" ---------KMDebug----------",gameObject);
    }

    public void KMEditor() {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
    #endregion
}
