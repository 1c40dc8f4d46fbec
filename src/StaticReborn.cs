/*
 * Table of reborn rows with init and time columns; RebornData reads row 2 for level coins and rows
 * from 3 on for floors.
 */
using UnityEngine;

public class StaticReborn : StaticJson<StaticReborn>
{
}

public class ModelReborn : ModelBase <StaticReborn>
{
    public float initValue
    {
        get { return GetFloat("init"); }
    }
    public float time
    {
        get { return GetFloat("time"); }
    }
}
