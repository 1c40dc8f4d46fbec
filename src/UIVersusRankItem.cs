/*
 * Fills a rank card from a ModelVersusRank: the stage number and name, the icons, m.rebornCoin,
 * the stage's box reward and card requirements, and up to listMusic.Count music slots. Most image
 * and object fields are null-checked before use, so one prefab can leave some of them unset.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIVersusRankItem : MonoBehaviour
{
    [SerializeField]
    Text txtStage;
    [SerializeField]
    Text txtStageName;
    [SerializeField]
    Image imgIcon;
    [SerializeField]
    Image imgStageBg;
    [SerializeField]
    Image imgStepIcon;
    [SerializeField]
    Text txtInfo;
    [SerializeField]
    Text txtStepAward;
    [SerializeField]
    Image imgMatchBoxIcon;
    /// <summary>
    /// When set, the match box image is resized to its sprite's native size after each change.
    /// </summary>
    [SerializeField]
    bool isSetMatchSize;
    [SerializeField]
    Image imgStageBoxIcon;

    [SerializeField]
    Text txtRebornCount;
    [SerializeField]
    Text txtCardSum;
    [SerializeField]
    Text txtCardMin;
    /// <summary>
    /// When set, and the stage needs high cards, the card view shows the high-card count and icon
    /// instead of the normal ones.
    /// </summary>
    [SerializeField]
    bool onlyShowHighCard;
    [SerializeField]
    Image imgCardGood;
    [SerializeField]
    Image imgCardHigh;

    [SerializeField]
    GameObject goStageAward;

    [SerializeField]
    List<UIMusicItem> listMusic = new List<UIMusicItem>();
    void Start()
    {
    }

    public void Refresh(ModelVersusRank m)
    {
        // A null model returns before anything changes, leaving the previous contents and active
        // state.
        if (m == null)
        {
            return;
        }
        // A templateID of 0 marks a rank without a stage reward. The award object is hidden, the
        // match box image is disabled, and the card texts and box name are left unchanged.
        bool isStep = m.templateID != 0 ;
        if (goStageAward)
        {
            goStageAward.SetActive(isStep);
        }
        gameObject.SetActive(true);
        KMUITools.SetText(txtRebornCount, m.rebornCoin.ToString());

        if (imgIcon)
        {
            imgIcon.sprite = SpriteRes.GetVersusRoleIcon(m.RankIconRes);
        }

        if (imgStepIcon)
        {
            imgStepIcon.sprite = SpriteRes.GetVersusStepIcon(m.StepIconRes);
        }

        if (imgStageBg)
        {
            imgStageBg.sprite = SpriteRes.GetVersusRoleBgIcon(m.RankBgRes);
        }

        if (isStep)
        {
            DropBox_StepContent cm = m.GetCurContent();
            KMUITools.SetText(txtCardSum, "*" + cm.sum);
            // For example, needHighCount 2 with onlyShowHighCard shows "*2" beside the high-card
            // icon. With needHighCount 0, it shows "*" plus needCount beside the good-card icon.
            if (cm.needHighCount > 0 && onlyShowHighCard)
            {
                if (imgCardGood)
                {
                    imgCardGood.enabled = false;
                }

                if (imgCardHigh)
                {
                    imgCardHigh.enabled = true;
                }
                if (txtCardMin)
                {
                    txtCardMin.text = "*" + cm.needHighCount;
                }
            }
            else
            {
                KMUITools.SetText(txtCardMin, "*" + cm.needCount);

                if (imgCardGood)
                {
                    imgCardGood.enabled = true;
                }

                if (imgCardHigh)
                {
                    imgCardHigh.enabled = false;
                }
            }
            KMUITools.SetText(txtStepAward, m.BoxName);
            if (imgMatchBoxIcon)
            {
                imgMatchBoxIcon.enabled = true;

                imgMatchBoxIcon.sprite = SpriteRes.GetBoxSpr(m.BoxResName);
                if (isSetMatchSize)
                {
                    imgMatchBoxIcon.SetNativeSize();
                }
            }

            if (imgStageBoxIcon)
            {
                // Uses the current drop model's box sprite when PVPDropManager has one, otherwise
                // the shop box's sprite.
                if (Singleton<PVPDropManager>.instance.modelDrop != null)
                {
                    imgStageBoxIcon.sprite = SpriteRes.GetBoxSpr(Singleton<PVPDropManager>.instance.modelDrop.ResName);
                }
                else
                {
                    imgStageBoxIcon.sprite = SpriteRes.GetBoxSpr(Singleton<PVPDropManager>.instance.shopBox.ResName);
                }
            }
        }
        else
        {
            if (imgMatchBoxIcon)
            {
                imgMatchBoxIcon.enabled = false;
            }
        }

        KMUITools.SetText(txtStage, m.Stage.ToString());
        KMUITools.SetText(txtStageName, m.StageName);

        RefreshMusic(m);
    }

    /// <summary>
    /// Fills the fixed music slots in order and hides slots beyond the model's music count. Music
    /// beyond the slot count is not shown. For example, 3 slots and 2 musics hide slot 3. The award
    /// popup calls this separately to show another rank's music.
    /// </summary>
    public void RefreshMusic(ModelVersusRank m)
    {
        List<ModelMusic> ms = m.modelsMusic;
        for (int i = 0; i < listMusic.Count; i++)
        {
            UIMusicItem item = listMusic[i];
            if (i < ms.Count)
            {
                item.Refresh(ms[i]);
                item.gameObject.SetActive(true);
            }
            else
            {
                item.gameObject.SetActive(false);
            }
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
