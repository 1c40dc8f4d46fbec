/*
 * Plays a UI sound when the pointer goes down on this object, picking the sound by the type set in
 * the inspector. The static helpers let code play the same sounds directly. Each helper passes a
 * fixed resource name to SoundManager.PlaySound.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ZenveRix;

[ExecuteInEditMode]
public class BtnSound : MonoBehaviour, IPointerDownHandler
{
    /// <summary>
    /// Each member maps to one helper in OnPointerDown.
    /// </summary>
    public enum SoundType
    {
        Click,
        Cancel,
        Role_Config,
        Pvp_Start,
        Card_Click,
    }
    public SoundType tp;
    public static void PlayBtnClick()
    {
        SoundManager.PlaySound("Btn_Click");
        //audioclip 资源加载的名字
    }
    public static void PlayBtnCancel()
    {
        SoundManager.PlaySound("Btn_Cancel");
    }
    public static void PlayBtnRole()
    {
        SoundManager.PlaySound("Role_Config");
    }
    static void PlayPvp_Start()
    {
        SoundManager.PlaySound("PvP_Start");
    }

    static void PlayCard_Click()
    {
        SoundManager.PlaySound("Card_Click");
    }
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnPointerDown(PointerEventData eventData)
    {
        // A type value with no matching case plays nothing.
        switch (tp)
        {
            case SoundType.Click:
                PlayBtnClick();
                break;
            case SoundType.Cancel:
                PlayBtnCancel();
                break;
            case SoundType.Role_Config:
                PlayBtnRole();
                break;
            case SoundType.Pvp_Start:
                PlayPvp_Start();
                break;
            case SoundType.Card_Click:
                PlayCard_Click();
                break;
        }
    }
}
