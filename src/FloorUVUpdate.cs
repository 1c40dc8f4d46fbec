/*
 * Each frame, scrolls this sprite's texture vertically by how far the main camera sits above or
 * below it, and can move a target transform's local y by the same factor, giving a parallax
 * effect.
 */
using UnityEngine;
using ZenveRix;

public class FloorUVUpdate : MonoBehaviour {

    [SerializeField]
    private SpriteRenderer ren;

    [SerializeField]
    private float yMinOffset;
    [SerializeField]
    private float yMaxOffset;
    [DisableEdit]
    public float toY;
    [SerializeField]
    private float addToY;


    static Camera mCam = null;
    /// <summary>
    /// Camera.main is looked up once and shared by every instance, and is fetched again only when
    /// the cached camera is gone.
    /// </summary>
    static Camera cam
    {
        get
        {
            if (mCam == null)
            {
                mCam = Camera.main;
            }
            return mCam;
        }
    }

    [SerializeField]
    private Transform target;

    [SerializeField]
    [DisableEdit]
    private float targetToY;
    [SerializeField]
    private float yMinPos;
    [SerializeField]
    private float yMaxPos;

    [SerializeField]
    public float yCamMax = 2f;

    // Use this for initialization
    void Start()
    {
    }

    public void SetTarget(Transform t)
    {
        target = t;
    }

    // Update is called once per frame
    void Update()
    {

        float dis = cam.transform.position.y - transform.position.y;
        dis = Mathf.Clamp(dis, -yCamMax, yCamMax);
        // Maps the clamped distance to 0..1: with yCamMax 2, a camera 1 unit above gives (1 + 2) /
        // 4 = 0.75; 2 or more units below gives 0.
        float d = (dis+yCamMax) / (yCamMax * 2);
        toY = Mathf.Lerp(
            yMaxOffset, yMinOffset,
            d
            ) + addToY; 

        // Reading material gives this renderer its own material instance, so the offset does not
        // reach other sprites that share the asset.
        ren.material.mainTextureOffset = new Vector2(0, toY);
        if(target)
        {
            Vector3 tLocalPos = target.localPosition;
            // The target uses yMinPos at d = 0, the reverse direction of the texture offset, which
            // uses yMaxOffset there.
            targetToY = Mathf.Lerp(yMinPos, yMaxPos, d);
            tLocalPos.y = targetToY;
            target.localPosition = tLocalPos;
        }
    }

    #region for editor

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
    #endregion
}
