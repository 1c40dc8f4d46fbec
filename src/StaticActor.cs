/*
 * Declares the actor table on StaticJson with no data handling of its own.
 */
using UnityEngine;

public class StaticActor : StaticJson<StaticActor>
{

}
