/*
 * Shows the combo count and a rank badge for either the local player or the PVP opponent, chosen
 * by isPlayer. Start subscribes to that manager's static combo event and OnDestroy removes the
 * handler. Each Combo call updates the text and swaps which rank object is active, and OnEnable
 * hides both so a re-enabled widget starts blank.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICombo : MonoBehaviour
{
    [SerializeField]
    private Text text;
    [SerializeField]
    private bool isPlayer;

    [SerializeField]
    private GameObject goS;
    [SerializeField]
    private GameObject goA;
    [SerializeField]
    private GameObject goB;
    [SerializeField]
    private GameObject goC;

    GameObject curShowGo;

    [SerializeField]
    private Animator animtorGo;
    [SerializeField]
    private GameObject goEfMiss;

    void Start()
    {
        if (isPlayer)
        {
            ComboManager.eventOnCombo += Combo;
        }
        else
        {
            PVPTargetComboManager.eventOnCombo += Combo;
        }

        if (text)
        {
            text.text = string.Empty;
        }

    }

    void OnDestroy()
    {
        if (isPlayer)
        {
            ComboManager.eventOnCombo -= Combo;
        }
        else
        {
            PVPTargetComboManager.eventOnCombo -= Combo;
        }
    }

    void OnEnable()
    {
        if (text)
        {
            text.enabled = false;
        }

        if (curShowGo)
        {
            curShowGo.SetActive(false);
        }

        // Clearing the reference makes the next Combo treat any rank as a change, so it replays
        // the intro.
        curShowGo = null;
    }

    void Update()
    {

    }

    void Combo(int com)
    {
        if (text)
        {
            // A zero count hides the text instead of showing a description.
            if (com == 0)
            {
                text.enabled = false;
            }
            else
            {
                text.enabled = true;
                text.text = ComboManager.GetComboDesc(com);
            }

        }

        // Index 0 maps to no badge and 1 to 4 map to C, B, A and S; any other index also leaves
        // curGo null.
        int tmp = ComboManager.GetComboIndex(com);

        GameObject curGo = null;

        switch (tmp)
        {
            case 0:
                curGo = null;
                break;
            case 1:
                curGo = goC;
                break;
            case 2:
                curGo = goB;
                break;
            case 3:
                curGo = goA;
                break;
            case 4:
                curGo = goS;
                break;
        }

        // Objects change only when the rank changes, so combos within one rank don't restart
        // ComboIn. Dropping to no rank shows the miss effect, which nothing here deactivates.
        if (curGo != curShowGo)
        {
            if (curShowGo)
            {
                curShowGo.SetActive(false);
            }

            curShowGo = curGo;

            if (curShowGo)
            {
                curShowGo.SetActive(true);
                if (animtorGo)
                {
                    animtorGo.Play("ComboIn", 0, 0);
                }
            }
            else if (goEfMiss)
            {
                goEfMiss.SetActive(true);
            }
        }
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
