/*
 * Logs marker messages tagged with its GameObject; KMDebug is reachable from the Inspector context
 * menu, KMEditor only by direct call.
 */
using UnityEngine;
using LeanCloud;

public class AV_Tools : MonoBehaviour
{

    public AV_Tools()
    {
    }

    // Use this for initialization
	private void Start () {
       
	}
	[ContextMenu("保存用户信息")]
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", this.gameObject);
	}


    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", this.gameObject);
    }
}
