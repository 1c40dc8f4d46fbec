using UnityEngine;
using UnityEngine.UI;

public class UITipTwoButtonPanel : UITipPanel
{
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    /// <summary>
    /// Left is the cancel side, so it plays the cancel sound while right plays the confirm sound.
    /// </summary>
    public override void BtnLeft()
    {
        base.BtnLeft();
        BtnSound.PlayBtnCancel();
    }
    public override void BtnRight()
    {
        base.BtnRight();
        BtnSound.PlayBtnClick();
    }
}
