/*
 * Fills a single music entry in the UI with a name, icon, difficulty sprite and difficulty labels.
 * When the entry was filled through a handbook group, its button sends the chosen music back to
 * that group.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ui音乐显示项
/// </summary>
public class UIMusicItem : MonoBehaviour
{
    [SerializeField]
    private Image imgIcon;
    [SerializeField]
    private Text txtName;
    [SerializeField]
    private Image imgDiff;
    [SerializeField]
    private GameObject[] gosDiffLabel;
    [SerializeField]
    private Button button;
    [SerializeField]
    private Color normalColor;
    [SerializeField]
    private Color disableColor;
    private ModelMusic model;


    private UIHandBookGroup hbgTarget;

    private void Start()
    {
        
    }

    /// <summary>
    /// A null model is ignored, so the entry keeps showing its previous music.
    /// </summary>
    public void Refresh(ModelMusic m)
    {
        if (m == null)
        {
            return;
        }
        model = m;
        KMUITools.SetText(txtName, m.Info);
        if (imgIcon)
        {
            imgIcon.sprite = SpriteRes.GetMusicnIcon(m.Iconres);
        }
        if (imgDiff)
        {
            imgDiff.sprite = SpriteRes.GetMusicDiss(m.Diff);
            imgDiff.SetNativeSize();
        }
        // 等级
        for (int i = 0; i < gosDiffLabel.Length; i++)
        {
            // Label i is active only when Diff is greater than i. So Diff 3 lights the first three
            // labels, and Diff 0 hides them all.
            gosDiffLabel[i].SetActive(m.Diff > (i));
        }
    }

    /// <summary>
    /// The group is stored before refreshing so that BtnByHandBook can forward clicks to it.
    /// </summary>
    public void RefreshByHandBookGroup(UIHandBookGroup hbg, ModelMusic m)
    {
        hbgTarget = hbg;
        Refresh(m);
    }

    // 设置按钮跳转按钮的状态
    public void SetButtonAct(bool act)
    {
        // This only tints the button image between the two serialized colours. It does not change
        // whether the button can be clicked.
        if (button != null)
        {
            button.image.color = act ? normalColor : disableColor;
        }
    }
    
    /// <summary>
    /// Does nothing until both a model and a handbook group have been set.
    /// </summary>
    public void BtnByHandBook()
    {
        if (model != null)
        {
            if (hbgTarget)
            {
                hbgTarget.BtnMusic(model);
            }
        }
    }

    #region 空函数 - - -

    public void KMDebug() {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }

    #endregion









}
