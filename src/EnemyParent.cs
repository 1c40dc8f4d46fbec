/*
 * Singleton scene object under which EnemyManager creates its enemy.
 */
using UnityEngine;

public class EnemyParent : Singleton<EnemyParent>
{
}
