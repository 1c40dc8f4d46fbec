/*
 * Scrolls an Image's texture offset on both axes each frame at speedX and speedY per second, using
 * a copy of the material made in Start. Start and Update do nothing when no Image is assigned, and
 * KMDebug and KMEditor only log a marker tied to this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoUV : MonoBehaviour
{
    [SerializeField] Image image;
    [SerializeField] float speedX = 0.2f;
    [SerializeField] float speedY = 0.2f;


    // Use this for initialization
    void Start()
    {
        if (image)
        {
            Material m = new Material(image.material);
            image.material = m;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (image)
        {
            Vector2 vec = image.material.mainTextureOffset;
            vec.y += Time.deltaTime * speedY;
            vec.x += Time.deltaTime * speedX;
            image.material.mainTextureOffset = vec;
        }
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
