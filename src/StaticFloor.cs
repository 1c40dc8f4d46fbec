/// <summary>
/// Static floor table whose allID list FloorData uses to create and pair floors.
/// </summary>
public class StaticFloor : StaticJson<StaticFloor>
{
}
