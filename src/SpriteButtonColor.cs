/*
 * Tints a SpriteRenderer to show normal, pressed and disabled states for a sprite used as a
 * button, with the pointer methods called from outside. A disabled button ignores every pointer
 * call, and a static flag records that a pointer touched some button.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpriteButtonColor : MonoBehaviour {

    [SerializeField]
    SpriteRenderer sRen;

    public Color normalColor = new Color(1,1,1,1);
    public Color pressColor = new Color(0.7843f,0.7843f,0.7843f,1);
    public Color disableColor = new Color(0.5f,0.5f,0.5f,1);
    
    protected bool isPressed = false;

    /// <summary>
    /// Set on any pointer down or up on an enabled button; nothing here clears it.
    /// </summary>
    public static bool IsPointerGameObj = false;

    private bool mIsEnable = true;
    bool isEnable
    {
        get { return mIsEnable; }
        set
        {
            // Repaints only on a real change, so repeated SetEnable calls keep the current tint.
            if (value == mIsEnable) return;
            mIsEnable = value;

            if (value)
            {
                sRen.color = normalColor;
            }
            else
            {
                sRen.color = disableColor;
            }
        }
    }

    public bool isActive {
        get { return gameObject.activeSelf; }
    }

	// Use this for initialization
	void Start ()
    {
        if (sRen == null)
        {
            // Falls back to the SpriteRenderer on this object when none is assigned in the
            // inspector.
            sRen = GetComponent<SpriteRenderer>();
        }
	}

    public virtual void OnPointerUp()
    {
        if (!isEnable) return;
        sRen.color = normalColor;
        isPressed = false;

        IsPointerGameObj = true;
    }

    public virtual void OnPointerDown()
    {
        if (!isEnable) return;
        sRen.color = pressColor;
        isPressed = true;

        IsPointerGameObj = true;
    }

    public void OnPointerEnter()
    {
        if (!isEnable) return;
        // Restores the press tint only if the pointer went down on this button and has not been
        // released.
        if (isPressed)
        {
            sRen.color = pressColor;
        }
    }

    public void OnPointerExit()
    {
        if (!isEnable) return;
        sRen.color = normalColor;
    }

    public void SetEnable(bool e) {
        this.isEnable = e;
    }

    public void SetActive(bool a) {
        gameObject.SetActive(a);
    }

    // Update is called once per frame
    void Update ()
    {
	
	}

    /**************/
    // 标准菜单 //
    /********/
    #region KMDebug
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }
    #endregion

    #region KMEditor
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
    #endregion

}
