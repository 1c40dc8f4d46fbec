/*
 * Builds the achievement list: one UIAchieveItem per achievement marked as shown, a grid sized to
 * fit them, and a sort that puts claimable rows first. The static instance set in Awake serves
 * rows with reward sprites and reward popups. It subscribes to StatisticsData value events and
 * routes each one to the row registered for that statistic type.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenveRix;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIAchievementCtrl : MonoBehaviour
{
    [SerializeField]
    UIAchieveItem prbItem;

    [SerializeField]
    GridLayoutGroup grdItem;
    /// <summary>
    /// Makes Init run once, and tells OnEnable whether there is a layout to reset.
    /// </summary>
    bool isInit;
    public static UIAchievementCtrl instance;

    [SerializeField]
    [DisableEdit]
    List<UIAchieveItem> items = new List<UIAchieveItem>();
    /// <summary>
    /// One row per statistic type. When a type repeats, the later row is still listed in items but
    /// receives no statistic events.
    /// </summary>
    Dictionary<E_Statistic, UIAchieveItem> dictItems = new Dictionary<E_Statistic, UIAchieveItem>();
    internal UIBoxContentPanel pnlBoxContent { get { return UIBoxContentPanel.instance; } }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Init();
        LocalString<StatisticsData, E_Statistic>.eventOnValue += Refresh;
        LocalString<StatisticsData, E_Statistic>.instance.RefreshEvent(Refresh);

    }

    /// <summary>
    /// Grid y position captured after Init; OnEnable restores it to reset the scroll and re-sorts
    /// the rows.
    /// </summary>
    float posGrdY;
    void OnEnable()
    {
        if (isInit)
        {
            Vector3 v = grdItem.transform.localPosition;
            v.y = posGrdY;
            grdItem.transform.localPosition = v;
            SortDisplay();
        }
    }

    void OnDestroy()
    {
        LocalString<StatisticsData, E_Statistic>.eventOnValue -= Refresh;
    }

    /// <summary>
    /// 动态调整gridlayout的长度
    /// </summary>
    public void Init()
    {
        if (isInit == false)
        {
            isInit = true;
            List<ModelAchievement> can = LocalListString<AchievementData, E_AchievementData>.instance.aItems;
            for (int i = 0; i < can.Count; i++)
            {
                if (can[i].isShow)
                {
                    UIAchieveItem item = KMTools.AddChild<UIAchieveItem>(grdItem.gameObject, prbItem);
                    item.Init(can[i]);
                    if (!dictItems.ContainsKey(can[i].achType))
                    {
                        dictItems.Add(can[i].achType, item);
                    }
                    else
                    {
                        Debug.Log("初始化错误，请检查配置表：" + can[i].templateID);
                    }
                    items.Add(item);
                }
            }
            RectTransform rect = grdItem.transform as RectTransform;
            Vector2 siz = rect.sizeDelta;
            // Height is rows times (cell + spacing) minus one spacing; cell 100, spacing 10 and 4
            // rows give 430.
            siz.y = (grdItem.cellSize.y + grdItem.spacing.y) * items.Count - grdItem.spacing.y;
            rect.sizeDelta = siz;
            // The prefab template stays hidden so it does not show as an extra row.
            prbItem.gameObject.SetActive(false);
            posGrdY = grdItem.transform.localPosition.y;
            // The first sort runs 0.1 seconds later through Invoke, by method name.
            Invoke("SortDisplay", 0.1f);
        }
    }

    void Refresh(E_Statistic e, string v)
    {
        if (dictItems.ContainsKey(e))
        {
            dictItems[e].Refresh(e, v);
        }
    }

    #region 奖励的转换

    /// <summary>
    /// Picks the icon for the current tier's reward type. It returns null for unmatched types, and
    /// for a StaticDropBox whose default role is missing after logging.
    /// </summary>
    public Sprite GetSprite(ModelAchievement m)
    {
        int step = LocalListString<AchievementData, E_AchievementData>.instance.GetStep(m.templateID);
        E_AchAward e = m.GetMoneyType(step);
        if (e == E_AchAward.Gem)
        {
            return SpriteRes.GetUI(SpriteRes.ResType.Gem);
        }
        if (e == E_AchAward.Gold)
        {
            return SpriteRes.GetUI(SpriteRes.ResType.Gold);
        }
        if (e == E_AchAward.Reborn)
        {
            return SpriteRes.GetUI(SpriteRes.ResType.Reborn);
        }
        if (e == E_AchAward.Action)
        {
            int value = m.GetReward(step);
            ModelRoleDance mrd = StaticJson<StaticRoleDance>.Instance().GetModel(value);
            return SpriteRes.GetActionIcon(mrd.Iconres);
        }
        if (e == E_AchAward.StaticDropBox)
        {
            int value = m.GetReward(step);
            ModelDropStaticBox mdsb = StaticJson<StaticDropStaticBox>.Instance().GetModel(value);
            ModelRole mr = mdsb.GetDefaultRole();
            if (mr != null)
            {
                Sprite sp = mr.sprIcon;
                return sp;
            }
            else
            {
                Debug.LogError("图标没有设置 " + value);
            }
        }
        else if (e == E_AchAward.DropBox)
        {
            int value = m.GetReward(step);
            string str = string.Empty;
            // Same 170000 split between shop box content and drop box as used by the rows.
            if (value < 170000)
            {
                str = StaticJson<StaticShopBoxContent>.Instance().GetResName(value);
            }
            else
            {
                str = StaticJson<StaticDropBox>.Instance().GetResName(value);
            }
            return SpriteRes.GetBoxSpr(str);
        }
        return null;
    }

    #endregion

    void SortDisplay()
    {
        items.Sort(SortItem);
        for (int i = 0; i < items.Count; i++)
        {
            // Sibling order follows the sorted list, which is the order the grid layout draws.
            items[i].transform.SetSiblingIndex(i);
        }
    }

    /// <summary>
    /// 排序规则 满足条件未领取的在前
    /// 其余根据template按顺序排列
    /// </summary>
    /// <param name="item1"></param>
    /// <param name="item2"></param>
    /// <returns></returns>
    int SortItem(UIAchieveItem item1, UIAchieveItem item2)
    {
        if (item1 == item2)
        {
            return 0;
        }

        bool finish1All = item1.IsFinishAll();
        bool finish2All = item2.IsFinishAll();

        bool finish1Can = item1.IsFinished() && !finish1All;
        bool finish2Can = item2.IsFinished() && !finish2All;

        if (finish1Can == finish2Can)
        {
            if (item1.model.templateID < item2.model.templateID)
            {
                return -1;
            }
            return 1;
        }

        if (finish1Can)
        {
            return -1;
        }
        return 1;
    }

    #region 抽卡,抽奖
    public void OpenModelDropBox(ModelDropBox box)
    {
        pnlBoxContent.Refresh(box, false);
        pnlBoxContent.gameObject.SetActive(true);
    }

    public void OpenStaticBox(ModelDropStaticBox box)
    {
        pnlBoxContent.Refresh(box);
        pnlBoxContent.gameObject.SetActive(true);
    }

    public void OpenShopBox(ModelShopBoxContent box)
    {
        pnlBoxContent.Refresh(box, false);
        pnlBoxContent.gameObject.SetActive(true);
    }

    public void OpenCard(int id)
    {
        ModelRoleDance mrd = StaticJson<StaticRoleDance>.Instance().GetModel(id);
        pnlBoxContent.Refresh(mrd);
        pnlBoxContent.gameObject.SetActive(true);
    }

    #endregion

    /// <summary>
    /// Returns the row bound to the fixed id 500022, or null if no row has it.
    /// </summary>
    public UIAchieveItem GuideItem()
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].model.templateID == 500022)
            {
                return items[i];
            }
        }
        return null;
    }

    public UIAchieveItem GuideItem2()
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].model.templateID == 500023)
            {
                return items[i];
            }
        }
        return null;
    }

    public Transform btnClose;
    public Transform GuideClose()
    {
        return btnClose;
    }

    [ContextMenu("设置新手引导到Guide的位置")]
    public void GuideMoveToRole()
    {
    }

    public void GuideMoveToAction()
    {
    }

    [ContextMenu("手动排序")]
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
        // Sorts the list only; sibling indexes are not updated, so the display order stays as it
        // was.
        items.Sort(SortItem);
    }

    [ContextMenu("重置成就到原点")]
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
        // Clears the stored achievement progress and then reloads it.
        LocalListString<AchievementData, E_AchievementData>.instance.ClearData();
        LocalListString<AchievementData, E_AchievementData>.instance.LoadData();
    }
}
