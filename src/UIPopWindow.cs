/*
 * Helpers that animate a popup by scaling the window's first child: Show grows it from zero, and
 * Hide plays the same tween in reverse. GetTs activates the window and that child, adds and
 * configures a TweenScale the first time, and reuses that tween afterwards.
 */
using uTools;
using UnityEngine;
using System;

public static class UIPopWindow
{

    public const float Duration = 0.3f;//间隔时间
    /// <summary>
    /// 获取弹出效果
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static TweenScale GetTs(GameObject go, Action finished = null)
    {
        if (!go.activeSelf)
        {
            go.SetActive(true);
        }

        // The window needs at least one child; child 0 is the body that gets scaled.
        var bg = go.transform.GetChild(0).gameObject;
        if (!bg.activeSelf)
        {
            bg.SetActive(true);
        }
        var ts = bg.GetComponent<TweenScale>();
        if (ts == null)
        {
            ts = bg.AddComponent<TweenScale>();
            ts.method = EaseType.easeOutBack;
            ts.delay = 0;
            ts.duration = Duration;
            ts.from = Vector3.zero;
            ts.to = Vector3.one;
            ts.disableParentWhenReverse = true;
        }

        // Overwritten on every call, so a callback set by an earlier call is dropped. Show and
        // Hide pass none, which clears it.
        ts.eventOnFinish = finished;

        return ts;
    }

    /// <summary>
    /// 执行窗口的打开特效
    /// </summary>
    public static void Show(GameObject go)
    {
        //从0开始缩放
        var bg = go.transform.GetChild(0);
        // Zeroed before the tween starts so the body begins from nothing.
        bg.localScale = UnityEngine.Vector3.zero;

        var ts = GetTs(go);
        ts.Sample(0f, false);
        ts.PlayForward();
    }

    /// <summary>
    /// 执行窗口的隐藏特效
    /// </summary>
    public static void Hide(GameObject go)
    {
        var ts = GetTs(go);
        ts.Sample(1f, false);
        ts.PlayReverse();
    }

}
