/*
 * Shows one purchasable box in the shop and forwards its purchase. Refresh(m) caches the model and
 * fills the name, price, icon, counts and guarantee labels, skipping any widget that is not
 * assigned. The parameterless Refresh repeats this with the cached model, so owners can redraw
 * after the data changes. OnClick resets the model's money, asks UIShopCtrl.instance to buy the
 * box, and plays a sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShopBoxItem : MonoBehaviour
{
    private ModelShopBoxContent model;

    [SerializeField]
    private Text txtName;
    [SerializeField]
    private Image imgIcon;
    [SerializeField]
    private Text txtPrice;
    [SerializeField]
    private Text txtSumCount;
    [SerializeField]
    private Text txtZhiShao;
    [SerializeField]
    private Text txtZhiShaoHight;
    [SerializeField]
    private GameObject goMinGuaranteeQua1;
    [SerializeField]
    private Text txtMinGuaranteeQua1;
    [SerializeField]
    private Text txtMinGuaranteeQua2;

    void Start()
    {

    }
    public void Refresh()
    {
        Refresh(model);
    }
    public void Refresh(ModelShopBoxContent m)
    {
        // The model is stored before the null check, so a later parameterless Refresh on a null
        // model also returns early.
        model = m;
        if (m == null)
            return;
        if (txtName)
        {
            txtName.text = m.Name;
            // Three template ids get fixed name colors; any other id leaves the current color
            // unchanged.
            switch (model.templateID)
            {
                case 160001:
                    txtName.color = new Color(0 / 255f, 160 / 255f, 255f / 255);
                    break;
                case 160002:
                    txtName.color = new Color(255 / 255f, 54 / 255f, 241 / 255f);
                    break;
                case 160003:
                    txtName.color = new Color(255 / 255f, 160 / 255f, 53 / 255f);
                    break;
            }
        }
        KMUITools.SetText(txtPrice, m.modelPrice.IntPrice.ToString());
        if (imgIcon)
        {
            imgIcon.sprite = SpriteRes.GetBoxSpr(m.ResName);
        }
        if (txtSumCount)
        {
            txtSumCount.text = "x" + m.sumRoleCount;
        }
        if (txtZhiShao)
        {
            txtZhiShao.text = "x" + m.needRoleCount;
        }
        // A count of 0 hides the guarantee block and leaves its labels untouched. A count of 2,
        // for example, shows the block with "2+" and "x2".
        int qaCount = m.needHighRoleCount;
        if (qaCount == 0)
        {
            if (goMinGuaranteeQua1)
            {
                goMinGuaranteeQua1.SetActive(false);
            }

        }
        else
        {
            if (goMinGuaranteeQua1)
            {
                goMinGuaranteeQua1.SetActive(true);
            }
            if (txtMinGuaranteeQua1)
            {
                txtMinGuaranteeQua1.text = qaCount + "+";
            }
            if (txtZhiShaoHight)
            {
                txtZhiShaoHight.text = "x" + qaCount;
            }
        }
        // This label is filled from needRoleCount whatever the high-role count is.
        if (txtMinGuaranteeQua2)
        {
            txtMinGuaranteeQua2.text = m.needRoleCount + "+";

        }
    }

    /// <summary>
    /// Assumes Refresh has already set a model; the money is reset before the purchase request is
    /// sent.
    /// </summary>
    public void OnClick()
    {
        model.ReInitMoney();
        UIShopCtrl.instance.BuyShopBox(model);
        ZenveRix.SoundManager.PlaySound("Shop_SellBox", transform.position, 0, 0, 0);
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
