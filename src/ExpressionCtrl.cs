/*
 * Shows a face expression sprite on a SpriteRenderer and swaps it with an optional face mesh.
 * InitSex picks a male or female NPC sprite and remembers it as the default. The two Show methods
 * put a looked-up expression sprite in front and hide the mesh. Hide returns to the default sprite
 * and shows the mesh again.
 */
using UnityEngine;

public class ExpressionCtrl : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer rendSpr;

    [SerializeField]
    private MeshRenderer faceRend;
    private Sprite defaultExp;

    void Start()
    {

    }

    void Update()
    {

    }

    //------------------ 设置表情 ---------------------
    public void InitSex(bool isMale)
    {
        if (isMale)
        {
            rendSpr.sprite = SpriteRes.instance.sprNpcMaleExp;
        }
        else
        {
            rendSpr.sprite = SpriteRes.instance.sprNpcFamaleExp;
        }
        defaultExp = rendSpr.sprite;
        rendSpr.enabled = true;
    }

    public void ShowManagerExp(ExpressionMain e)
    {
        rendSpr.sprite = SpriteRes.GetMainExpression(e);
        rendSpr.enabled = true;

        // 添加灯光替换
        if (faceRend)
        {
            faceRend.enabled = false;
        }
    }

    public void ShowNpcExp(ExpressionNPC e)
    {
        rendSpr.sprite = SpriteRes.GetNpcExpression(e);
        rendSpr.enabled = true;
        if (faceRend)
        {
            faceRend.enabled = false;
        }
    }

    public void Hide()
    {
        // Without an earlier InitSex call no default sprite is stored, so hiding turns the sprite
        // renderer off; otherwise the default sprite stays visible.
        if (defaultExp == null)
        {
            rendSpr.enabled = false;
        }
        else
        {
            rendSpr.sprite = defaultExp;
        }

        if (faceRend)
        {
            faceRend.enabled = true;
        }
    }
    //------------------ 设置表情 ---------------------------

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
