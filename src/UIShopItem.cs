/*
 * Shows one buyable shop entry priced in gems or RMB. Init binds the entry to a ModelShop: it
 * leaves the previous model's eventOnRefresh and joins the new one so model changes redraw the
 * entry. It then names the GameObject, toggles the currency widgets and sets the icon. Refresh
 * writes the description, name and cost, and a click buys the entry through ShopManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShopItem : MonoBehaviour
{
    public ModelShop modelItem { get; private set; }

    [SerializeField]
    private Text textDesc;
    [SerializeField]
    private Text textName;
    [SerializeField]
    private Text textMoneyValue;
    [SerializeField]
    private Image imgMoney;
    [SerializeField]
    private Button btnObj;
    [SerializeField]
    private Image imgIcon;

    [SerializeField]
    private GameObject goRmb;
    [SerializeField]
    private GameObject goGem;

    void Start()
    {
        if (btnObj)
        {
            btnObj.onClick.AddListener(OnClick);
        }
    }
    void Update()
    {

    }
    /// <summary>
    /// Leaves the model's event so the model does not call back into a destroyed view.
    /// </summary>
    void OnDestroy()
    {
        if (modelItem != null)
        {
            modelItem.eventOnRefresh -= Refresh;
        }
    }

    public void Init(ModelShop msi)
    {
        // Unsubscribing first keeps at most one subscription per item, even when Init is called
        // again with the same model.
        if (modelItem != null)
        {
            modelItem.eventOnRefresh -= Refresh;
        }
        modelItem = msi;
        if (msi != null)
        {
            msi.eventOnRefresh += Refresh;
            gameObject.name = "item_" + msi.Name;
            // Gem sets the gem currency icon and shows the gem widget; RMB shows the RMB widget;
            // any other cash type leaves both widgets as they were.
            switch (msi.CashType)
            {
                case ModelShop.ECashType.Gem:
                    if (imgMoney)
                    {
                        imgMoney.sprite = SpriteRes.GetUI(SpriteRes.ResType.Gem);
                    }
                    if (goRmb)
                    {
                        goRmb.SetActive(false);
                    }
                    if (goGem)
                    {
                        goGem.SetActive(true);
                    }
                    break;
                case ModelShop.ECashType.RMB:
                    if (goRmb)
                    {
                        goRmb.SetActive(true);
                    }
                    if (goGem)
                    {
                        goGem.SetActive(false);
                    }
                    break;
            }
            if (imgIcon)
            {
                imgIcon.sprite = SpriteRes.GetShopIcon(msi.Iconres);
            }
        }

        // Runs even when msi is null; in that case Refresh writes nothing and the labels keep
        // their earlier text.
        Refresh();
    }

    public void Refresh()
    {
        if (modelItem != null)
        {
            if (textDesc)
            {
                textDesc.text = modelItem.GetInfo();
            }
            if (textName)
            {
                textName.text = modelItem.Name;
            }
            if (textMoneyValue)
            {
                // Appending string.Empty turns the cost into a string whatever type GetCost
                // returns.
                textMoneyValue.text = modelItem.GetCost() + string.Empty;
            }
        }
    }

    private void OnClick()
    {
        if (modelItem != null)
        {
            Singleton<ShopManager>.instance.BuyItem(this);
            // Redraws right after the purchase call; changes raised through eventOnRefresh also
            // reach Refresh.
            Refresh();
        }
        ZenveRix.SoundManager.PlaySound("Shop_Click", transform.position, 0, 0, 0);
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
