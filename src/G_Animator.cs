/*
 * Drives the guide finger. Each Play method shows the object, clears the Animator trigger set
 * before, sets a new one and keeps its name in lastName, so ShowAnim can request it again after
 * the Animator object is switched back on. SetPos places the finger, stores the spot in lastPos
 * and reparents it. KeepPos(true) makes Update pin the finger to lastPos every frame, so a moving
 * parent does not carry it away.
 */
using UnityEngine;

public class G_Animator : MonoBehaviour
{
    [SerializeField]
    Animator anim;

    [SerializeField]
    Vector3 lastPos;

    [SerializeField]
    bool isKeepPos = false;
    [SerializeField]
    string lastName = string.Empty;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Only the lastPos stored by SetPos is held here; SetLocalPos does not update it.
        if (isKeepPos)
        {
            transform.position = lastPos;
        }
    }

    public void PlayePoint()
    {
        gameObject.SetActive(true);

        // Resetting the earlier trigger keeps a still-pending one from firing after the new one.
        // lastName starts empty, so the first call skips the reset.
        if (lastName != string.Empty)
        {
            anim.ResetTrigger(lastName);
        }
        anim.SetTrigger("Point");
        lastName = "Point";
    }

    public void PlayHold()
    {
        gameObject.SetActive(true);

        if (lastName != string.Empty)
        {
            anim.ResetTrigger(lastName);
        }
        anim.SetTrigger("Hold");

        lastName = "Hold";
    }

    public void PlayTap()
    {
        gameObject.SetActive(true);

        if (lastName != string.Empty)
        {
            anim.ResetTrigger(lastName);
        }
        anim.SetTrigger("Tap");

        lastName = "Tap";
    }

    /// <summary>
    /// 设置当前手指位置
    /// </summary>
    /// <param name="pos"></param>
    public void SetPos(Vector3 pos)
    {
        // z is flattened to 0 before both the position and the stored lastPos use it.
        pos.z = 0;
        transform.position = pos;
        lastPos = pos;
        KeepPos(false);
        SetParent(UIGuideCtrl.instance.gParent);
    }

    public void SetLocalPos(Vector3 pos)
    {
        transform.localPosition = pos;
    }

    /// <summary>
    /// 是否停留在指定位置，避免当前出现的父物体移动导致的出现位置的变化
    /// </summary>
    /// <param name="isKeep"></param>
    public void KeepPos(bool isKeep)
    {
        isKeepPos = isKeep;
    }

    public void SetParent(Transform t)
    {
        // The cast expects this object to carry a RectTransform.
        RectTransform rect = transform as RectTransform;
        rect.SetParent(t);
    }

    public void SetRot(Quaternion qua)
    {
        transform.rotation = qua;
    }


    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Switches off only the Animator object and leaves this object active, while Hide turns off
    /// the whole finger.
    /// </summary>
    public void HideAnim()
    {
        if (anim.gameObject.activeSelf)
        {
            anim.gameObject.SetActive(false);
        }
    }

    public void ShowAnim()
    {
        if (!anim.gameObject.activeSelf)
        {
            anim.gameObject.SetActive(true);
            // Sets the remembered trigger again, for example Hold, so the reshown Animator is
            // asked for the last requested animation.
            if (lastName != string.Empty)
            {
                anim.SetTrigger(lastName);
            }
        }
    }

    //===================GM=====================
    public void KMDebug()
    {
        // Logs with this object as context, so selecting the console entry highlights it in the
        // hierarchy.
        Debug.Log(" ---------KMDebug----------", gameObject);
    }
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
