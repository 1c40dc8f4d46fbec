/*
 * Scrolls an Image's texture upward at speed units per second on a per-object copy of its
 * material, and each frame resets the texture scale to match the rect's aspect ratio.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimatedTextureExtendedUV : MonoBehaviour
{
    public Image image;
    [SerializeField]
    private float speed = 0.2f;


    private void Start()
    {
        // Copying the material keeps the offset and scale changes from reaching other Images that
        // share it.
        Material m = new Material(image.material);
        image.material = m;
    }

    // Update is called once per frame
    void Update()
    {
        SetSpriteAnimation();
    }

    private void SetSpriteAnimation()
    {
        Vector2 vec = image.material.mainTextureOffset;
        vec.y += Time.deltaTime * speed;
        image.material.mainTextureOffset = vec;
        SetScale();
    }
    [ContextMenu("设置Shader Scale")]
    private void SetScale()
    {
        Vector2 vec = (transform as RectTransform).sizeDelta;
        // Scale x is fixed at 1 and y is height over width, so a 200 by 600 rect gives (1, 3).
        float y = vec.y / vec.x;
        vec.x = 1;
        vec.y = y;
        image.material.SetTextureScale("_MainTex", vec);
    }
}
