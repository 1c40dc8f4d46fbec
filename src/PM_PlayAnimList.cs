/*
 * Plays a clip on a random subset of Animation components drawn without replacement from a
 * serialized list. Start copies listAnim into hasList; each draw moves an Animation from hasList
 * to alreadyList, and nothing in this class moves it back, so each one can be picked only once.
 */
using UnityEngine;
using System.Collections.Generic;

public class PM_PlayAnimList : MonoBehaviour
{
    public AnimationClip[] clips;
    [SerializeField]
    private List<Animation> listAnim = new List<Animation>();
    private List<Animation> hasList = new List<Animation>();
    private List<Animation> alreadyList = new List<Animation>();
    
	// Use this for initialization
	void Start ()
    {
        KMTools.AddRange(hasList, listAnim);
	}
	
    public void PlayAnim(string name, int count) {
        List<Animation> list = GetList(count);
        AnimationClip clip = null;
        // Looks the clip up by name in clips; when none matches, Play(name) relies on a clip
        // already on the Animation.
        for (int i = 0; i < clips.Length; i++)
        {
            AnimationClip c = clips[i];
            if (c.name == name)
            {
                clip = c;
                break;
            }
        }
        for (int i = 0; i < list.Count; i++)
        {
            Animation anim = list[i];
            if (clip != null)
            {
                anim.clip = clip;
                // Adds the clip under its own name only when that name is absent, so repeated
                // plays do not register it twice.
                if (anim.GetClip(name) == null)
                {
                    anim.AddClip(clip, clip.name);
                }
                anim.Play();
            }
            else
            {
                anim.Play(name);
            }
        }
    }

    List<Animation> GetList(int count) {
        List<Animation> list = new List<Animation>();
        // Returns fewer than count when the pool runs out, and an empty list when count is 0 or
        // less.
        for (; count > 0; count--)
        {
            if (hasList.Count == 0)
            {
                break;
            }
            Animation anim = hasList[Random.Range(0, hasList.Count)];
            hasList.Remove(anim);
            alreadyList.Add(anim);
            list.Add(anim);
        }
        return list;
    }

    public void StopAll() {
        for (int i = 0; i < listAnim.Count; i++)
        {
            listAnim[i].Stop();
        }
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
