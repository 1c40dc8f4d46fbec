/*
 * Introduces the shop once the current level reaches 4. At that point it opens and saves the Shop
 * system and places an overlay built from the "ShopBtn" button over that button. Inside the opened
 * shop window it then places an overlay of the free box item's button. Opening a free box raises
 * DropManager.eventOpenFreeBox, which finishes the step, releases the input blocker and shows
 * dialog 6; that dialog's callback closes the shop panel.
 */
using ZenveRix;
using UnityEngine;
using UnityEngine.UI;

public class UIGuide_TakeShopFreeBox : UIGuide_Base
{
    [SerializeField]
    private Transform rotShopBox;
    private GameObject goBox;
    private GameObject goCreateButton;
    private UIBtnOpenWindow btnTarget;

    public UIGuide_TakeShopFreeBox()
    {
    }

    public override ED_Guide GuideType()
    {
        return ED_Guide.TakeShopFreeBox;
    }

    protected override void OnShow()
    {
        LocalInt<LevelData, E_LevelData>.eventOnValue += OnLevel;
        // Checks the current level right away, so a player already at level 4 or above gets the
        // guide without waiting for a level change.
        OnLevel(E_LevelData.CurLevel, LevelData.GetLevelNum());
    }

    private void OnDestroy()
    {
        LocalInt<LevelData, E_LevelData>.eventOnValue -= OnLevel;
    }

    private void OnFinishBossLevel(bool isWin)
    {
        if (isWin)
        {

        }
        
    }

    private void Update()
    {
    }

    private void OnLevel(E_LevelData e, int v)
    {
        if (e == E_LevelData.CurLevel)
        {
            if (v >= 4)
            {
                // Unsubscribed first so the setup runs only once; for example, reaching level 4
                // and then level 5 opens the shop only one time.
                LocalInt<LevelData, E_LevelData>.eventOnValue -= OnLevel;
                LocalInt<GameSystemData, ED_GameSystem>.instance.OpenSystem(ED_GameSystem.Shop);
                LocalInt<GameSystemData, ED_GameSystem>.instance.SaveData();
                // Subscribed here rather than in OnShow, so free boxes opened before this point do
                // not finish the step.
                DropManager.eventOpenFreeBox += Open;
                goCreateButton = base.gameObject.AddGameObj(UIG_Listener.Get("ShopBtn").target.gameObject, true);
                goCreateButton.transform.position = UIG_Listener.Get("ShopBtn").target.transform.position;
                btnTarget = goCreateButton.GetComponent<UIBtnOpenWindow>();
                btnTarget.operations.AddListener(OnOpenWindow);
                animCtrl.SetPos(btnTarget.transform.position);
                animCtrl.SetRot(rotShopBox.rotation);
                animCtrl.SetRot(Quaternion.identity);
                animCtrl.PlayePoint();

                UIGuideCtrl.instance.SetCollider(true);
            }
        }
    }

    private void OnOpenWindow()
    {
        goCreateButton.SetActive(false);
        // InvokeSet reads pnlWindow and its UIShopCtrl 0.2 s after the click.
        Invoke("InvokeSet", 0.2f);
    }

    private void InvokeSet()
    {
        GameObject goShopCtrl = btnTarget.pnlWindow;
        UIShopCtrl ctrl = goShopCtrl.GetComponent<UIShopCtrl>();
        goBox = base.gameObject.AddGameObj(ctrl.goFreeBoxItem.goButton, true);
        goBox.transform.position = ctrl.goFreeBoxItem.goButton.transform.position;
        goBox.SetActive(true);
        animCtrl.SetPos(goBox.transform.position);
        animCtrl.SetRot(Quaternion.identity);
        animCtrl.PlayePoint();
    }

    private void Open()
    {
        SetFinish();
        UIGuideCtrl.instance.SetCollider(false);
        // After this, later free boxes no longer reach this guide.
        DropManager.eventOpenFreeBox -= Open;

        UIGuideDialogCtrl.instance.ShowDialog(6, ClosePanel);
    }

    private void ClosePanel()
    {
        UIShopCtrl.instance.BtnClosePanel();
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
