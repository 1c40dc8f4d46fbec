/*
 * Button handler that closes the popup UIPopupCtrl is showing, fades to the normal background
 * music and can play a light haptic tap.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBtnCloseAllWindow : MonoBehaviour {
    [SerializeField] private Button button;      //按钮组件
    [SerializeField] private bool isTapticEffByPop;  //是否震动，当二次点击，不进行震动效果弹出

    void Start()
    {
        if (!button)
        {
            // Falls back to a Button on the same GameObject when none is assigned.
            button = GetComponent<Button>();
        }
        if (button != null)
        {
            button.onClick.AddListener(BtnClose);
        }
    }

    void Update()
    {
    }

    void BtnClose()
    {
        if(UIPopupCtrl.instance)
        {
            // Read before HideAllWindow clears CurShowPrb, so the tap plays only when a popup was
            // actually open.
            var curPrb = UIPopupCtrl.instance.CurShowPrb;
          UIPopupCtrl.instance.HideAllWindow();
            BGMCtrl.FadeIn("BGM_Normal");
            if(isTapticEffByPop && curPrb != null)
            {
                TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Light);
            }
        }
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
