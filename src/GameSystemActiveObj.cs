/*
 * Shows goLock or goUnlock depending on whether the game system named by ed_Listener is open. It
 * checks once on Start and again whenever the shared LocalInt store reports a change for that same
 * key.
 */
using UnityEngine;

public class GameSystemActiveObj : MonoBehaviour
{
    [SerializeField]
    ED_GameSystem ed_Listener;

    [SerializeField]
    GameObject goLock;

    [SerializeField]
    GameObject goUnlock;

    // Use this for initialization
    void Start()
    {
        ZenveRix.LocalInt<GameSystemData, ED_GameSystem>.eventOnValue += EventOnValue;
        SetObjActive();
    }

    private void OnDestroy()
    {
        // The event is static, so a subscription left in place would keep calling into this
        // destroyed object.
        ZenveRix.LocalInt<GameSystemData, ED_GameSystem>.eventOnValue -= EventOnValue;
    }

    void EventOnValue(ED_GameSystem e, int value)
    {
        if (e == ed_Listener)
        {
            SetObjActive();
        }
    }

    void SetObjActive()
    {
        bool isOpen = ZenveRix.LocalInt<GameSystemData, ED_GameSystem>.instance.IsOpen(ed_Listener);
        // Either object may be unassigned. An open system shows goUnlock and hides goLock, and a
        // closed one does the reverse.
        if (goLock)
        {
            goLock.SetActive(!isOpen);
        }
        if (goUnlock)
        {
            goUnlock.SetActive(isOpen);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    //===================GM=====================
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
