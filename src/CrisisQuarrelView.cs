/*
 * Runs a quarrel bubble on a loop: Show turns on one random object from gosContent and the sprite
 * and sets timeShow, while Hide turns them all off and sets timeDis. Update counts the running
 * timer down and, when it runs out, calls the other method and tells the NPC to idle or to react.
 * OnEnable restarts the loop in the shown state, so SetNpc must run before the object is enabled
 * for the opening expression to play.
 */
using UnityEngine;

/// <summary>
/// 危机吵架视图
/// </summary>
public class CrisisQuarrelView : MonoBehaviour {

    [SerializeField] GameObject[] gosContent;
    [SerializeField] SpriteRenderer sprite;

    float timeDis;
    float timeShow;

    Npc_AnimCtrl npc;
    void Start () {
	}
	
	/// <summary>
	/// timeShow is checked first, so timeDis only counts down while nothing is shown; if both are
	/// zero the view stays as it is.
	/// </summary>
	void Update () {
        if (timeShow >0)
        {
            timeShow -= Time.deltaTime;
            if (timeShow <=0)
            {
                Hide();
                if (npc)
                {
                    npc.PlayIdle();
                }
            }
        }
        else if (timeDis > 0)
        {
            timeDis -= Time.deltaTime;
            if (timeDis <= 0)
            {
                Show();
                if (npc)
                {
                    npc.PlayWtf();
                }
            }
        }
	}

    private void OnEnable()
    {

        Show();
        if (npc)
        {
            if (KMTools.OddsByFloat(50))
            {
                npc.PlayExpression(ExpressionNPC.Anger);
            }
            else
            {
                npc.PlayExpression(ExpressionNPC.Whoop);
            }
        }
    }

    private void OnDisable()
    {
    }

    public void SetNpc(Npc_AnimCtrl npc )
    {
        this.npc = npc;
    }

    public void SetDir(bool isLeft)
    {
        // Keeps the size of the offset and sets only its sign: an x of -1.2 becomes 1.2 for right
        // and -1.2 for left.
        Vector3 oriPos = transform.localPosition;
        oriPos.x = Mathf.Abs(oriPos.x);
        if (isLeft)
        {
            oriPos.x = -oriPos.x;
        }
        transform.localPosition = oriPos;
    }


    void Hide()
    {
        for (int i = 0; i < gosContent.Length; i++)
        {
            gosContent[i].SetActive(false);
        }
        sprite.enabled = false;
        timeDis = UnityEngine.Random.Range(GlobalParms.GetFloat("quarrelDisMinTime"), GlobalParms.GetFloat("quarrelDisMaxTime"));
    }

    void Show()
    {
        // Turns every bubble off, then shows one at random, so only one is ever visible.
        for (int i = 0; i < gosContent.Length; i++)
        {
            gosContent[i].SetActive(false);
        }
        GameObject curGo = gosContent[Random.Range(0, gosContent.Length)];
        curGo.SetActive(true);
        sprite.enabled = true;
        timeShow= UnityEngine.Random.Range(GlobalParms.GetFloat("quarrelShowMinTime"), GlobalParms.GetFloat("quarrelShowMaxTime"));
    }


    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", this.gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", this.gameObject);
    }

}
