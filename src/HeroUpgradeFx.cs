/*
 * Replays an upgrade effect object from anywhere through the static PlayFx; the most recent Awake
 * owns the instance.
 */
using UnityEngine;

public class HeroUpgradeFx : MonoBehaviour
{
    [SerializeField]
    private GameObject efPar;
    static HeroUpgradeFx instance;
	void Awake ()
    {
        instance = this;
    }
	void Start () {
		
	}

    void Play()
    {
        if (efPar)
        {
            // Turning the object off and then on re-enables it, restarting anything that starts on
            // enable.
            efPar.SetActive(false);
            efPar.SetActive(true);
        }
    }

    public static void PlayFx()
    {
        // Does nothing when no instance has woken or it has been destroyed.
        if (instance)
            instance.Play();
    }

    // 开发者工具 
    public void KMDebug()
	{
		Debug.Log(" ---------KMDebug----------", gameObject);
	}
	
	public void KMEditor()
	{
		Debug.Log(" ---------KMEditor----------", gameObject);
	}
}
