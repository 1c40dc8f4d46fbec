/*
 * Holds serialized dancer clips and materials plus gray materials, and answers lookups by name,
 * random picks and a cycling sequence. OnInit keeps the object alive across scene loads.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenveRix;

public class ResManager : ResourcesInstance<ResManager>
{
    [SerializeField]
    private AnimationClip[] dancerAnims;
    [SerializeField]
    private Material[] materials;
    public Material spriteGrayMat;
    public Material uiGrayMat;

    /// <summary>
    /// Starts at -1 so the first GetNextClip call returns index 0.
    /// </summary>
    private int curIndex = -1;

	// Use this for initialization
	void Start ()
    {
	
	}

    protected override void OnInit()
    {
        DontDestroyOnLoad(gameObject);
    }

    public AnimationClip[] GetAllDancerAnims() {
        return dancerAnims;
    }

    public AnimationClip GetDancerAnim(string clipName) {
        AnimationClip clip = null;
        for (int i = 0; i < dancerAnims.Length; i++)
        {
            // Null entries are skipped; the first clip with a matching name wins, and null is
            // returned when none matches.
            if (dancerAnims[i] != null && dancerAnims[i].name == clipName) {
                clip = dancerAnims[i];
                break;
            }
        }
        return clip;
    }

    public AnimationClip GetDancerAnimRandom(AnimationClip removeClip = null) {
        if (removeClip == null)
        {
            return dancerAnims[Random.Range(0, dancerAnims.Length)];
        }
        else {
            List<AnimationClip> listAnim = new List<AnimationClip>();
            KMTools.AddRange(listAnim, dancerAnims);
            // Works on a copy so the serialized array is untouched; only the first occurrence of
            // removeClip is excluded.
            if (listAnim.Contains(removeClip)) {
                listAnim.Remove(removeClip);
            }
            return listAnim[Random.Range(0, listAnim.Count)];
        }
    }

    public AnimationClip GetNextClip(AnimationClip cur) {
        // Wraps to 0 after the last clip, e.g. with 3 clips successive calls return indexes 0, 1,
        // 2, 0; the cur argument does not affect the result.
        curIndex += 1;
        if (curIndex >= dancerAnims.Length) {
            curIndex = 0;
        }
        return dancerAnims[curIndex];
    }

    public Material GetDancerMaterial(string name) {
        for (int i = 0; i < materials.Length; i++)
        {
            if (materials[i] && materials[i].name == name) {
                return materials[i];
            }
        }
        return null;
    }

    public Material GetDancerMatRandom() {
        return materials[Random.Range(0, materials.Length)];
    }

    /**************/
    // 标准菜单 //
    /********/
    #region KMDebug
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }
    #endregion

    #region KMEditor
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
    #endregion

}
