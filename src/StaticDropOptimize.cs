/*
 * Empty table type; ModelDropBox reads its rare column for rows 1 to 4.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenveRix;

public class StaticDropOptimize : StaticJson<StaticDropOptimize>
{
}
