/*
 * Makes the attached Button load the scene named by sceneName when it is clicked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace TapticPlugin{
    [RequireComponent(typeof(Button))]
    public class SceneLoadButton : MonoBehaviour {

        public string sceneName;

    	void OnEnable()
    	{
            Button button = GetComponent<Button>();
            button.onClick.AddListener(LoadScene);
    	}

        void OnDisable()
        {
            Button button = GetComponent<Button>();
            // Removing the listener on disable keeps repeated enables from adding it more than
            // once.
            button.onClick.RemoveListener(LoadScene);
        }

        void LoadScene()
        {
            SceneManager.LoadScene(sceneName);
        }
    }
}
