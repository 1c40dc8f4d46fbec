/*
 * Sign-in panel that builds one UISignItem per activity row, reusing cells across refreshes and
 * creating new ones when needed. Refresh runs on every enable: it redraws all cells, remembers the
 * current day's cell and tints the sign button by CanSign. OnSign asks SignManager to sign and,
 * only if that succeeds, lets the remembered cell grant its reward. The panel also shows and hides
 * a floating tip for cells.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UISignManager : MonoBehaviour
{
    [SerializeField]
    GameObject m_gridObj;
    [SerializeField]
    GameObject m_gridObj02;

    [SerializeField]
    UISignItem m_prefabItem;
    [SerializeField]
    Button btnTake;
    private UISignItem curItem;

    private List<UISignItem> m_list = new List<UISignItem>();
    public static UISignManager instance;
    [SerializeField]
    GameObject goTip;
    [SerializeField]
    Text txtTip;
    private void Awake()
    {
        instance = this;
    }
    void Start()
    {

    }
    private void OnEnable()
    {
        Refresh();
    }
    public void Refresh()
    {
        List<ModelActivity> list = StaticJson<StaticActivity>.Instance().listModel;
        for (int i = 0; i < list.Count; i++)
        {
            UISignItem item = GetItem(i);
            item.Refresh(list[i]);
            // curItem is never cleared, so when no cell is current it keeps the cell from an
            // earlier refresh.
            if (Singleton<SignManager>.instance.IsCurrent(list[i]))
            {
                //是当前未领取的
                curItem = item;
                curItem.SetToSelect();
            }
        }

        RefreshButton();
    }

    private void RefreshButton()
    {
        if (btnTake)
        {
            bool canSign = ZenveRix.LocalString<SignData, ED_Sign>.instance.CanSign();
            KMUITools.SetButtonColor(btnTake, canSign);
        }
    }

    private UISignItem GetItem(int _index)
    {
        UISignItem item = null;
        if (_index < m_list.Count)
        {
            item = m_list[_index];
        }
        else
        {
            GameObject parentObj = m_gridObj;
            //一行显示4个，所以分成2个parent
            if (_index > 3)
            {
                parentObj = m_gridObj02;
            }
            item = KMTools.AddChild<UISignItem>(parentObj, m_prefabItem, true, false);
            m_list.Add(item);
        }

        // Reused cells are activated again in case they were hidden.
        item.Show();

        return item;
    }
    /// <summary>
    /// 签到按钮 被点击
    /// </summary>
    public void OnSign()
    {
        if (Singleton<SignManager>.instance.Sign())
        {
            if (curItem)
            {
                // curItem was chosen before signing, when it was the next unsigned day, so it is
                // the day just signed. Only that cell is redrawn, by its own TakeAward.
                curItem.TakeAward();
            }
            else
            {
                Debug.LogError("当前签到为空");
            }
            RefreshButton();
        }
    }

    public void ShowTip(Vector3 pos ,string tip)
    {
        if (goTip)
        {
            goTip.SetActive(true);
            // Moves the tip to the pressed cell's world position.
            goTip.transform.position = pos;
        }
        if (txtTip)
        {
            txtTip.text = tip;
        }
    }
    public void HideTip()
    {
        if (goTip)
        {
            goTip.SetActive(false);
        }
    }
}
