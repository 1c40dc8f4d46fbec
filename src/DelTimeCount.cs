/// <summary>
/// Callback that receives a current time and a total time, both as floats.
/// </summary>
public delegate void DelTimeCount(float curTime, float sumTime);
