/*
 * Keeps a target object active only while the battle flow is in one configured BattleFlowType, or
 * only outside it when defActive is false. It raises onActive or onDeactive when that switch
 * happens. It listens to BattleFlow's flow-enter event between Start and OnDestroy, so flow
 * changes before Start are not seen.
 */
using UnityEngine;
using UnityEngine.Events;

//=================================================================================================
// 战斗流程状态事件
//=================================================================================================
public class BF_OnState : MonoBehaviour
{
    [SerializeField] private GameObject go;
    [SerializeField] private BattleFlowType bfType;

    public UnityEvent onActive;
    public UnityEvent onDeactive;

    [SerializeField]
    bool defActive = true;

    void Start()
    {
        BattleFlow.eventOnFlowEnter += OnFlowEnter;
    }

    private void OnFlowEnter(BattleFlowType tp)
    {
        // E.g. with bfType set to one flow and defActive false, entering that flow yields false
        // and entering any other flow yields true.
        bool newActive = tp == bfType;
        if (!defActive) { newActive = !newActive; }
        // The UnityEvents fire only on a real change of the target's state; with no target
        // assigned, neither event fires.
        if (go && go.activeSelf != newActive)
        {
            go.SetActive(newActive);
            if (newActive)
            {
                if (onActive != null) onActive.Invoke();
            } 
            else
            {
                if (onDeactive != null) onDeactive.Invoke();
            }
        }
    }

    void OnDestroy()
    {
        BattleFlow.eventOnFlowEnter -= OnFlowEnter;
    }

    void Update()
    {

    }

    //=================================================================================================
    // 测试用
    //=================================================================================================
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", this.gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", this.gameObject);
    }
}
