/*
 * Static flower counter: Refresh activates only the UIPvpFlowerInfo panel whose slot count equals
 * sumCount and has it show curCount flowers. It deactivates the rest, and if no panel matches, all
 * are hidden.
 */
using UnityEngine;
using System;

public class UIPvpFlowerCtrl : MonoBehaviour
{


 

	[SerializeField]
    Infos[] infos;

	void Start ()
    {
	
	}
	public void Refresh(int sumCount, int curCount)
    {
        for (int i = 0; i < infos.Length; i++)
        {
            var item = infos[i];
            if (item.count == sumCount)
            {
                item.info.gameObject.SetActive(true);
                item.info.Refresh(curCount);
            }
            else
            {
                item.info.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Serializable so the count-to-panel pairs can be set in the inspector.
    /// </summary>
    [Serializable]
    public class Infos
    {
        public int count;
        public UIPvpFlowerInfo info;


    }


    #region 01.zenverix
    public void KMDebug()
    {
        Debug.Log(
            " ---------" + "KMDebug" + "----------"
            , gameObject);


    }
    public void KMEditor()
    {
        Debug.Log(
            " ---------" + "KMEditor" + "----------"
            , gameObject);


    }
    #endregion
}
