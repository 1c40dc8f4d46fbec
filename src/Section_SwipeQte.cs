/*
 * Four-beat swipe section in which one random beat is the swipe, another beat may be left empty,
 * and angles are checked against a fixed limit.
 */
using ZenveRix;
using System.Collections.Generic;
using UnityEngine;
using SonicBloom.Koreo;
using System;
using System.Linq;

public class Section_SwipeQte : Section_HitQte
{

    const float AngelMax = 30f;

    public Section_SwipeQte(int start) : base(start)
    {
        Init(start);

    }
    public int param { get; private set; }

    public void SetParam(int param)
    {
        List<int> list = new List<int>() { 1, 2, 3, 4 };

        int p = list[UnityEngine.Random.Range(0, list.Count)];

        this.param = p;

        // Here param is the argument, not the property: 0 leaves every beat filled, and any other
        // value empties one of the three remaining beats.
        if (param != 0)
        {

            list.Remove(p);

            int empty = list[UnityEngine.Random.Range(0, list.Count)];


            switch (empty)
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
     

    }


    public bool IsInAngel(float angel)
    {

        return angel <= AngelMax;
    }

    public bool IsSwipe(int showIndex)
    {
        // param is 1-based: with startBeat 12 and param 3, beat 14 is the swipe.
        return (showIndex - startBeat + 1 == param);
    }
}
