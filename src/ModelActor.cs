/*
 * Static formulas for hero progression, built on a per-level table read through GetData and on
 * tunable GlobalParms values. Below level 50, attack and cost come straight from table rows. From
 * level 50 up, attack is a·e^(b·level) with coefficients chosen per 50-level band. Cost is derived
 * from the cumulative total GetSigma, so the cost of n levels is a difference of two totals. The
 * crit, combo and speed lookups clamp the level to MaxLevel.
 */
using UnityEngine;
using System;
using ZenveRix;
public class ModelActor : ModelBase<StaticActor>
{
    public const int MaxLevel = 49;

    /// <summary>
    ///  游戏公式 计算攻击
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public static double GetAtk(int level)
    {
        // GetAtkParm gives the base curve; from level 200 up, an extra multiplier b is applied.
        double a = GetAtkParm(level, true);
        double b = 1;
        if (level > 199)
        {
            // Integer division gives one step per 50 levels: level 250 gives 2 and level 350 gives
            // 4.
            int factor = (level / 50) - 3;
            float deltaA2 = GlobalParms.GetFloat("actor_dmg_deltaA2");
            int deltaVar = factor;
            // Both branches compute the triangular number factor·(factor+1)/2, so factor 4 gives
            // 10 and factor 3 gives 6. Factor 1 stays at 1.
            if (factor > 1)
            {
                if (factor % 2 == 0)
                {
                    deltaVar = (1 + factor) * factor / 2;
                }
                else
                {
                    deltaVar = factor * (factor - 1) / 2 + factor;
                }
            }
            b = Math.Pow(deltaA2, deltaVar);
        }

        return a * b;
    }

    public static double GetAtkParm(int level, bool isDouble)
    {
        int lv = level;
        double a;
        double b;
        double output;
        if (lv < 50)
        {
            // Below level 50 the table's damage column is used directly.
            output = GetData(level).GetFloat("damage");
        }
        else
        {
            if (lv < 100)
            {
                a = GlobalParms.GetFloat("actor_dmg_a1");
                b = GlobalParms.GetFloat("actor_dmg_b1");
            }
            else if (lv < 150)
            {
                a = GlobalParms.GetFloat("actor_dmg_a2");
                b = GlobalParms.GetFloat("actor_dmg_b2");
            }
            else if (lv < 200)
            {
                a = GlobalParms.GetFloat("actor_dmg_a3");
                b = GlobalParms.GetFloat("actor_dmg_b3");
            }
            else
            {
                int factor = (lv / 50) - 3;
                // From level 200 up, a grows by actor_dmg_deltaA raised to the band step. Level
                // 300, for example, uses a3 × deltaA³.
                a = Math.Pow(GlobalParms.GetFloat("actor_dmg_deltaA"), factor) * GlobalParms.GetFloat("actor_dmg_a3");
                b = GlobalParms.GetFloat("actor_dmg_nB");
            }

            // Attack grows exponentially with level inside each band: a × e^(b × lv).
            output = a * Math.Pow(Math.E, b * lv);
        }

        return output;
    }

    public static string GatAtkAdditional(int level)
    {
        // The attack gained in going from level−1 to this level, formatted through BasicValue.
        BasicValue value = new BasicValue(GetAtk(level) - GetAtk(level - 1));
        return value.ToString();
    }


    /// <summary>
    /// 当前等级升级价格
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public static double GetCost(int level)
    {
        int lv = level;
        double output;
        if (lv < 50)
        {
            output = GetData(lv).GetFloat("cost");
        }
        else if (lv % 50 == 0)
        {
            var nl = GetCost(lv - 1);
            var nr = GetCost(lv + 1);
            output = (nl + nr) / 2;
        }
        else
        {
            // The cost of one level is the difference between consecutive cumulative totals.
            output = (GetSigma(lv) - GetSigma(lv - 1));
        }
        return output;
    }

    public static double GetCost10(int level)
    {
        int lv = level;

        // The cost of the 10 levels after lv, as the difference of two cumulative totals.
        double output = (GetSigma(lv + 10) - GetSigma(lv));
        return output;
    }
    /// <summary>
    /// 100等级消耗
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public static double GetCost100(int level)
    {
        double output = (GetSigma(level + 100) - GetSigma(level));
        return output;
    }

    /// <summary>
    /// 求和公式 以0为基础等级
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public static double GetSigma(int level)
    {
        double output = 0;
        int lv = level;

        if (lv < 50)
        {
            // Below 50, the total sums the table cost rows 1 through lv, so GetSigma(0) is 0.
            for (int i = 0; i < lv; i++)
            {
                output += GetData(i + 1).GetFloat("cost");
            }
        }
        else
        {
            int posalute = lv / 50;
            // The factor drops by 0.005 per band: 0.93 for levels 50–99 and 0.925 for 100–149,
            // with 0.005 as the floor once it reaches zero.
            double factor = 0.93 - (posalute - 1) * 0.005;
            if (factor <= 0)
            {
                factor = 0.005;
            }
            double valueA;
            double valueB;
            if (lv < 100)
            {
                valueA = GlobalParms.GetFloat("actor_cost_a1");
                valueB = GlobalParms.GetFloat("actor_cost_b1");
            }
            else if (level < 150)
            {
                valueA = GlobalParms.GetFloat("actor_cost_a2");
                valueB = GlobalParms.GetFloat("actor_cost_b2");
            }
            else if (lv < 200)
            {
                valueA = GlobalParms.GetFloat("actor_cost_a3");
                valueB = GlobalParms.GetFloat("actor_cost_b3");
            }
            else
            {
                valueA = GlobalParms.GetFloat("actor_cost_deltaA") * ((lv / 50) - 3) + GlobalParms.GetFloat("actor_cost_a3");
                // From level 200 up, valueA rises and valueB falls with each 50-level band.
                valueB = 1.1375 - GlobalParms.GetFloat("actor_cost_deltaB") * (lv / 50);
            }

            // exp(A·ln(atk) + B)·factor equals atk^A · e^B · factor, so the cumulative cost
            // follows the base attack as a power law.
            output = Math.Pow(Math.E, valueA * Math.Log(GetAtkParm(lv, true)) + valueB) * factor;


        }
        return output;
    }


    public static float GetCrit(int level)
    {
        if (level > MaxLevel)
        {
            level = MaxLevel;
        }
        return GetData(level).GetFloat("critical");
    }

    public static float GetCritPower(int level)
    {
        if (level > MaxLevel)
        {
            level = MaxLevel;
        }

        return GetData(level).GetFloat("critipower");
    }

    public static float GetCombo(int level)
    {
        if (level > MaxLevel)
        {
            level = MaxLevel;
        }
        return GetData(level).GetFloat("combo");
    }

    public static float GetComboPower(int level)
    {
        if (level > MaxLevel)
        {
            level = MaxLevel;
        }

        return GetData(level).GetFloat("combopower");
    }

    public static float GetAutoSpeed(int level)
    {
        if (level > MaxLevel)
        {
            level = MaxLevel;
        }

        float speed = GetData(level).GetFloat("speed");
        // A nonzero buff shortens the table interval: a buff of 0.25 turns 2.0 seconds into 1.6.
        float buffParm = BuffModelManager.GetValue(BuffType.主角攻击速度);
        if (buffParm != 0)
        {
            speed /= 1 + buffParm;
        }

        return speed;
    }

}
