/*
 * Shows how much time the wheel skill has left in a text label, and shows or hides an optional
 * target object depending on whether any time remains. Start subscribes to the manager's time
 * event and then pulls the current value once, so the label is correct before the first event
 * fires. OnDestroy unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// UI 转盘技能剩余时间
/// </summary>
public class UIWheelSkillTime : MonoBehaviour
{
    [SerializeField]
    Text txtTime;

    [SerializeField]
    GameObject goTar;

    void Start()
    {
        WheelSkillManager.eventOnWheelTime += OnTime;
        OnTime(WheelSkillManager.instance.wheelTime);
    }

    void OnDestroy()
    {
        WheelSkillManager.eventOnWheelTime -= OnTime;
    }

    [SerializeField]
    bool isSpanTime = true;

    void OnTime(int t)
    {
        // A zero or negative time clears the label and hides the target rather than showing a
        // negative countdown.
        if (t <= 0)
        {
            txtTime.text = string.Empty;
            if (goTar)
            {
                goTar.SetActive(false);
            }
            return;
        }

        if (goTar)
        {
            goTar.SetActive(true);
        }

        if (isSpanTime)
        {
            // For example, 3725 seconds becomes 01:02:05. A span of one day or more gains a day
            // prefix.
            TimeSpan ts = new TimeSpan(0, 0, t);
            txtTime.text = ts.ToString();
        }
        else
        {
            txtTime.text = t.ToString();
        }
    }

    void Update()
    {

    }

    #region Debug

    /// <summary>
    /// 运行测试
    /// </summary>
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", this.gameObject);
    }

    /// <summary>
    /// 编辑测试
    /// </summary>
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", this.gameObject);
    }

    #endregion
}
