/*
 * Plays the order-finished animation when the current enemy dies and the reset animation when a
 * new enemy is created. It listens to the enemy manager's static events from Start until
 * OnDestroy.
 */
using UnityEngine;

/// <summary>
/// 控制 顾客完成动画
/// </summary>
public class UIStageFinishAnim : MonoBehaviour
{
    [SerializeField] Animation anim;

    #region MonoBehaviour
    void Start()
    {
        EnemyManager.eventOnCurEnemyDead += OnEnemyDead;
        EnemyManager.eventOnCreateEnemy += OnEnemyCreate;
    }

    void OnDestroy()
    {
        EnemyManager.eventOnCurEnemyDead -= OnEnemyDead;
        EnemyManager.eventOnCreateEnemy -= OnEnemyCreate;
    }

    void Update()
    {

    }
    #endregion

    void OnEnemyDead(EnemyBase eb)
    {
        // Playback is skipped while the object is inactive, so a hidden panel does not animate.
        if(gameObject.activeSelf)
        {
            anim.Play("Order@Finish");
        }
    }

    void OnEnemyCreate(EnemyBase eb)
    {
        if (gameObject.activeSelf)
        {
            anim.Play("Order@Reset");
        }
    }

    #region editor
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
    #endregion
}
