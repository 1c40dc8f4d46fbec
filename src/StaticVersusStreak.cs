/*
 * Maps a win streak to bonus flowers and a bonus coin fraction, capped at a streak of 5.
 */
using UnityEngine;

public class StaticVersusStreak : StaticJson<StaticVersusStreak>
{
    public int GetAddFlower(int winSteak)
    {
        // Streaks above 5 read record 5, and streaks below 1 give no bonus.
        if(winSteak > 5)
        {
            winSteak = 5;
        }
        if(winSteak < 1)
        {
            return 0;
        }

        return GetInt(winSteak, "addFlower");
    }

    //返回的是一个百分比
    public float GetAddCoin(int winSteak)
    {
        if (winSteak > 5)
        {
            winSteak = 5;
        }
        if (winSteak < 1)
        {
            return 0;
        }
        // Stored as a whole percent; 20 becomes 0.2.
        float res = GetInt(winSteak, "addcoin") / 100f;
        return res;
    }
}
