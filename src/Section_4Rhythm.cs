/*
 * Section_HitQte covers eight consecutive beats from startBeat. Offsets 0 to 3 carry a hit sample
 * and a null flag, and offsets from 4 onward are treated as hit beats. Section_4Rhythm covers a
 * shorter section with a single hit sample and checks fixed offsets from its startBeat.
 */
using UnityEngine;

[System.Serializable]
public class Section_HitQte
{
    //开始beat
    public int startBeat;

    //第一拍
    protected int hitSample1;
    //第二拍
    protected int hitSample2;
    //第三拍
    protected int hitSample3;
    //第四拍
    protected int hitSample4;

    //是否为无效节拍
    protected bool isNullBeat1;
    protected bool isNullBeat2;
    protected bool isNullBeat3;
    protected bool isNullBeat4;

    public System.Collections.Generic.List<int> allBeat = new System.Collections.Generic.List<int>();
    public Section_HitQte(int start)
    {
        Init(start);
    }

    protected void Init(int start)
    {
        //一共八拍
        startBeat = start;
        allBeat.Clear();
        // Fills allBeat with startBeat through startBeat+7, after clearing it, so calling Init
        // again doesn't duplicate beats.
        for (int i = 0; i < 8; i++)
        {
            allBeat.Add(startBeat + i);
        }
    }
    public void SetHitSample(int s1,int s2,int s3, int s4)
    {
        this.hitSample1 = s1;
        this.hitSample2 = s2;
        this.hitSample3 = s3;
        this.hitSample4 = s4;
    }

    /// <summary>
    /// Beat is 1-based, and values outside 1 to 4 are ignored; flags are only ever set here, never
    /// cleared.
    /// </summary>
    public void SetNullBeat(int beat)
    {
        switch (beat)
        {
            case 1:
                isNullBeat1 = true;
                break;
            case 2:
                isNullBeat2 = true;
                break;
            case 3:
                isNullBeat3 = true;
                break;
            case 4:
                isNullBeat4 = true;
                break;
        }
    }

    public bool Contains(int index)
    {
        return allBeat.Contains(index);
    }

    public int GetSampleDis(int showIndex, int sample)
    {
        // Offsets outside 0 to 3 keep this large value, so they read as far from any hit. Example:
        // with startBeat 10, showIndex 12 returns |hitSample3 - sample|.
        int rtNum = 1000000;
        if (showIndex == startBeat)
        {
            rtNum = hitSample1 - sample;
        }
        else if (showIndex - startBeat == 1)
        {
            rtNum = hitSample2 - sample;
        }
        else if (showIndex - startBeat == 2)
        {
            rtNum = hitSample3 - sample;
        }
        else if (showIndex - startBeat == 3)
        {
            rtNum = hitSample4 - sample;
        }

        rtNum = Mathf.Abs(rtNum);
        return rtNum;
    }

    public bool IsHitBeat(int index)
    {
        // True for any offset above 3: with startBeat 10, beats 14 and up are true and 10 to 13
        // are false.
        return index - startBeat > 3;
    }

    public bool IsEndHit(int curIndex)
    {
        // True from offset 7 onward, the last of the eight beats in allBeat.
        return curIndex - startBeat >= 7;
    }

    public int GetTipCount(int index)
    {
        // Gives the 1-based position in the section: startBeat 10 and index 12 give 3.
        return index - startBeat + 1;
    }

    public bool IsTipStep(int lastShowIndex)
    {
        // True while the next beat still falls at offset 3 or below.
        return !IsHitBeat(lastShowIndex + 1);
    }

    public bool IsOverStep(int lastShowIndex, int curShowIndex)
    {
        // Equivalent to lastShowIndex < curShowIndex + 3; startBeat plays no part.
        return lastShowIndex + 1 < curShowIndex + 4;
    }

    public bool IsNullBeat(int showIndex)
    {
        // Offsets outside 0 to 3 stay false.
        bool rt = false;
        if (showIndex == startBeat)
        {
            rt = isNullBeat1;
        }
        else if (showIndex - startBeat == 1)
        {
            rt = isNullBeat2;
        }
        else if (showIndex - startBeat == 2)
        {
            rt = isNullBeat3;
        }
        else if (showIndex - startBeat == 3)
        {
            rt = isNullBeat4;
        }
        return rt;
    }
}

[System.Serializable]
public class Section_4Rhythm
{
    //开始beat
    public int startBeat;

    public int hitEventSample;

    public Section_4Rhythm(int start)
    {
        startBeat = start;
    }

    public void SetHitSample(int sam)
    {
        hitEventSample = sam;
    }


    //是否是四拍中的第三拍
    public bool IsRightHit(int hitIndex)
    {
        // Example: with startBeat 20, only hitIndex 23 returns true.
        return hitIndex - startBeat == 3;
    }


    //与击打点的采样距离
    public int GetHitDistance(int curSample)
    {
        int rt = Mathf.Abs(hitEventSample - curSample);
        return rt;
    }

    public bool IsEndHit(int hitIndex)
    {
        // True for offset 3 and beyond, so the beat IsRightHit accepts also counts as the end.
        return hitIndex - startBeat>2;
    }
}
