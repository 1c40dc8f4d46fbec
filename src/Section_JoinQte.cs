/*
 * Describes a four-beat join QTE section starting at startBeat. It keeps a tip sample for each
 * beat next to the inherited hit samples. For a beat it gives a window by offset: that beat's
 * sample is the start and the next beat's sample is the end. SetParam chooses which beats are
 * joined, and the query methods test a beat index against those spans.
 */
using ZenveRix;
using UnityEngine;

using SonicBloom.Koreo;
using System;

public class Section_JoinQte : Section_HitQte
{

    public Section_JoinQte(int start) : base(start)
    {
        Init(start);

    }


    public int tipSample01 { get; private set; }
    public int tipSample02 { get; private set; }
    public int tipSample03 { get; private set; }
    public int tipSample04 { get; private set; }

    public int join01 { get; private set; }
    public int joinEnd01 { get; private set; }

    public int join02 { get; private set; }
    public int joinEnd02 { get; private set; }

    public void SetTipSample(int s1, int s2, int s3, int s4)
    {
        tipSample01 = s1;
        tipSample02 = s2;
        tipSample03 = s3;
        tipSample04 = s4;
    }

    /// <summary>
    /// Offsets 0–3 map to the four samples and any other offset returns 0; for startBeat 10 and
    /// showIndex 11 the tip window runs from tipSample02 to tipSample03.
    /// </summary>
    public int GetTipSamMin(int showIndex)
    {
        int sample = 0;

        switch (showIndex - startBeat)
        {
            case 0:
                sample = tipSample01;
                break;

            case 1:
                sample = tipSample02;
                break;

            case 2:
                sample = tipSample03;
                break;

            case 3:
                sample = tipSample04;
                break;
        }

        return sample;
    }

    /// <summary>
    /// The window end is the next beat's sample; the fourth beat has no next one, so offset 3 logs
    /// an error and returns the default 1. GetHitSamMax works the same way with the hit samples.
    /// </summary>
    public int GetTipSamMax(int showIndex)
    {
        int sample = 1;

        switch (showIndex - startBeat)
        {
            case 0:
                sample = tipSample02;
                break;

            case 1:
                sample = tipSample03;
                break;

            case 2:
                sample = tipSample04;
                break;
            case 3:
                Debug.LogError("Get sample is error!!!");
                break;
        }

        return sample;
    }


    public int GetHitSamMin(int showIndex)
    {
        int sample = 0;

        switch (showIndex - startBeat)
        {
            case 0:
                sample = hitSample1;
                break;

            case 1:
                sample = hitSample2;
                break;

            case 2:
                sample = hitSample3;
                break;

            case 3:
                sample = hitSample4;
                break;
        }

        return sample;
    }

    public int GetHitSamMax(int showIndex)
    {
        int sample = 1;

        switch (showIndex - startBeat)
        {
            case 0:
                sample = hitSample2;
                break;

            case 1:
                sample = hitSample3;
                break;

            case 2:
                sample = hitSample4;
                break;
            case 3:
                Debug.LogError("Get sample is error!!!");
                break;
        }

        return sample;
    }


    public void SetParam(int count)
    {
        // -5 stops the second span from matching any beat index when only one span is set.
        join02 = -5;
        joinEnd02 = -5;

        // count 1: a one-beat span starting at startBeat+0..2 (integer Random.Range excludes 3);
        // 2: two spans, startBeat→+1 and +2→+3; 3: a two-beat span from startBeat or +1; any other
        // count: startBeat→+3.
        if (count == 1)
        {
            join01 = UnityEngine.Random.Range(0, 3) + startBeat;
            joinEnd01 = join01 + 1;
        }
        else if (count == 2)
        {
            join01 = startBeat;
            join02 = startBeat + 2;

            joinEnd01 = join01 + 1;
            joinEnd02 = join02 + 1;
        }
        else if (count == 3)
        {
            join01 = UnityEngine.Random.Range(0, 2) + startBeat;
            joinEnd01 = join01 + 2;
        }
        else
        {
            join01 = startBeat;
            joinEnd01 = join01 + 3;
        }
    }

    public bool IsJoinStart(int showIndex)
    {
        return (showIndex == join01 || showIndex == join02);
    }

    public int JoinCount(int showIndex)
    {
        if (IsJoinStart(showIndex))
        {
            if (showIndex == join01)
            {
                // The first start returns its span length; the second span always lasts one beat.
                return (joinEnd01 - showIndex);
            }
            else
            {
                return 1;
            }
        }


        return 0;
    }

    public bool IsJoinEnd(int showIndex)
    {
        return (showIndex == joinEnd01 || showIndex == joinEnd02);
    }

    public bool IsJoin(int showIndex)
    {
        // The start beat itself is excluded: with join01 5 and joinEnd01 7, beats 6 and 7 count as
        // joined.
        bool isJoin = (showIndex > join01 && showIndex <= joinEnd01) || (showIndex > join02 && showIndex <= joinEnd02);

        return isJoin;
    }
}
