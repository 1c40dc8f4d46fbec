/*
 * Provides context-menu test commands on an object that persists across scene loads. LoadData
 * makes sure UserDataManager and UserLoginManager exist on this object, clears local data and then
 * calls KMLogin. The other two commands load the TestLoad or Game scene directly.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Test_LoadScene : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
        // Persisting this object keeps any managers added to it alive through scene changes.
        DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update ()
    {
 	
	}

    UserDataManager uData { get { return UserDataManager.instance; } }

    UserLoginManager uLogin { get { return UserLoginManager.instance; } }

     [ContextMenu("从网络端拉取数据并加载")]
    public void LoadData()
    {
        StartCoroutine(LoadDataAndToGame());
    }

    IEnumerator LoadDataAndToGame()
    {
        if (uData == null)
        {
            gameObject.AddComponent<UserDataManager>();
        }

        if (uLogin == null)
        {
            gameObject.AddComponent<UserLoginManager>();
        }

        // Waits frame by frame until both instance properties are non-null before using them.
        while (uData == null || uLogin == null)
        {
            yield return null;
        }
        

        // Clearing runs only after both managers exist, because ClearLocalData resets state on
        // UserLoginManager and UserDataManager.
        ClearData.ClearLocalData();       
        Debug.Log("数据清除完毕");
        uLogin.KMLogin();
    }

     [ContextMenu("加载TestNull场景")]
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
        SceneManager.LoadScene("TestLoad");
    }
    [ContextMenu("加载Game场景")]
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
        SceneManager.LoadScene("Game");
    }
}
