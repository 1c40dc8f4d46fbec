/*
 * Holds the rhythm UI's four sub-panels and exposes itself through a static instance set in Awake.
 */
using UnityEngine;

public class UIRhyPanel : MonoBehaviour {

    [SerializeField]
    private UIRhyFourBeatPanel pnlFour;
    [SerializeField]
    private UIRhyQtePanel pnlQte;
    [SerializeField]
    private UIRhyQteJoinPanel pnlJoin;
    [SerializeField]
    private UIRhySwipeQtePanel pnlSwipe;
    public static UIRhyPanel instance;

    private void Awake() {
        instance = this;
    }

    void Start () {
	
	}

    /// <summary>
    /// Resets all four sub-panels.
    /// </summary>
    public void Reset() {
        pnlFour.Reset();
        pnlQte.Reset();
        pnlJoin.Reset();
        pnlSwipe.Reset();
    }

    #region 空函数 - - -

    public void KMDebug() {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }

    #endregion

}
