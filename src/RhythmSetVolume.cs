/*
 * Keeps an AudioSource's volume equal to RhythmManager.volume, applying it once in Start and again
 * on every eventOnVolume change.
 */
using UnityEngine;

public class RhythmSetVolume : MonoBehaviour
{
    [SerializeField] private AudioSource aSource;

	// Use this for initialization
	void Start () {
        if (aSource)
        {
            RhythmManager.eventOnVolume += OnVolume;
            OnVolume(RhythmManager.volume);

        }
	}

    void OnDestroy()
    {
        // Unsubscribes even when Start never subscribed, which is a no-op for a C# delegate.
        RhythmManager.eventOnVolume -= OnVolume;  
    }

    void OnVolume(float f)
    {
        aSource.volume = f;
    }

	// Update is called once per frame
	void Update () {
	}

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
