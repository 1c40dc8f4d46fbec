/*
 * Shows one drop box entry with its name and icon; for the free box it also shows a countdown
 * until the box can be claimed again. A free box adds RefreshTime to the timer event in Start,
 * draws it once straight away, and fills itself from a fixed box id. OnDestroy removes that
 * handler under the same flag. RefreshTime compares the time since the stored free-box time with
 * DropManager.minutes and switches between the ready and waiting states.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDropBoxItem : MonoBehaviour
{
    [SerializeField] Text txtName;
    [SerializeField] Text txtTime;
    [SerializeField] Text txtGet;
    [SerializeField] Image imgIcon;
    [SerializeField] bool isFreeBox;
    [SerializeField] Image imgFreeRedPoint;
    [SerializeField] Image imgDisableButton;
    [SerializeField] Animation animShake;

    ModelDropBox model;
    public GameObject goButton;

    void Start()
    {
        if (isFreeBox)
        {
            TimeManager.eventOnTimming += RefreshTime;
            // RefreshTime doesn't read its argument; this call only shows the correct state before
            // the first timer tick.
            RefreshTime(1.0f);
            Refresh(new ModelDropBox(170003, false));
        }
    }

    void OnDestroy()
    {
        if (isFreeBox)
        {
            TimeManager.eventOnTimming -= RefreshTime;
        }
    }

    public void Refresh(ModelDropBox m)
    {
        model = m;
        KMUITools.SetText(txtName, model.Name);

        // Unity's truth test skips a missing icon image.
        if (imgIcon                                                )
        {
            imgIcon.sprite                      = SpriteRes.GetBoxSpr(m.ResName);
        }

    }

    void RefreshTime(float s)
    {
        // t is TimeManager's time difference from the saved FreeTimeCount value, and t2 is the
        // cooldown length in minutes.
        var t                       = TimeManager.GetDiffDataTime(ZenveRix.LocalString < HeroData , E_HeroAttribute > .instance.GetData(E_HeroAttribute.FreeTimeCount));
        var t2                      = new System.TimeSpan(0 , DropManager.minutes , 0);
         
        // Once past the cooldown the box is ready: shake, claim text and red dot are shown and the
        // blocker is hidden. The shake is restarted only when it isn't already playing, so each
        // tick doesn't reset it.
        if (t >t2)
        {
            if (animShake                               && !animShake.isPlaying)
            {
                animShake.Play ("Shake@BoxUI");
            }

             KMUITools.SetText(txtTime , string.Empty);
	 	 
            if (txtGet                                  )
            {
                txtGet.enabled                              = true;
            }

            if (imgFreeRedPoint                         )
            {
                imgFreeRedPoint.enabled                     = true;
            }

            if (imgDisableButton                        )
            {
                imgDisableButton.enabled                    = false;
            }
        }
        else
        {
            if (animShake                               )
            {
                animShake.Stop ();
            }

            // This is the remaining wait; for example, a 120-minute cooldown with 45 minutes
            // elapsed shows 1 hour 15 minutes.
            var tc                                          = t2 - t;

            if (imgFreeRedPoint                         )
            {
                imgFreeRedPoint.enabled                     = false;
            }

            if (imgDisableButton                        )
            {
                imgDisableButton.enabled                    = true;
            }

            if (txtGet                                  )
            {
                txtGet.enabled                              = false;
            }

            // Only hours and minutes are shown. TimeSpan.Hours runs 0 to 23, so the days part of
            // any longer wait is not displayed.
            KMUITools.SetText(txtTime 
                              , tc.Hours + "小时" + tc.Minutes+ "分"); 
        }
      
    }


    public void BtnTestPlayAnim()
    {
        animShake.Play("Shake@BoxUI");
    }

    public void BtnOpenFreeBoxByStorePanel()
    {
        UIShopCtrl.instance.OpenFreeBox();
    }

    #region KMFUNC

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------" , gameObject);	 	 
    }

    public void KMEditor()
    {
		Debug.Log(" ---------KMEditor----------" , gameObject);	 	 
    }
	#endregion
}
