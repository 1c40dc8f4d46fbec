using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 匹配模式的 倒计时 UI
/// </summary>
public class UIPvpMatchTime : MonoBehaviour
{
    [SerializeField]
    Text txtTime;

    // Use this for initialization
    void Start()
    {
        PVPMatchManager.eventOnTime += RefreshTime;
        // Drawn once on Start so the text is correct before the first eventOnTime arrives.
        RefreshTime(PVPMatchManager.nextFinishTime - TimeManager.nowTime);
    }

    void OnDestroy()
    {
        PVPMatchManager.eventOnTime -= RefreshTime;
    }

    //刷新时间信息
    void RefreshTime(System.TimeSpan t)
    {
        // A zero or negative span means the season has ended; the countdown text drops seconds and
        // shows only days, hours and minutes.
        if (t.Ticks > 0)
        {
            txtTime.text = "本期大赛倒计时  " + t.Days + "天" + t.Hours + "小时" + t.Minutes + "分";
        }
        else
        {
            txtTime.text = "本期大赛倒计时结束";
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    #region 常用函数
    /// <summary>
    /// 调试 
    /// </summary>
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", this.gameObject);
    }
    /// <summary>
    /// 编译器测试工具
    /// </summary>
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", this.gameObject);
    }
    #endregion
}
