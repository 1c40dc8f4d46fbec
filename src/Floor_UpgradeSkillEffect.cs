/*
 * Plays a short text flash when a floor skill unlocks. Play sets both text meshes, starts the
 * Animation and starts the PlayColor coroutine. PlayColor fades both texts in over time01, holds
 * for waitTime while Update pulses the first text between its starting colour and splashCol, then
 * fades both out over time10. Calling Play during a run resets it first, and disabling the object
 * leaves both texts transparent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Floor_UpgradeSkillEffect : MonoBehaviour {

    [SerializeField]
    private TextMesh textMesh;
    [SerializeField]
    private TextMesh textMesh02;
    
    [SerializeField]
    private float time01 = 0.5f;
    [SerializeField]
    private float waitTime = 1f;
    [SerializeField]
    private float time10 = 0.5f;

    [SerializeField]
    private float splashTime = 0.3f;

    [SerializeField]
    private Animation anim;    
    
    private Color preColor;
    [SerializeField]
    private Color splashCol;
    /// <summary>
    /// Pulse position from 0 to 1; bSplashNav marks the falling half, so one full pulse takes twice
    /// splashTime, 0.6 s by default.
    /// </summary>
    private float splashTimeParam = 0;
    private bool bSplashNav = false;

    private Color preColor02;

    private bool isSplashing =false;

    private IEnumerator playIEnumerator = null;
    private bool isPlaing = false;

	// Use this for initialization
	void Start ()
    {
        // Starting colours are saved once and used as the base for the pulse and Reset.
        preColor = textMesh.color;
        preColor02 = textMesh02.color;
	}
	
	// Update is called once per frame
	void Update ()
    {
	    if(isSplashing)
        {
            if(!bSplashNav)
            {
                splashTimeParam += Time.deltaTime/splashTime;
                if(splashTimeParam>=1)
                {
                    bSplashNav=true;
                }
            }
            else
            {
                splashTimeParam -= Time.deltaTime / splashTime;
                if (splashTimeParam <= 0)
                {
                    bSplashNav = false;
                }
            }
            Color col = Color.Lerp(preColor,splashCol, splashTimeParam);
            // Alpha is taken from the current fade, so the pulse changes only the colour.
            col.a = textMesh.color.a;
            textMesh.color = col;
        }
	}

    public void Play(string text)
    {
        textMesh.text = text;
        textMesh02.text = text;

        Play();
    }

    [ContextMenu("摸似播放")]
    public void Play()
    {
        if (isPlaing)
        {
            // A running effect is stopped and made transparent first, so two runs never change the
            // colours at the same time.
            Reset();
            anim.Stop();
        }
        

        anim.Play();
        playIEnumerator = PlayColor();
        StartCoroutine(playIEnumerator);
    }

    private void OnDisable()
    {
        Reset();
    }

    private void Reset()
    {
        // Does nothing when no run is active; otherwise stops the coroutine and leaves both texts
        // transparent.
        if(isPlaing)
        {
            isSplashing = false;
            StopCoroutine(playIEnumerator);

            Color col01 = preColor;
            Color col02 = preColor02;
            col01.a = 0;
            col02.a = 0;
            textMesh.color = col01;
            textMesh02.color = col02;

            isPlaing = false;
        }       
    }

    IEnumerator PlayColor()
    {    
        isPlaing = true;

        float timeParam = 0;

        Color col02 = preColor02;

        // At 60 fps with time01 0.5, each frame adds about 0.033, so about 30 frames reach full
        // alpha.
        while(timeParam<1)
        {
            timeParam += Time.deltaTime / time01;

            Color col = textMesh.color;
            col.a = timeParam;
            textMesh.color = col;

            col02.a = timeParam;
            textMesh02.color = col02;


            yield return null;
        }


        isSplashing = true;
        
        yield return new WaitForSeconds(waitTime);
        
        isSplashing = false;

        while (timeParam > 0)
        {
            Color col = textMesh.color;
        
            timeParam -= Time.deltaTime / time10;
            
            col.a = timeParam;
            textMesh.color = col;

            col02.a = timeParam;
            textMesh02.color = col02;

            yield return null;
        }   

        // Cleared at the natural end so the next Play does not reset.
        isPlaing = false;    
    }


    #region ZenveRix

    public void KMDebug()
    {
        // Replays the current text for testing.
        Play();




        Debug.Log(" ---------KMDebug----------", this.gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------",this.gameObject);
    }

    #endregion

}
