/*
 * Shows the HUD for a normal stage. Show resets the progress slider and refreshes from an enemy.
 * Refresh sets the label, icons, fill sprite and award animations from the box-drop flag, and
 * shows progress as completed orders out of the maximum. The stage counter is refreshed on Start
 * and again whenever Flow_NormalStage raises eventOnCreate.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStage_Normal : MonoBehaviour, IStageInfo
{
    [SerializeField]
    Text textName;
    [SerializeField]
    Image imgIcon;
    [SerializeField]
    Image imgIconAward;
    [SerializeField]
    Slider sldHp;
    [SerializeField]
    UIEf_Slider efSld;
    [SerializeField]
    Text textHp;

    [SerializeField]
    Image imgFill;
    [SerializeField]
    Sprite sprNormal;
    [SerializeField]
    Sprite sprAward;

    [SerializeField]
    Animation animAward;
    [SerializeField]
    Animation animAward02, animAward03;

    [SerializeField]
    Text txtStage;

    void Start()
    {
        // Re-read the stage number whenever a new normal stage is created.
        Flow_NormalStage.eventOnCreate += RefreshStage;
        RefreshStage();
    }

    void OnDestroy()
    {
        Flow_NormalStage.eventOnCreate -= RefreshStage;
    }

    public void Refresh(EnemyBase fb)
    {
        if (fb == null)
        {
            return;
        }

        if (textName)
        {
            // The box-drop flag chooses between the two label strings, and also picks the icon,
            // fill sprite and award animations below.
            textName.text = fb.mData.isBoxDrop ? "奖励订单" : "普通订单";
        }

        if (imgIcon)// icon 和 奖励图标互斥
        {
            imgIcon.enabled = !fb.mData.isBoxDrop;
        }
        if (imgIconAward)
        {
            imgIconAward.enabled = fb.mData.isBoxDrop;
        }

        if (imgFill)
        {
            imgFill.sprite = fb.mData.isBoxDrop ? sprAward : sprNormal;
        }

        // Each award animation restarts only when it changes from inactive to active, so repeated
        // refreshes during one stage do not restart it.
        PlayBoxAnim(animAward, fb.mData.isBoxDrop);
        PlayBoxAnim(animAward02, fb.mData.isBoxDrop);
        PlayBoxAnim(animAward03, fb.mData.isBoxDrop);


        BasicValue hpint = fb.mData.curHP;
        BasicValue maxint = fb.mData.maxHP;

        if (textHp)
        {
            // Displays completed orders as max minus current HP. Example: maxHP 20 and curHP 15
            // show 5/20.
            textHp.text = "订单数" + (maxint - hpint) + "/" + maxint;
        }
        // factor is the remaining fraction, and the slider gets the completed fraction: 15/20 =
        // 0.75 passes 0.25.
        double factor = hpint / maxint;
        if (efSld)
        {
            efSld.EffValue(1f - (float)factor);
        }
    }

    void PlayBoxAnim(Animation an, bool isPlay)
    {
        // Unity's object comparison makes this true for both a missing and a destroyed Animation.
        if (an == false)
        {
            return;
        }
        if (isPlay)
        {
            if (!an.gameObject.activeSelf)
            {
                an.gameObject.SetActive(true);
                // Stop then Play restarts from the first frame, and Sample applies that pose right
                // away.
                an.Stop();
                an.Play();
                an.Sample();
            }
        }
        else
        {
            if (an.gameObject.activeSelf)
            {
                an.gameObject.SetActive(false);
            }
        }
    }

    public void RefreshBossTime(float time, float max)
    {
    }
    public void RefreshStage()
    {
        if (txtStage)
        {
            // The stage number is shown one-based and capped at the stage count. Example: index 10
            // with 10 stages shows 10/10, not 11/10.
            int stage = LevelData.GetStageNum() + 1;
            int sumStage = LevelData.StageCount();
            if (stage > sumStage)
            {
                stage = sumStage;
            }
            txtStage.text = stage + "/" + sumStage;
        }

    }


    public void Show(EnemyBase fb)
    {
        if (efSld)
        {
            // The slider starts from 0 before Refresh sets the new value.
            efSld.SetValue(0);
        }
        gameObject.SetActive(true);
        Refresh(fb);
    }
    public void ShowEnd(bool isWin)
    {

    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {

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
