/*
 * Pages through a fixed array of help panels, showing one at a time and hiding the previous or
 * next button at either end.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHelpPanel : MonoBehaviour
{
    [SerializeField]
    GameObject[] panels;
    [SerializeField]
    GameObject btnNext;
    [SerializeField]
    GameObject btnPre;

    /// <summary>
    /// Starts at 0, so panels[0] is taken as the visible page; nothing here activates it.
    /// </summary>
    int curIndex;



    void Start()
    {
        btnPre.SetActive(false);
    }

    public void BtnNext()
    {
        if (curIndex < panels.Length - 1)
        {
            panels[curIndex].SetActive(false);
            curIndex++;
            btnPre.SetActive(true);
            // With 3 panels, moving from index 1 to 2 hides btnNext because 2 equals Length - 1.
            btnNext.SetActive(curIndex < panels.Length - 1);
            panels[curIndex].SetActive(true);
        }
    }

    public void BtnPre()
    {
        if (curIndex > 0)
        {
            panels[curIndex].SetActive(false);
            curIndex--;
            btnPre.SetActive(curIndex > 0);
            btnNext.SetActive(true);
            panels[curIndex].SetActive(true);
        }
    }

    #region 调试
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
    #endregion 调试
}
