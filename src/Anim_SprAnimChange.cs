/*
 * Gives two sprite mesh animations the same two-frame set, the left mesh as frame 0 and the right
 * mesh as frame 1, and starts the left instance on the left mesh and the right instance on the
 * right mesh.
 */
using ZenveRix;
using UnityEngine;
using Anima2D;

public class Anim_SprAnimChange : MonoBehaviour {

    [SerializeField]
    private SpriteMeshAnimation sAnimLeft;
    [SerializeField]
    private SpriteMeshAnimation sAnimRight;

    private SpriteMeshInstance smiLeft { get { return sAnimLeft.cachedSpriteMeshInstance; } }
    private SpriteMeshInstance smiRight { get { return sAnimRight.cachedSpriteMeshInstance; } }

    void Start()
    {
    }

    public void InitSpr(SpriteMesh left,SpriteMesh right)
    {
        smiLeft.spriteMesh = left;
        smiRight.spriteMesh = right;
        // Each frames array needs at least two entries, or index 1 throws.
        sAnimLeft.frames[0] = left;
        sAnimLeft.frames[1] = right;
        sAnimRight.frames[0] = left;
        sAnimRight.frames[1] = right;
    }

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------",gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------",gameObject);
    }
}
