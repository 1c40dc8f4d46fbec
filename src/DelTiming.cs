/// <summary>
/// Callback that receives a single float argument named second, with no return value.
/// </summary>
public delegate void DelTiming(float second);
