/*
 * Countdown bar for the angel tip. On each enable it reads the angel_tip_time parameter and starts
 * a coroutine that lowers the remaining time every frame. At zero it closes the current tip
 * through the manager's left-button path.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class UITipAngelTimeCount:MonoBehaviour
{
    [SerializeField]Slider sldTime;
    [SerializeField]Text txtTime;
    float sumTime;
    float timeParam;
    bool isTimeCount;
    System.Collections.IEnumerator playIEnumerator;

    void Start()
    {

    }
    void OnEnable()
    {
        timeParam = GlobalParms.GetFloat("angel_tip_time");
        sumTime = timeParam;
        playIEnumerator = TimeCount();
        StartCoroutine(playIEnumerator);
    }
    /// <summary>
    /// Stops the coroutine only while a count is still running.
    /// </summary>
    void OnDisable()
    {
        if (isTimeCount)
        {
            if (playIEnumerator != null)
            {
                StopCoroutine(playIEnumerator);
            }
        }
    }
    IEnumerator TimeCount()
    {
        isTimeCount = true;
        // With 5 seconds, after 2.4 s the slider shows 2.6 / 5 = 0.52 and the label shows 2s,
        // because the cast truncates. A parameter of 0 or less skips the loop and closes the tip
        // at once.
        while(timeParam > 0)
        {
            timeParam -= Time.deltaTime;
            if (sldTime)
            {
                sldTime.value = timeParam / sumTime;
            }
            if (txtTime)
            {
                txtTime.text = (int)timeParam + "s";
            }
            yield return null;
        }

        UITipManager.instance.BtnLeft();
        isTimeCount = false;
    }
    void Update()
    {
         
    }
}
