/*
 * Drives the timed boss stage panel. It extends the shared boss-stage UI with a stopwatch whose
 * hand, face sprite, scale, animation speed and looping clip change as the remaining time falls,
 * plus an order counter and a paid instant-finish button. Show resets the stopwatch and picks the
 * order badge from the level number. RefreshBossTime moves the stopwatch through its phases,
 * Refresh updates the counter from the enemy's HP, and ShowEnd stops the sound and closes the
 * stopwatch. The audio source's volume follows the global sound volume through a subscription held
 * from Start to OnDestroy.
 */
using ZenveRix;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

/// <summary>
/// 美食家的控制
/// </summary>
public class UIFood_BigFood : UIStage_Boss
{
    [SerializeField]
    Text textName;
    [SerializeField]
    Text textHp;
    [SerializeField]
    Image imgOrderNormal;
    [SerializeField]
    Image imgOrder5;

    [SerializeField]
    RotateAround rotTarget;
    [SerializeField]
    Transform transRot;

    [SerializeField]
    Sprite[] sprsTimeFace;

    [SerializeField]
    Image imgTimeFace;
    [SerializeField]
    Animator aniTime;
    [SerializeField]
    Transform parentTime;

    [SerializeField]
    AudioClip[] adosTime;
    [SerializeField]
    AudioSource audioS;
    [SerializeField]
    Button btnFinishOrder;

    [SerializeField]
    GameObject goFire;

    #region MonoBehaviour
    void Start()
    {
        // Subscribing keeps later volume changes in sync, while the direct call applies the volume
        // that is already set.
        SoundManager.eventOnSoundVolume += OnSoundChange;
        OnSoundChange(SoundManager.soundVolume);
    }

    void OnDestroy()
    {
        // The event is static, so without this it would keep calling into the destroyed component.
        SoundManager.eventOnSoundVolume -= OnSoundChange;
    }

    void OnSoundChange(float f)
    {
        if(audioS!=null)
        {
            audioS.volume = f;
        }
    }

    void Update()
    {

    }
    #endregion

    /// <summary>
    /// The fraction f = time / max picks one of three phases: above 0.666, above 0.333, and the
    /// rest. For example, 20 of 30 gives about 0.667, the first phase, while 10 of 30 gives 0.333,
    /// which is not above 0.333 and so falls into the last phase. Each later phase enlarges the
    /// stopwatch and speeds up its animation.
    /// </summary>
    public override void RefreshBossTime(float time, float max)
    {
        base.RefreshBossTime(time, max);

        if(rotTarget)
        {
            rotTarget.UpdateEvent();
        }

        // A max of zero makes f infinite or NaN. NaN fails both comparisons and lands in the last
        // phase.
        float f = time / max;

        if (transRot)
        {
            // The hand turns with the remaining fraction, so a full timer is at 360 degrees and an
            // empty one at 0.
            float z = f * 360f;
            Vector3 rot = new Vector3(0f, 0f, z);
            transRot.localEulerAngles = rot;
        }

        float f1 = 0.666f, f2 = 0.333f;
        if (f>f1)
        {
            if(imgTimeFace)
            {
                imgTimeFace.sprite = sprsTimeFace[1];
            }

            if (parentTime)
            {
                parentTime.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            }

            if (aniTime)
            {
                aniTime.speed = 1f;
            }

            if(audioS)
            {
                AudioClip ac = adosTime[0];
                // The clip restarts only when nothing is playing or a different phase clip is set,
                // so repeated calls within one phase do not restart the sound.
                if(!audioS.isPlaying||audioS.clip!= ac)
                {
                    audioS.clip = ac;
                    audioS.Play();
                }
            }
        }
        else if(f > f2)
        {
            if (imgTimeFace)
            {
                imgTimeFace.sprite = sprsTimeFace[2];
            }

            if (parentTime)
            {
                parentTime.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            }

            if (aniTime)
            {
                aniTime.speed = 2f;
            }

            if (audioS)
            {
                AudioClip ac = adosTime[1];
                if (!audioS.isPlaying || audioS.clip!=ac)
                {
                    audioS.clip = ac;
                    audioS.Play();
                }
            }
        }
        else
        {
            if (parentTime)
            {
                parentTime.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            }

            if (imgTimeFace)
            {
                imgTimeFace.sprite = sprsTimeFace[3];
            }

            if (aniTime)
            {
                aniTime.speed = 4f;
            }

            if (audioS)
            {
                AudioClip ac = adosTime[3];
                if (!audioS.isPlaying || audioS.clip!=ac)
                {
                    audioS.clip = ac;
                    audioS.Play();
                }
            }
        }
    }

