/*
 * Table of time multipliers applied to a floor's base reborn reward.
 */
using UnityEngine;

public class StaticRebornFloor : StaticJson<StaticRebornFloor>
{
}

public class ModelRebornFloor : ModelBase<StaticRebornFloor>
{
    public float time
    {
        get { return GetFloat("time"); }
    }
}
