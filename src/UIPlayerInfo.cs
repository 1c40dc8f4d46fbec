/*
 * Writes preformatted strings into three text fields. Refresh matches TapEPS, AutoEPS or SumEPS to
 * textTEPS, textAEPS or textEPS and sets the text as given, skipping any field that is not
 * assigned. Any other property type changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPlayerInfo : MonoBehaviour
{
    [SerializeField]
    Text textTEPS;

    [SerializeField]
    Text textAEPS;

    [SerializeField]
    Text textEPS;

    #region MonoBehaviour
    void Start()
    {

    }

    void Update()
    {
        
    }
    #endregion

    /// <summary>
    /// The string is used as given, so the caller does all formatting.
    /// </summary>
    public void Refresh(Hero.PropType e,string str)
    {
        switch (e)
        {
            case Hero.PropType.SumEPS:
                {
                    if(textEPS)
                    {
                        textEPS.text = str;
                    }
                }
                break;
            case Hero.PropType.AutoEPS:
                {
                    if (textAEPS)
                    {
                        textAEPS.text = str;
                    }
                }
                break;
            case Hero.PropType.TapEPS:
                {
                    if (textTEPS)
                    {
                        textTEPS.text = str;
                    }
                }
                break;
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
