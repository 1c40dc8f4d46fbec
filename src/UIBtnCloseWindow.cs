/*
 * Button handler that hides one assigned panel through UITopInfoCtrl and plays the cancel sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBtnCloseWindow : MonoBehaviour {
    [SerializeField] private GameObject pnl;      //哪个面板的按钮
    [SerializeField] private Button     button;      //按钮组件
    void Start()
    {
        if (pnl == null)
        {
            // A missing pnl is only reported; the button below is still wired.
            Debug.LogError("pnl is null 请设置这个对象的面板", gameObject);
        }
        if (!button)
        {
            // Falls back to a Button on the same GameObject when none is assigned.
            button = GetComponent<Button>();
        }
        if( button != null)
        {
            button.onClick.AddListener(BtnClose);
        }
    }

    void Update()
    {
    }

    void BtnClose()
    {
        UITopInfoCtrl.instance.HideWindow(pnl);
        ZenveRix.SoundManager.PlaySound("Btn_Cancel",Vector3.zero,0,0,0);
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
