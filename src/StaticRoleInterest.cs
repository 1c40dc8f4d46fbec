/*
 * Static JSON table type that declares no members of its own.
 */
using UnityEngine;
using ZenveRix;

public class StaticRoleInterest : StaticJson<StaticRoleInterest> 
{


}
