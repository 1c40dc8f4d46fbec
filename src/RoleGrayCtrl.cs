/*
 * Swaps the shared materials of a set of sprite meshes to a common gray material and back. It
 * remembers each mesh's original material on first use, so the restore can put it back.
 */
using UnityEngine;

public class RoleGrayCtrl : MonoBehaviour
{
    Material grayMat
    {
        get
        {
            return ZenveRix.ResourcesInstance<ResManager>.instance.spriteGrayMat;
        }
    }
    [SerializeField]
    Anima2D.SpriteMeshInstance[] sMeshes;

    Material[] preMats;
    void Start()
    {
        Init();
    }

    bool isInit = false;
    void Init()
    {
        if (!isInit)
        {
            isInit = true;
            // Originals are captured once, before any swap. Init must run ahead of each loop;
            // capturing after the swap would record gray as the original.
            preMats = new Material[sMeshes.Length];
            for (int i = 0; i < sMeshes.Length; i++)
            {
                preMats[i] = sMeshes[i].sharedMaterial;
            }
        }
    }

    [ContextMenu("设置成灰色")]
    public void SetToGray()
    {
        Init();
        for(int i = 0;i < sMeshes.Length;i++)
        {
            sMeshes[i].sharedMaterial = grayMat;
        }
    }

    [ContextMenu("设置复原")]
    public void SetToPre()
    {
        Init();
        for (int i = 0; i < sMeshes.Length; i++)
        {
            sMeshes[i].sharedMaterial = preMats[i];
        }
    }

    void Update()
    {

    }
}
