/*
 * Makes an object pulse on counts sent by Rt_ScaleCtrl. Start records the resting scale and
 * registers with the controller. CallBack snaps the scale to targetScale, and Update eases it back
 * toward the resting scale each frame.
 */
using UnityEngine;
using SonicBloom.Koreo;
public class Rt_Scale : MonoBehaviour
{
    Vector3 startScale;

    public Vector3 targetScale = Vector3.one;

    public int index = 1;
    void Start()
    {
        gameObject.isStatic = false;
        startScale = transform.localScale;
        Singleton<Rt_ScaleCtrl>.instance.scales.Add(this);
    }


    public void CallBack(int curCount)
    {
        int tmpCur = curCount - index;
        // With index 1, counts 5, 9 and 13 give 4, 8 and 12, so they snap; counts up to 4 never
        // do.
        if (tmpCur >= 4 && tmpCur%4 == 0)
        {
            transform.localScale = targetScale;
        }
    }

    void Update ()
    {
        transform.localScale = Vector3.Lerp(transform.localScale, startScale, Time.deltaTime* 5.0f);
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
