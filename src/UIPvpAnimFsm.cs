/*
 * Turns the background-music clock into a four-step beat position for an animation state machine.
 * Each frame the music time, shifted back by Koreographer's event delay, becomes an index from 0
 * to 3. Each change to a non-negative index raises fsmBool.
 */
using UnityEngine;
using SonicBloom.Koreo;

public class UIPvpAnimFsm : MonoBehaviour
{

    float delay;
    public float curPlayTime;

    int mIndex;
    public int curPlayIndex
    {
        get
        {
            return mIndex;
        }
        private set
        {
            if (mIndex != value)
            {
                mIndex = value;
                if (value > -1)
                {
                    // This class only ever sets fsmBool to true; clearing it is left to its
                    // readers.
                    fsmBool = true;
                }
            }
        }
    }
    // 测试 浮点不够精确    
    public float testFlt = 4.2f;
    // Use this for initialization
    void Start()
    {
    }
    void OnEnable()
    {
        delay = -Koreographer.Instance.EventDelayInSeconds;
    }
    // 通过计算   设置当前播放的第几个  进入 
    void Update()
    {
        curPlayTime = delay + Singleton<BGMCtrl>.instance.GetCurMusicPlayTime();
        // The index cycles every 2 seconds in 0.5-second steps: 3.3 s gives 1.3 / 0.5 = 2.6, which
        // truncates to 2.
        curPlayIndex = (int)((curPlayTime % 2) / 0.5f);
    }

    public bool fsmBool;

    #region 01.zenverix
    public void KMDebug()
    {
        Debug.Log(
            " ---------" + "KMDebug" + "----------"
            , gameObject);       
        Debug.Log(testFlt % 2);
    }
    public void KMEditor()
    {
        Debug.Log(
            " ---------" + "KMEditor" + "----------"
            , gameObject);
        float f = (testFlt % 2) / 0.5f;
        Debug.Log(f + " int" + (int)f);
    }
    #endregion
}
