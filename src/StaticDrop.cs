/*
 * Empty table type; ModelDrop reads its rows through the StaticJson base.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenveRix;

public class StaticDrop : StaticJson<StaticDrop>
{
}
