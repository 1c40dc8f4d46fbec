/*
 * Cycles a text through loadStrs, advancing one entry every frame-count frames and wrapping back
 * to the first.
 */
using UnityEngine;
using UnityEngine.UI;


public class UILoadEff : MonoBehaviour {
    [SerializeField]
    private Text txtLoad;
    [SerializeField]
    private string[] loadStrs;

    int index;

    [SerializeField]
    private int frame = 20;

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        // With frame at 20, the text changes on frames 20, 40, 60 and so on, and the first change
        // shows entry 1 rather than entry 0.
        if (Time.frameCount % frame == 0)
        {

            ++index;
            if(index >= loadStrs.Length)
            {
                index = 0;
            }
            txtLoad.text = loadStrs[index];
        }
	}
}
