/*
 * Gives the player a first gold drop. If a popup is open, it first guides a tap on a copy of the
 * main button. It then shows dialog 1, drops one gold at this panel, and finishes the step on the
 * next gold-added event.
 */
using ZenveRix;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIGuide_GivePlayerGold : UIGuide_Base
{
    UIG_ClickButton btnMain = null;

    public override ED_Guide GuideType()
    {
        return ED_Guide.GivePlayerGold;
    }

    protected override void OnShow()
    {
        if (UIPopupCtrl.HasPanel())
        {
            GameObject main = KMFindObj.GetObj("btn_main");
            GameObject finger = CreateAndGuide(main);
            // The copy gets a click handler and the guide collider is switched on, so the guided
            // tap lands on the copy.
            btnMain = finger.AddComponent<UIG_ClickButton>();
            UIGuideCtrl.instance.SetCollider(true);
            btnMain.Init(OnClickMain, 180);
        }
        else
        {
            Begin();
        }
    }

    void Update()
    {
    }

    void OnClickMain()
    {
        // Removes the finger and the copied button before the dialog starts.
        animCtrl.Hide();
        btnMain.gameObject.SetActive(false);
        btnMain.DestroyThis();
        Begin();
    }

    void Begin()
    {
        UIGuideDialogCtrl.instance.ShowDialog(1, GiveGold);
    }

    void GiveGold()
    {
        Debug.Log("给玩家钱");
        // Subscribes before the drop so the gold's arrival is caught; any gold addition ends the
        // step.
        HeroData.eventOnAddGold += OnAddGold;
        DropCtrl.Draw(DropType.Gold, new BasicValue(1), 1, transform.position);
    }

    private void OnDestroy()
    {
        HeroData.eventOnAddGold -= OnAddGold;
    }

    void OnAddGold(BasicValue bv)
    {
        // Unsubscribes at once, so later gold does not finish the step again.
        HeroData.eventOnAddGold -= OnAddGold;
        SetFinish();
    }

    // Use this for initialization
    void Start()
    {

    }

    //===================GM=====================
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
