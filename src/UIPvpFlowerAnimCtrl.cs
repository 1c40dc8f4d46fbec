/*
 * Animates a flower counter made of several panels, each with a different number of slots, only
 * one of them shown at a time. Init spawns the flowers into every panel once, and SetToState jumps
 * straight to a panel and count. SwitchStateByAdd and SwitchStateByNav run coroutines that animate
 * the change, wait out each clip length and then raise eventOnFinished. When a change crosses
 * panels, the current panel is filled or emptied and faded out, eventOnChange is raised, and the
 * panel for the new total fades in. curInfoItem holds the shown panel across these calls.
 */
using UnityEngine;
using System.Collections;
using System;

public class UIPvpFlowerAnimCtrl : MonoBehaviour
{


    public Animation prbAnimFlower;
    [SerializeField]
    Infos[] infos;

    public delegate void OnChangeStep();

    public OnChangeStep eventOnChange;
    public OnChangeStep eventOnFinished;

    [SerializeField]
    Infos curInfoItem;

    bool isInit;
    void Start()
    {
         
    }
    /// <summary>
    /// isInit makes repeated calls harmless, and SetToState calls this on demand so panels have
    /// flowers before any state is set.
    /// </summary>
    public void Init()
    {
        if (!isInit)
        {
            isInit = true;
            for (int i = 0; i < infos.Length; i++)
            {
                infos[i].info.Init(prbAnimFlower);
            }
        }
    }


    /// <summary>
    /// Only the panel whose count equals sumCount becomes visible at curCount. If none matches, all
    /// are hidden and curInfoItem keeps its old value.
    /// </summary>
    public void SetToState(int sumCount, int curCount)
    {
        if (!isInit)
        {
            Init();
        }
        for (int i = 0; i < infos.Length; i++)
        {
            var item = infos[i];
            if (item.count == sumCount)
            {
                item.info.SetActive(true);
                item.info.SetFlowerToState(curCount);
                curInfoItem = item;
            }
            else
            {
                item.info.SetActive(false);
            }
        }
    }

    Infos GetItem(int sumCount)
    {
        for (int i = 0; i < infos.Length; i++)
        {
            if (infos[i].count == sumCount)
            {
                return infos[i];
            }
        }
        return null;

    }

    public void SwitchStateByAdd(int sumCount, int curCount, bool isChangeStep)
    {
        StartCoroutine(PlayAdd(sumCount, curCount, isChangeStep));
    }

    /// <summary>
    /// Requires curInfoItem to already refer to a panel, for example one set by SetToState.
    /// </summary>
    IEnumerator PlayAdd(int sumCount, int curCount, bool isChangeStep)
    {
        float waitTime = 0;
        if (isChangeStep)
        {
            // Fills the old panel up to its own count before fading it. PlayFlowerToState moves at
            // most two flowers per call.
            waitTime = curInfoItem.info.PlayFlowerToState(curInfoItem.count);
            yield return new WaitForSeconds(waitTime);

            waitTime = curInfoItem.info.PlayActive(false);
            yield return new WaitForSeconds(waitTime);


            // Raised between the fade-out and the fade-in, while no panel is visible.
            if (eventOnChange != null)
            {
                eventOnChange();
            }

            curInfoItem = GetItem(sumCount);
            if (curInfoItem != null && curInfoItem.info != null)
            {
                curInfoItem.info.SetFlowerToState(0);
                waitTime = curInfoItem.info.PlayActive(true);
                yield return new WaitForSeconds(waitTime);
                
                waitTime = curInfoItem.info.PlayFlowerToState(curCount);
                yield return new WaitForSeconds(waitTime);
            }
        }
        else
        {
            if (curInfoItem.info != null)
            {
                waitTime = curInfoItem.info.PlayFlowerToState(curCount);
            }

            yield return new WaitForSeconds(waitTime);
        }
        // Reached even when no panel matches sumCount, so eventOnFinished still follows the
        // switch.
        PlayFinished();

    }
    
    public void SwitchStateByNav(int sumCount, int curCount, bool isChangeStep)
    {
        StartCoroutine(PlayNav(sumCount, curCount, isChangeStep));
    }

