/*
 * Animates a Slider from its current value to a target over efTime seconds by lerping in Update,
 * while SetValue jumps straight to a value. mTime counts the elapsed transition time, and no
 * transition runs while mTime is at least efTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEf_Slider : MonoBehaviour
{
    [SerializeField] Slider sld;              //Slider组件
    [SerializeField] float efTime = 0.2f;//过渡时间

    float preValue = 0;   //初始值
    float toValue = 0;    //目的值

    /// <summary>
    /// Starts at 0.2, the default efTime, so with the default no transition runs before EffValue is
    /// called.
    /// </summary>
    float mTime = 0.2f;

    void Start()
    {

    }

    void Update()
    {
        //没过渡完成
        if (mTime < efTime)
        {
            mTime += Time.deltaTime;
            // From 0.2 to 0.8 with efTime 0.2, the slider shows 0.5 after 0.1 s. mTime may pass
            // efTime on the last frame, but Lerp clamps t to 1.
            sld.value = Mathf.Lerp(preValue, toValue, mTime / efTime);
        }
    }

    /// <summary>
    /// 设置滑动条并立即生效
    /// </summary>
    /// <param name="value"></param>
    public void SetValue(float value)
    {
        sld.value = value;
        preValue = value;
        toValue = value;
        mTime = efTime;
    }

    /// <summary>
    /// 设置滑动条，并使用过渡效果
    /// </summary>
    /// <param name="value"></param>
    public void EffValue(float value)
    {
        // A target of 0 snaps at once instead of animating.
        if (value == 0)
        {
            SetValue(0);
            return;
        }
        preValue = sld.value;
        toValue = value;
        mTime = 0;
    }

    public float GetEfTime()
    {
        return efTime;
    }

    public void KMDebug()
    {
        UnityEngine.Debug.Log(" ---------KMDebug----------", gameObject);
    }


    public void KMEditor()
    {
        UnityEngine.Debug.Log(" ---------KMEditor----------", gameObject);
    }

}
