/*
 * Button that opens a window prefab, either through UITopInfoCtrl when isMainPanel is set or
 * through UIPopupCtrl otherwise. It keeps the returned window in pnlWindow and then invokes
 * operations. Non-main buttons can also follow UIPopupCtrl's open notifications and show a
 * selected look while their prefab is the popup on show.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIBtnOpenWindow : MonoBehaviour
{
    public GameObject           prbWindow;
    public GameObject           pnlWindow;

    public bool                 isMainPanel;                //是否弹出顶栏信息窗口；参考主界面按钮弹出
    [SerializeField] private bool isListenerByPopWin;       //是否监听主界面按钮弹出窗口
    [SerializeField] private Image imgSelect;               //选中的按钮
    [SerializeField] private Transform trans;               //节点
    [SerializeField] private bool isTapticEffByPop;         //是否震动，当二次点击，不进行震动效果弹出
    public UnityEvent operations = new UnityEvent();

    void Start()
    {
        // Click wiring happens only when a prefab is assigned.
        if (prbWindow)
        {  //不是按钮演示用途
            var bt = GetComponent<Button>();
            if (bt)
            {
                bt.onClick.AddListener(OnClick);
            }
        }

        if (!isMainPanel && isListenerByPopWin)
        {
            //监听主界面打开
            UIPopupCtrl.eventOnOpen += RefreshButton;
            // Called once right away so the look matches whatever popup is already open.
            RefreshButton();
        }
    }

    void OnDestroy()
    {
        // Same condition as in Start, so only an instance that subscribed unsubscribes; the two
        // flags must not change in between.
        if (!isMainPanel && isListenerByPopWin)
        {
            //监听主界面打开
            UIPopupCtrl.eventOnOpen -= RefreshButton;
        }
    }

    public void OnClick()
    {
        if (isMainPanel)
        {
            pnlWindow = UITopInfoCtrl.instance.ShowWindowByPrb(prbWindow);
        }
        else
        {
            // Read before the new window is shown, for the comparison below.
            var curPrb = UIPopupCtrl.instance.CurShowPrb;
            pnlWindow = UIPopupCtrl.instance.ShowWindowByPrb(prbWindow);
            if (isTapticEffByPop )
            {
                // Tapping the button of the popup that is already open gives no vibration.
                var isSamOnClick = (curPrb == prbWindow);
                if (!isSamOnClick)
                {
                    TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Light);
                }
            }
        }
        // Runs after the window is shown, whichever branch opened it.
        operations.Invoke();
    }

    private void RefreshButton()
    {
        // The look follows CurShowPrb, so after HideAllWindow clears it, every listening button
        // returns to the unselected state.
        if (UIPopupCtrl.instance && UIPopupCtrl.instance.CurShowPrb == this.prbWindow)
        {
            if (imgSelect)
            {
                imgSelect.enabled = true;
            }
            if (trans)
            {
                trans.localScale = new Vector3(1.3f, 1.3f, 1.3f);
            }
        }
        else
        {
            if (imgSelect)
            {
                imgSelect.enabled = false;
            }
            if (trans)
            {
                trans.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            }
        }
    }

    void Update()
    {
    }

    public void KMDebug()
    {
        UnityEngine.Debug.Log(" ---------KMDebug----------", gameObject);
    }
    public void KMEditor()
    {
        UnityEngine.Debug.Log(" ---------KMEditor----------", gameObject);
    }

}
