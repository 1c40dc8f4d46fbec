/*
 * Controls the shop screen as a singleton. Start binds the pre-placed gem and RMB items to
 * ShopManager's lists by index, fills one box item for each on-sale box template (cloning more
 * from the prefab as needed) and moves the free-box item under the box parent. It then subscribes
 * to the floor-count event and schedules a layout refresh. Box purchases go through ShopManager
 * and, on success, open UIBoxContentPanel with the bought box; OpenGift fills the same panel with
 * package rewards. OnEnable and OnDisable both clear the shop red point, and OnDisable saves it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class UIShopCtrl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and replaced by each newer instance; it is never cleared.
    /// </summary>
    public static UIShopCtrl instance;

    /// <summary>
    /// Pre-placed items that Start indexes by their position in ShopManager's list, so each list
    /// needs at least as many entries as its model list.
    /// </summary>
    [SerializeField]
    private List<UIShopItem> rmbItems = new List<UIShopItem>();
    [SerializeField]
    private List<UIShopItem> gemItems = new List<UIShopItem>();
    [SerializeField]
    private UIShopItem prbItem;
    [SerializeField]
    private GridLayoutGroup parentRMBItem;
    [SerializeField]
    private GridLayoutGroup parentGemItem;

    [SerializeField]
    private List<UIShopBoxItem> boxItems = new List<UIShopBoxItem>();
    [SerializeField]
    private UIShopBoxItem prbBoxItem;

    [SerializeField]
    private UIDropBoxItem prbFreeBoxItem;
    /// <summary>
    /// Refers to the same object as prbFreeBoxItem, which Start reparents rather than clones.
    /// </summary>
    internal UIDropBoxItem goFreeBoxItem;
    [SerializeField]
    private GameObject parentBox;

    /// <summary>
    /// OnEnable runs before Start on the first enable; this flag keeps OnEnable from refreshing gem
    /// items before Start has bound them.
    /// </summary>
    private bool isInit;

    [SerializeField]
    private VerticalLayoutGroup vlgroup;

    private UIBoxContentPanel pnlBuyBoxSuccess { get { return UIBoxContentPanel.instance; } }
    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        isInit = true;
        List<ModelShop> modelItems = Singleton<ShopManager>.instance.gemItems;
        for (int i = 0; i < modelItems.Count; i++)
        {
            gemItems[i].Init(modelItems[i]);
            gemItems[i].gameObject.SetActive(true);
        }
        modelItems = Singleton<ShopManager>.instance.rmbItems;
        for (int i = 0; i < modelItems.Count; i++)
        {
            rmbItems[i].Init(modelItems[i]);
            rmbItems[i].gameObject.SetActive(true);
        }
        // removeIndex counts only on-sale entries, so the items are packed together: templates [on
        // sale, off sale, on sale] fill items 0 and 1.
        List<ModelShopBoxContent> m = StaticJson<StaticShopBoxContent>.Instance().listModel;
        int removeIndex = 0;
        for (int i = 0; i < m.Count; i++)
        {
            if (m[i].isOnSale)
            {
                UIShopBoxItem item = GetBoxItem(removeIndex);
                item.Refresh(m[i]);
                removeIndex++;
            }
        }

        // The prefabs are hidden once the items exist; clones made in GetBoxItem are activated
        // explicitly.
        prbItem.gameObject.SetActive(false);
        prbBoxItem.gameObject.SetActive(false);
        if (prbFreeBoxItem)
        {
            goFreeBoxItem = prbFreeBoxItem;
            goFreeBoxItem.transform.SetParent(parentBox.transform);
            goFreeBoxItem.gameObject.SetActive(true);
        }

        // Removed again in OnDestroy, so the static event does not call into a destroyed
        // controller.
        FloorData.eventOnHighFloorCount += OnFloorCount;
        Invoke("RefreshGrid", 0.05f);
    }
    void OnDestroy()
    {
        FloorData.eventOnHighFloorCount -= OnFloorCount;
    }
    /// <summary>
    /// Returns an existing item, or clones one from the prefab, adds it and tries again. For
    /// example, with 2 items, index 2 adds a third item and returns boxItems[2]; a larger gap adds
    /// one item per recursion level.
    /// </summary>
    private UIShopBoxItem GetBoxItem(int index)
    {
        if (index < boxItems.Count)
        {
            return boxItems[index];
        }
        else
        {
            UIShopBoxItem goTmp = KMTools.AddChild<UIShopBoxItem>(parentBox, prbBoxItem);
            goTmp.gameObject.SetActive(true);
            boxItems.Add(goTmp);
            return GetBoxItem(index);
        }
    }


    /// <summary>
    /// The count argument is ignored; every box item redraws from its cached model.
    /// </summary>
    void OnFloorCount(int count)
    {
        RefreshBoxItem();
    }

    void RefreshBoxItem()
    {
        for (int i = 0; i < boxItems.Count; i++)
        {
            boxItems[i].Refresh();
        }
    }

    /// <summary>
    /// Turning the layout group off and on again forces it to rebuild its children's positions.
    /// </summary>
    void RefreshGrid()
    {
        if (vlgroup)
        {
            vlgroup.SetLayoutVertical();
            vlgroup.enabled = false;
            vlgroup.enabled = true;
        }
    }
    /// <summary>
    /// Clears the shop red point on every show and redraws gem item texts only once Start has run.
    /// </summary>
    void OnEnable()
    {
        Invoke("RefreshGrid", 0.05f);
        ZenveRix.LocalInt<RedPointData, ED_RedPoint>.instance.SetData(ED_RedPoint.ShopNewItem, 0);
        if (isInit)
        {
            for (int i = 0; i < gemItems.Count; i++)
            {
                gemItems[i].Refresh();
            }
        }
    }
    /// <summary>
    /// Clears the red point and saves the red point data.
    /// </summary>
    void OnDisable()
    {
        ZenveRix.LocalInt<RedPointData, ED_RedPoint>.instance.SetData(ED_RedPoint.ShopNewItem, 0);
        ZenveRix.LocalInt<RedPointData, ED_RedPoint>.instance.SaveData();
    }

    private List<UIShopItem> InitTab(GameObject parent, List<ModelShop> modelItems)
    {
        List<UIShopItem> items = new List<UIShopItem>();

        for (int i = 0; i < modelItems.Count; i++)
        {
            UIShopItem goTmp = KMTools.AddChild<UIShopItem>(parent, prbItem);
            goTmp.Init(modelItems[i]);
            goTmp.gameObject.SetActive(true);
            items.Add(goTmp);
        }
        return items;
    }

    /// <summary>
    /// On success the callback activates the box panel before refreshing it with the bought box.
    /// </summary>
    public void BuyShopBox(ModelShopBoxContent m)
    {
        Singleton<ShopManager>.instance.BuyShopBox(m, BuyShopBoxSuccess);
    }

    private void BuyShopBoxSuccess(ModelShopBoxContent m)
    {
        pnlBuyBoxSuccess.gameObject.SetActive(true);
        pnlBuyBoxSuccess.Refresh(m);
    }

    public void OpenFreeBox()
    {
        Singleton<DropManager>.instance.OpenFreeBox();
    }

    /// <summary>
    /// Fills the panel with the package's roles and money, uses the package's box icon or hides the
    /// icon if there is none, and shows the panel. When ShowBox is false, it skips straight to the
    /// content.
    /// </summary>
    public void OpenGift(ModelShopPackage m)
    {
        Debug.Log("宝箱显示 ：");
        pnlBuyBoxSuccess.Refresh(m.dictRole, m.dictMoney);
        if (m.modelShopBox != null)
        {
            pnlBuyBoxSuccess.SetIcon(m.modelShopBox.ResName, m.modelShopBox.FxNmae);
        }
        else
        {
            pnlBuyBoxSuccess.SetIconNull();
        }
        pnlBuyBoxSuccess.gameObject.SetActive(true);
        if (!m.ShowBox)
        {
            pnlBuyBoxSuccess.ShowContent();
        }
    }

    public void BtnClosePanel()
    {
        UIPopupCtrl.instance.HideAllWindow();
        BtnSound.PlayBtnCancel();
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
