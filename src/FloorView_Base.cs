/*
 * Base for floor views: it holds the shown ModelFloor, an optional main sprite renderer and a
 * SpritePiece. Joint links this piece to the target's piece at JointPos.Top.
 */
using UnityEngine;
using ZenveRix;

public class FloorView_Base : MonoBehaviour
{
    [SerializeField]
    protected SpriteRenderer srpMain;
    public ModelFloor model { get; protected set; }
    public ZenveRix.SpritePiece piece;

    void Start()
    {
    }

    public virtual void SetMainSpr(Sprite spr)
    {
        if (srpMain)
        {
            srpMain.sprite = spr;
        }
    }

    /// <summary>
    /// 目前主要用来将时间放入事件里面
    /// </summary>
    public virtual void Init(ModelFloor m)
    {
        model = m;
    }

    public void Joint(FloorView_Base target)
    {
        piece.Joint(target.piece, ZenveRix.SpritePiece.JointPos.Top);
    }
}
