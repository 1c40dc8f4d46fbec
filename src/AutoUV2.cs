/*
 * Scrolls an Image's texture offset on both axes, but only while isUpdate is set. Callers change
 * the speeds through SetSpeed and turn scrolling on or off with SetUpdateEnable. Start swaps in a
 * copy of the material, so offset and scale changes stay on this Image. Context-menu actions reset
 * the offset to zero or apply the x and y fields as the texture scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoUV2 : MonoBehaviour
{
    public Image image;
    [SerializeField] bool isUpdate;
    [SerializeField] float speedX = 0.2f;
    [SerializeField] float speedY = 0.2f;
    public float x = 1;
    public float y = 1;

    public void SetSpeed(float xs, float ys)
    {
        speedX = xs;
        speedY = ys;
    }

    public void SetUpdateEnable(bool update)
    {
        isUpdate = update;
    }

    // Use this for initialization
    void Start()
    {
        Material m = new Material(image.material);
        image.material = m;
    }

    // Update is called once per frame
    void Update()
    {
        if (isUpdate)
        {
            SetImage();
        }
    }


    private void SetImage()
    {
        // The offset grows by speed times frame time on each frame that isUpdate is true.
        Vector2 vec = image.material.mainTextureOffset;
        vec.x += Time.deltaTime * speedX;
        vec.y += Time.deltaTime * speedY;
        image.material.mainTextureOffset = vec;
    }

    [ContextMenu("重置Offset")]
    private void ResetOffset()
    {
        image.material.mainTextureOffset = Vector2.zero;
    }

    [ContextMenu("设置Shader Scale")]
    private void SetScaleY()
    {
        // Both parts of sizeDelta are overwritten, so the applied scale is just (x, y).
        Vector2 vec = (transform as RectTransform).sizeDelta;
        vec.x = x;
        vec.y = y;
        Debug.Log(y);
        image.material.SetTextureScale("_MainTex", vec);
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
