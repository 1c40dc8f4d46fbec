/*
 * Deactivates the assigned object at Start, because the flag it passes is always false.
 */
using UnityEngine;

public class UIiPhoneXActive : MonoBehaviour
{
    [SerializeField]
    private GameObject go;
    
    void Start ()
    {
        if(go)
        {
            bool isIphoneX = false;
            go.SetActive(isIphoneX);
        }
    }

    void Update ()
    {
        
    }
}
