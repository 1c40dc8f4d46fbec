/*
 * Shows or hides one target object as the battle flow moves between dance and non-dance phases. It
 * listens to BattleFlow's flow-enter event from Start until OnDestroy. With defActive false the
 * rule is inverted, so the target is visible outside dance phases instead.
 */
using UnityEngine;
using UnityEngine.Events;

//=================================================================================================
// 打歌阶段进出事件
//=================================================================================================
public class BF_OnDance : MonoBehaviour
{
    [SerializeField] private GameObject go;

    [SerializeField] bool defActive = true;

    void Start()
    {
        BattleFlow.eventOnFlowEnter += OnFlowEnter;
    }

    private void OnFlowEnter(BattleFlowType tp)
    {
        // The decision comes from BattleFlow.IsDancerFlow, not from the passed flow type.
        bool newActive = BattleFlow.IsDancerFlow();
        if (!defActive) { newActive = !newActive; }
        // SetActive is called only on an actual change, and a missing target is skipped.
        if (go && go.activeSelf != newActive)
        {
            go.SetActive(newActive);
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
