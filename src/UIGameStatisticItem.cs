/*
 * Shows one statistic as a key label and a value. Each time Refresh runs, it reads the value
 * string for _valueType from the shared LocalString StatisticsData store.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameStatisticItem : MonoBehaviour
{
    [SerializeField]
    E_Statistic _valueType;
    [SerializeField]
    string _valueKeyName;

    [SerializeField]
    Text keyTxt;
    [SerializeField]
    Text valueTxt;

    public void Refresh()
    {
        string value = ZenveRix.LocalString<StatisticsData, E_Statistic>.instance.GetData(_valueType);
        SetText(_valueKeyName, value);
    }

    /// <summary>
    /// Both fields are replaced before Refresh, so the new type's value is read at once.
    /// </summary>
    public void SetData(string _key, E_Statistic _type)
    {
        _valueKeyName = _key;
        _valueType = _type;
        Refresh();
    }

    public void SetText(string _key, string _value)
    {
        // Either Text may be unassigned, and it is then skipped.
        if (keyTxt)
        {
            keyTxt.text = _key;
        }
        if (valueTxt)
        {
            valueTxt.text = _value;
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }
}
