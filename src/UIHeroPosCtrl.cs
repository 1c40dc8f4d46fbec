/*
 * Places a UI marker at the world point named HeroPos and, until the Restart guide flow is
 * finished, keeps it following the main camera at its initial offset. Once the flow is finished,
 * either at setup or on a later guide step, the FSM is enabled and this component disables itself,
 * which stops the following.
 */
using UnityEngine;
using ZenveRix;

public class UIHeroPosCtrl : MonoBehaviour {
    [SerializeField]
    private PlayMakerFSM fsm;
    bool isInit;
    bool isEnableFsm;

    Transform follow;
    Vector3 startPos;
	void Start ()
    {
        // Setup is delayed by 0.1 s, and Update does nothing until isInit is set.
        Invoke("InvokeStart", 0.1f);
    }

    void InvokeStart()
    {
        isEnableFsm = LocalInt<GuideData, ED_Guide>.instance.IsFinishFlow(ED_Guide.Restart);
        fsm.enabled = isEnableFsm;
        follow = Camera.main.transform;
        Vector3 vec = ZenveRix.UIWorldPos.Get("HeroPos").WorldPos;
        vec.z = transform.position.z;
        transform.position = vec;
        // Offset from marker to camera; e.g. camera (5,0,-10) and marker (2,1,0) give (3,-1,-10).
        startPos = follow.position - transform.position;

        if (!isEnableFsm)
        {
            GuideManager.eventOnBaseStep += Check;
        } else
        {
            enabled = false;
        }

        isInit = true;
    }

    void Check(ED_Guide e)
    {
        isEnableFsm = LocalInt<GuideData, ED_Guide>.instance.IsFinishFlow(ED_Guide.Restart);
        if (isEnableFsm)
        {
            fsm.enabled = isEnableFsm;
            // Unsubscribes on completion so later guide steps no longer run this check.
            GuideManager.eventOnBaseStep -= Check;
            enabled = false;
        }
    }
    
    void Update () {
        // 技能想显示在主角简的右面中间，新手教导结束后，相机会移到主角面前，
        if (isInit && !isEnableFsm)
        {
            // With the camera moved to (8,0,-10), the example offset puts the marker at (5,1,0); z
            // is then forced to 0.
            Vector3 vec = follow.position - startPos;
            vec.z = 0;
            transform.position = vec;
        }
    }

    // 开发者工具 
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }
    
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