    IEnumerator PlayNav(int sumCount, int curCount, bool isChangeStep)
    {
        float waitTime = 0;
        if (isChangeStep)
        {
            // This is the reverse of PlayAdd: the old panel empties before fading, and the new one
            // appears full at sumCount and then animates down to curCount.
            waitTime = curInfoItem.info.PlayFlowerToState(0);
            yield return new WaitForSeconds(waitTime);

            waitTime = curInfoItem.info.PlayActive(false);
            yield return new WaitForSeconds(waitTime);

            if (eventOnChange != null)
            {
                eventOnChange();
            }
            var newItem = GetItem(sumCount);
            curInfoItem = newItem;
            if (curInfoItem != null && curInfoItem.info != null)
            {
                curInfoItem.info.SetFlowerToState(sumCount);
                waitTime = curInfoItem.info.PlayActive(true);
                yield return new WaitForSeconds(waitTime);
                if (curInfoItem.info != null)
                {
                    waitTime = curInfoItem.info.PlayFlowerToState(curCount);
                }
                yield return new WaitForSeconds(waitTime);            
            }
        }
        else
        {
            if (curInfoItem.info != null)
            {
                waitTime = curInfoItem.info.PlayFlowerToState(curCount);
            }
           
            yield return new WaitForSeconds(waitTime);
        }
        PlayFinished();
    }

    void PlayFinished()
    {
        if (eventOnFinished != null)
        {
            eventOnFinished();
        }
    }


    void Update()
    {
        
    }

    [Serializable]
    public class Infos
    {
        public int count;
        public UIPvpFlowerAnimInfo info;
    }
    #region 01.zenverix
    /// <summary>
    /// Context-menu helper that jumps to the panel with testNextSumCount slots, showing
    /// testCurCount flowers.
    /// </summary>
    [ContextMenu("初始化当前")]
    public void KMDebug()
    {
        Debug.Log(
            " ---------" + "KMDebug" + "----------"
            , gameObject);
        SetToState(testNextSumCount, testCurCount);
    }
    [ContextMenu("添加1朵大红花")]
    public void TestAdd1()
    {
        if (curInfoItem != null)
        {
            // A full panel rolls over to the next one starting at one flower; otherwise one more
            // flower is shown.
            bool isChangeStep = curInfoItem.info.curShowCount == curInfoItem.info.sumCount;

            int curCount = 0;
            if (!isChangeStep)
            {
                curCount = curInfoItem.info.curShowCount + 1;
            }
            else
            {
                curCount = 1;
            }
            SwitchStateByAdd(testNextSumCount, curCount, isChangeStep);
        }
    }
    [ContextMenu("添加2朵大红花")]
    public void TestAdd2()
    {
        if (curInfoItem != null)
        {

            // Overflow carries into the next panel: with 3 of 4 shown, adding 2 gives 5, so the
            // next panel starts at 1.
            bool isChangeStep = curInfoItem.info.curShowCount + 2 > curInfoItem.info.sumCount;

            int curCount = 0;
            if (!isChangeStep)
            {
                curCount = curInfoItem.info.curShowCount + 2;
            }
            else
            {
                curCount = curInfoItem.info.curShowCount + 2 - curInfoItem.info.sumCount;
            }
            SwitchStateByAdd(testNextSumCount, curCount, isChangeStep);
        }
    }

    [ContextMenu("减少1朵大红花")]
    public void TestNav2()
    {
        if (curInfoItem != null)
        {

            // From an empty panel it steps back into the next panel at one below full:
            // testNextSumCount 3 gives 2.
            bool isChangeStep = curInfoItem.info.curShowCount == 0;
            int curCount = 0;
            if (!isChangeStep)
            {
                curCount = curInfoItem.info.curShowCount - 1;
            }
            else
            {
                curCount = testNextSumCount - 1;
            }
            SwitchStateByNav(testNextSumCount, curCount, isChangeStep);
        }
    }
    public void KMEditor()
    {
        Debug.Log(
            " ---------" + "KMEditor" + "----------"
            , gameObject);

    }
    [SerializeField]
    int testCurCount;

    [SerializeField, Range(2, 5)]
    int testNextSumCount = 2;
    #endregion
}
