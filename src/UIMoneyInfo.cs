/*
 * Shows the hero's Gold, Diamond and RebornCoin amounts in three text fields. On Start it asks the
 * value source to push the current values through RefreshData. Only when isListener is set does it
 * also subscribe for later changes, and it unsubscribes in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMoneyInfo : MonoBehaviour
{
    /// <summary>
    /// When this is false, the panel fills once at Start and does not update afterwards.
    /// </summary>
    [SerializeField] bool isListener;

    [SerializeField] Text textGold;
    [SerializeField] Text textGem;
    [SerializeField] Text textInsight;

    #region unity
    void Start()
    {
        if(isListener)
        {
            ZenveRix.LocalString<HeroData, E_HeroAttribute>.eventOnValue += RefreshData;
        }
        ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.RefreshEvent(RefreshData);
    }

    void OnDestroy()
    {
        if (isListener)
        {
            ZenveRix.LocalString<HeroData, E_HeroAttribute>.eventOnValue -= RefreshData;
        }
    }

    void Update()
    {

    }
    #endregion

    /// <summary>
    /// The string argument is ignored, and each amount is read fresh from HeroData. Attributes
    /// other than these three fall to the default branch and change nothing.
    /// </summary>
    public void RefreshData(E_HeroAttribute e,string vb)
    {
        HeroData hds = HeroData.instance;

        switch (e)
        {
            case E_HeroAttribute.Gold:
                {
                    RefreshGold(hds.Gold.ToString());
                }
                break;
            case E_HeroAttribute.Diamond:
                {
                    RefreshGem(hds.Diamond.ToString());
                }
                break;
            case E_HeroAttribute.RebornCoin:
                {
                    RefreshInsight(hds.rebornCoin.ToString());
                }
                break;
            default:break;
        }
    }

    void RefreshGold(string s)
    {
        if (textGold)
        {
            textGold.text = s;
        }
    }

    void RefreshGem(string s)
    {
        if(textGem)
        {
            textGem.text = s;
        }
    }

    void RefreshInsight(string s)
    {
        if (textInsight)
        {
            textInsight.text = s;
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
