/*
 * Renders one gift package into its UI slot and passes taps to the shop controller. Refresh(m)
 * stores the model, then fills each assigned widget. These are sold-out or remaining-count state,
 * name, price, coin and diamond rewards, description, and the box, drop-box and role previews,
 * each hidden when the model lacks that content. OnEnable re-runs Refresh with the stored model so
 * a reactivated slot shows current counts, and SetTime turns remaining seconds into a countdown
 * label.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShopPackageItem : MonoBehaviour
{
	[SerializeField]
	Text txtName;
	[SerializeField]
	Text txtPrice;

    [SerializeField]
    GameObject goGold;
    [SerializeField]
    Text txtGold;

    [SerializeField]
    GameObject goGem;
    [SerializeField]
    Text txtGem;

    [SerializeField]
    Text txtDesc;
    [SerializeField]
    Text txtRoleCount;

    [SerializeField]
    Text txtTime;

    [SerializeField]
    UIDropStaticBox uiStaticBox;

    [SerializeField]
    UIShopBoxItem uiDropBox;

    [SerializeField]
    UIRoleItem uiRoleItem;

    [SerializeField]
    GameObject goSellOut;

    [SerializeField]
    Text txtButCount;
    [SerializeField]
    Text txtBuyTip;
    /// <summary>
    /// When the gold group is unassigned, callers get the item's own object instead of null, and a
    /// log line is written.
    /// </summary>
    public GameObject parentGold
    {
        get
        {
            if(goGold != null)
            {
                return goGold;
            }
            Debug.Log("gold is null");
            return gameObject;
        }
    }
    public GameObject parentGem
    {
        get
        {
            if (goGem != null)
            {
                return goGem;
            }
            Debug.Log("goGem is null");
            return gameObject;
        }
    }
    public ModelShopPackage model
    {
        get;
        private set;
    }
    // Use this for initialization
    void Start ()
    {

    }

    void OnEnable()
    {
        // Skipped until the first Refresh(m) has stored a model.
        if(model != null)
        {
            Refresh();
        }
    }

    public void Refresh()
    {
        Refresh(model);
    }

    public void Refresh(ModelShopPackage m)
    {
        // A null model is ignored, and the previously stored model stays in place.
        if(m == null)
        {
            return;
        }
        model = m;
        // Type 2 only toggles the sold-out overlay. Other types show stock left from the shared
        // OtherBuyCount: with BuyCount 5 and 2 bought the label reads 3/5 and the tip says it can
        // be bought. It reads sold out only when exactly 0 remain.
        if (m.PackageType == 2)
        {
            if (goSellOut)
            {
                goSellOut.SetActive(!m.CanBuy);
            }          
        }
        else
        {
            int buyCount = m.BuyCount;
            int count = buyCount - ZenveRix.LocalString<ShopGiftData, ED_ShopGift>.instance.GetInt(ED_ShopGift.OtherBuyCount);           
            if (txtButCount)
            {
                txtButCount.text = count + "/" + buyCount;
            }
            if (txtBuyTip)
            {
                bool isEnough = count != 0;
                txtBuyTip.text = (isEnough ? "可购买" : "已售罄");
            }     
        }
        KMUITools.SetText(txtName, m.Name);
        KMUITools.SetText(txtPrice, m.CashValueText);
        if (txtRoleCount)
        {
            txtRoleCount.text = m.RoleCount.ToString();
        }

        BasicValue gold = m.bvCoin;
        // A reward group is shown only for a value above zero; zero hides it.
        if(gold > new BasicValue(0))
        {
            if (goGold)
            {
                goGold.SetActive(true);
            }          
            KMUITools.SetText(txtGold, gold.ToString());
        }
        else
        {
            if (goGold)
            {
                goGold.SetActive(false);
            }
        }
        // The same variable is reused for the diamond reward, which follows the same rule.
        gold = m.bvDiamond;
        if (gold > new BasicValue(0))
        {
            if (goGem)
            {
                goGem.SetActive(true);
            }
            KMUITools.SetText(txtGem, gold.ToString());
        }
        else
        {
            if (goGem)
            {
                goGem.SetActive(false);
            }
        }
        KMUITools.SetText(txtDesc, m.TextDesc);
        // Each preview appears only when the model carries that kind of content, so a package can
        // show several at once.
        if (uiStaticBox)
        {
            if(m.modelStaticBox != null)
            {
                uiStaticBox.Refresh(m.modelStaticBox);
                uiStaticBox.gameObject.SetActive(true);
            }
            else
            {
                uiStaticBox.gameObject.SetActive(false);
            }
        }
        if (uiDropBox)
        {
            if(m.modelShopBox != null)
            {
                uiDropBox.Refresh(m.modelShopBox);
                uiDropBox.gameObject.SetActive(true);
            }
            else
            {
                uiDropBox.gameObject.SetActive(false);
            }
        }
        if (uiRoleItem)
        {
            if(m.modelRole != null)
            {
                uiRoleItem.ForceShow(m.modelRole);
                uiRoleItem.gameObject.SetActive(true);
            }
            else
            {
                uiRoleItem.gameObject.SetActive(false);
            }
        }

    }

    public void OnClick()
    {
        // The controller decides whether the purchase goes ahead; the click sound plays whatever
        // it decides.
        UIShopPackageCtrl.instance.BuyPackage(this);
        ZenveRix.SoundManager.PlaySound("Card_Click", transform.position);
    }

    public void SetTime(string str)
    {
        if (txtTime)
        {
            // time is in seconds: 3725 becomes 01:02:05 in TimeSpan's default format.
            int time = model.GetHasTime(str);
            System.TimeSpan ts = new System.TimeSpan(0, 0, time);
            txtTime.text = "离活动结束还有" + ts.ToString();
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
