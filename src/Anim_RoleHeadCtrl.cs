/*
 * Switches which hair and expression renderers are visible by numeric id, and points the face and
 * hair sort-order components at a given bone.
 */
using ZenveRix;
using UnityEngine;
using Anima2D;

public class Anim_RoleHeadCtrl : MonoBehaviour
{
    [System.Serializable]
    public class Id_Sprite
    {
        public int id;
        public MeshRenderer ren;
    }

    public int id;

    [SerializeField]
    private Anim2D_AutoOrder orderFace;
    [SerializeField]
    private Anim2D_AutoOrder orderHair;

    [SerializeField]
    private Id_Sprite[] hairs;

    [SerializeField]
    private Id_Sprite[] emos;

    void Start()
    {
    }

    public void SetHair(int id)
    {
        for (int i = 0; i < hairs.Length; i++)
        {
            // Each entry is enabled exactly when its id matches, so an id with no match hides all
            // hair; SetEmoji applies the same rule to expressions.
            hairs [i].ren.enabled = hairs[i].id == id;
        }
    }

    public void SetEmoji(int id)
    {
        for (int i = 0; i < emos.Length; i++)
        {
            var v = emos [i];
            bool isEnable = v.id == id;
            v.ren.enabled = isEnable;
        }
    }

    public void SetTargetBone(Transform t)
    {
        // Either sort-order component may be unassigned; only those present get the bone.
        if (orderFace)
        {
            orderFace.SetBone (t);
        }
        if (orderHair)
        {
            orderHair.SetBone (t);
        }
    }

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------",gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------",gameObject);
    }
}