    public override void Show(EnemyBase fb)
    {
        base.Show(fb);

        if(textName)
        {

        }
        if(efSld)
        {
            efSld.SetValue(0f);
        }

        if (goFire)
        {
            goFire.SetActive(true);
        }

        // Levels divisible by 5 (5, 10, 15, and also 0) show the special order badge instead of
        // the normal one.
        int level = LevelData.GetLevelNum();
        bool isLv0 = level % 5 == 0;
        if (imgOrder5)
        {
            imgOrder5.enabled = isLv0 ? true : false;
        }
        if (imgOrderNormal)
        {
            imgOrderNormal.enabled = isLv0 ? false : true;
        }

        // The identity rotation and sprite index 0 return the stopwatch to its start state before
        // timing begins.
        if(transRot)
        {
            transRot.rotation = Quaternion.identity;
        }
        if(imgTimeFace)
        {
            imgTimeFace.sprite = sprsTimeFace[0];
        }
        if (aniTime)
        {
            aniTime.speed = 1f;
            aniTime.Play("stopwatch");
        }

        if(btnFinishOrder)
        {
            // The instant-finish button is only switched on above level 10. Show never switches it
            // off; Hide and BtnBuyFinished do that.
            if(LevelData.GetLevelNum()>10)
            {
                btnFinishOrder.gameObject.SetActive(true);
            }
        }
    }

    public override void Hide()
    {
        if (btnFinishOrder)
        {
            btnFinishOrder.gameObject.SetActive(false);
        }
        gameObject.SetActive(false);
    }

    public override void Refresh(EnemyBase fb)
    {
        if(fb==null)
        {
            return;
        }

        BasicValue bvMaxEnemy = fb.mData.maxHP;
        BasicValue bvCurEnemy = fb.mData.curHP;

        if (textHp)
        {
            // Shows completed orders as max minus current HP over max; for example, max 20 and
            // current 5 shows 15/20.
            textHp.text = string.Format("订单数{0}/{1}", bvMaxEnemy - bvCurEnemy, bvMaxEnemy);
        }

        // The bar shows the completed share: with max 20 and current 5, 1 - 5/20 = 0.75.
        double vSld = 1d - bvCurEnemy / bvMaxEnemy;

        if (efSld)
        {
            efSld.EffValue((float)vSld);
        }
    }

    public override void ShowEnd(bool isWin)
    {
        base.ShowEnd(isWin);

        // Stops the phase clip so the ticking does not carry on past the result.
        if (audioS&&audioS.isPlaying)
        {
            audioS.Stop();
        }

        if (aniTime)
        {
            aniTime.Play("StopWatchClose");
            aniTime.speed = 1f;
        }

        if (goFire)
        {
            goFire.SetActive(false);
        }
    }

    /// <summary>
    /// Spends 10 diamonds to mark the current enemy dead at once. It refuses with a toast when that
    /// enemy is already dead or the balance is below 10. The analytics event is sent before the
    /// deduction and records the current level.
    /// </summary>
    public void BtnBuyFinished()
    {
        if(EnemyManager.instance.IsDead())
        {
            ToastManager.Show("当前订单已经完成！");
            return;
        }

        if (HeroData.instance.Diamond >= 10)
        {
            Analytics.CustomEvent("finish_level_diamond", new System.Collections.Generic.Dictionary<string, object>
            {
               { "level", LevelData.GetLevelNum() },
            });

            // The cost is taken by adding a negative BasicValue of 10 through the hero attribute
            // API.
            HeroData.instance.AddBasicValue(E_HeroAttribute.Diamond, -new BasicValue(10));
            EnemyManager.instance.CurEnemyDead();
            // Hides the button after one purchase; Show turns it on again above level 10.
            btnFinishOrder.gameObject.SetActive(false);
        }
        else
        {
            ToastManager.Show("小红花不够");
        }
    }

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
