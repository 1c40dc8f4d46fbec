/*
 * Switches the camera between its normal position and a dance view whenever BattleFlow enters a
 * new flow. Entering a dance flow from a non-dance flow saves the current position; leaving the
 * dance flows puts the camera back there. lastTp remembers the previous flow type so both
 * transitions can be detected.
 */
using UnityEngine;
using ZenveRix;

public class CamMoveByFlow : MonoBehaviour
{

    /// <summary>
    /// Backs lastNormalPos. Awake seeds it with the scene position, so leaving a dance flow
    /// restores a valid point even if none was saved.
    /// </summary>
    [SerializeField]
    [DisableEdit]
    private Vector3 mLastPos;
    Vector3 lastNormalPos
    {
        get
        {
            return mLastPos;
        }
        set
        {
            mLastPos = value;
        }
    }
    Vector3 DancePos
    {
        get
        {
            // Train and handbook dances use the TrainDanceView position; other flow types use
            // PVPViewCtrl's.
            Vector3 v = PVPViewCtrl.instance.transform.position;
            if (lastTp == BattleFlowType.DancerTrain ||
                lastTp == BattleFlowType.DancerHandBook)
            {
                v = TrainDanceView.instance.transform.position;
            }

            return v;
        }
    }
    void Awake()
    {
        lastNormalPos = transform.position;
    }

    void Start()
    {
        BattleFlow.eventOnFlowEnter += OnFlowEnter;
    }
    void OnDestroy()
    {
        BattleFlow.eventOnFlowEnter -= OnFlowEnter;
    }

    BattleFlowType lastTp;
    void OnFlowEnter(BattleFlowType tp)
    {
        switch (tp)
        {
            case BattleFlowType.DancerBattle:
            case BattleFlowType.DancerTrain:
            case BattleFlowType.DancerHandBook:

                // Only the change from a non-dance flow into a dance flow saves the position, so
                // moving between dance flows keeps the normal position; each dance flow moves the
                // camera to its own view.
                if (lastTp != BattleFlowType.DancerBattle &&
                    lastTp != BattleFlowType.DancerTrain &&
                    lastTp != BattleFlowType.DancerHandBook)
                {
                    lastNormalPos = transform.position;
                }
                // lastTp is set before DancePos is read, so the view is chosen by the flow being
                // entered.
                lastTp = tp;
                transform.position = DancePos;
                break;

            default:

                // The position is restored only when coming out of a dance flow; a switch between
                // two non-dance flows leaves the camera alone.
                if (lastTp == BattleFlowType.DancerBattle ||
                    lastTp == BattleFlowType.DancerTrain ||
                    lastTp == BattleFlowType.DancerHandBook)
                {
                    transform.position = lastNormalPos;
                }
                lastTp = tp;
                break;
        }
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
