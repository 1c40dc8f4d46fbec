/*
 * Base for each guide panel. SetActive switches the panel and calls OnShow or OnHide. Subclasses
 * name their step through GuideType and report completion with SetFinish, which hands that step to
 * GuideManager. Every panel drives the one shared G_Animator finger owned by UIGuideCtrl, and the
 * CreateAndGuide helpers copy a real UI object under the panel and point the finger at the copy.
 */
using ZenveRix;
using UnityEngine;
using UnityEngine.UI;


public abstract class UIGuide_Base : MonoBehaviour
{

    protected G_Animator animCtrl
    {
        get
        {
            return UIGuideCtrl.instance.animCtrl;
        }
    }

    public abstract ED_Guide GuideType();

    public virtual void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
        if (isActive)
        {
            // The object is activated before OnShow, so subclass code there runs on an active
            // panel.
            OnShow();
        }
        else
        {
            OnHide();
        }
    }

    protected void HideAnimByFloor()
    {
        if (UIPopupCtrl.HasPanel())
        {
            animCtrl.HideAnim();
        }
        else
        {
            animCtrl.ShowAnim();
        }
    }

    protected virtual void OnShow()
    {

    }

    protected virtual void OnHide()
    {
        // Hiding any panel turns off the guide collider and the shared finger.
        UIGuideCtrl.instance.SetCollider(false);
        animCtrl.Hide();
    }

    protected void ShowTap()
    {
        animCtrl.KeepPos(false);
        UIGuideCtrl.instance.PlayTapByScreen();
    }

    protected void ShowHold()
    {
        animCtrl.KeepPos(false);
        UIGuideCtrl.instance.PlayHoldByScreen();
    }


    protected virtual void SetFinish()
    {
        GuideManager.instance.SetBaseStepFinished(GuideType());
    }

    public T CreateAndGuide<T>(T target) where T : Component
    {
        // The copy takes the target's world position, so it lies over the original while the
        // finger points at it.
        T arrow = KMTools.AddChild<T>(gameObject, target);
        arrow.transform.position = target.transform.position;
        UIGuideCtrl.instance.PlayPoint(arrow.transform.position, Quaternion.identity);
        return arrow;
    }

    public GameObject CreateAndGuide(GameObject target)
    {
        GameObject go = KMTools.AddGameObj(gameObject, target);
        go.transform.position = target.transform.position;
        go.transform.rotation = target.transform.rotation;
        UIGuideCtrl.instance.PlayPoint(go.transform.position, Quaternion.identity);
        return go;
    }

    public void ToPvpPanel()
    {
        // Does nothing if the PvP panel is already showing; otherwise it clicks the button
        // registered as "PvpBtn".
        if (UIPvpPanel.instance && UIPvpPanel.instance.gameObject.activeSelf)
        {
            return;
        }

        UIG_Listener listener = UIG_Listener.Get("PvpBtn");
        UIG_Mono target = listener.target;
        target.gameObject.GetComponent<UIBtnOpenWindow>().OnClick();
    }

    public bool IsNoPanel()
    {
        // True only when none of these five panels or effects is showing.
        return !UIBoxContentPanel.instance.isActiveAndEnabled && UITipManager.HasPanel==false && !UIOfflinePanel.IsShowing
            && !UIBuildAwardPanel.IsShowing && !UIRebornAnimCtrl.instance.IsShowing;
    }
}
