/*
 * Pools UIComboLevel popups. The static ShowCombo goes through the current instance, takes a
 * returned popup or creates one from prbObj, and sets it up with the sprite for the judgement.
 * Popups come back through AddToGc.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIComboLevelCtrl : MonoBehaviour
{
    [SerializeField]
    private UIComboLevel prbObj;

    [SerializeField]
    private Sprite sprMiss;
    [SerializeField]
    private Sprite sprGood;
    [SerializeField]
    private Sprite sprGreat;
    [SerializeField]
    private Sprite sprPerfect;

    List<UIComboLevel> gcList = new List<UIComboLevel>();

    public static UIComboLevelCtrl instance;

    void Awake()
    {
        // Set in Awake so ShowCombo works for callers in Start; a later instance replaces it, and
        // ShowCombo does nothing while it is null.
        instance = this;
    }

    void Start()
    {

    }

    UIComboLevel GetObj()
    {
        // Reuses the oldest returned popup first and passes it to Set as it is.
        if (gcList.Count > 0)
        {
            UIComboLevel tmp = gcList[0];
            gcList.RemoveAt(0);
            return tmp;
        }
        else
        {
            UIComboLevel tmp = KMTools.AddChild<UIComboLevel>(gameObject, prbObj);
            return tmp;
        }
    }

    void Show(ComboType tp, Transform t)
    {
        UIComboLevel uiCombo = GetObj();
        uiCombo.Set(t, tp, GetSpr(tp));
    }

    Sprite GetSpr(ComboType tp)
    {
        Sprite spr = null;
        switch (tp)
        {
            case ComboType.Miss:
                spr = sprMiss;
                break;
            case ComboType.Good:
                spr = sprGood;
                break;
            case ComboType.Great:
                spr = sprGreat;
                break;
            case ComboType.Perfect:
                spr = sprPerfect;
                break;
        }
        // Any type not listed gives null, leaving the popup's image with no sprite.
        return spr;
    }

    public void AddToGc(UIComboLevel obj)
    {
        gcList.Add(obj);
    }

    public static void ShowCombo(ComboType tp, Transform t)
    {
        if (instance)
        {
            instance.Show(tp, t);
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
