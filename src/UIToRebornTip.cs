/*
 * Enables a hint animation on each enable, but only when the reborn level is above 2 and the
 * hero's level allows a reborn.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIToRebornTip : MonoBehaviour
{
    #region
    [SerializeField]Animator anim;
    #endregion
    // Use this for initialization
    void Start()
    {
        
    }
    private void OnEnable()
    {
        bool show = false;
        int lv = Singleton<RebornManager>.instance.GetRebornLevel();
        if(lv>2)
        {
            if(Singleton<RebornManager>.instance.CanRebornByHeroLevel())
            {
                show = true;
            }
        }
        // The animator is switched off whenever either condition fails, so it only stops or starts
        // at the next enable.
        anim.enabled = show;
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    #region gm
    public void KMDebug()
    {
        Debug.Log( " ---------KMDebug----------", this.gameObject );
    }
    public void KMEditor()
    {
        Debug.Log( " ---------KMEditor----------", this.gameObject );
    }
#endregion
}
