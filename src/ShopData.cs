/*
 * Appends products to a comma-separated string stored under details. Adding "a" to an empty value
 * gives "a", then adding "b" gives "a,b".
 */
using UnityEngine;
using ZenveRix;

public class ShopData : LocalString<ShopData, ED_ShopData>
{

    public void AddProduct(string info)
    {
        string value = GetData(ED_ShopData.details);
        if (value == string.Empty)
        {
            value += info;
        }
        else
        {
            value = value + "," + info;
        }
        SetData(ED_ShopData.details, value);
    }

}
