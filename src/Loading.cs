/*
 * Boot screen that activates the Android-specific object on Awake and then, from a coroutine
 * started in Start, begins loading the UserLogin scene asynchronously. Update and Finished hold no
 * behaviour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{
    public GameObject goLC;
    public GameObject goLCAndroid;
    
    void Awake()
    {
        goLCAndroid.SetActive(true);
    }
 
     void Start()
     {
        StartCoroutine(Load());
     }
     IEnumerator Load()
     {
        // With default settings the loaded scene replaces this one and activates once loading
        // completes.
        AsyncOperation s = SceneManager.LoadSceneAsync("UserLogin");

        while (s.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
     }

    void Update()
    {

    }

    public void Finished()
    {
    }

    #region 开发者工具
	public void KMDebug() { Debug.Log(" ---------KMDebug----------", gameObject); }
	public void KMEditor() { Debug.Log(" ---------KMEditor----------", gameObject); }
    # endregion
}
