/*
 * Plays the Hurt state when UnderAttack is called; Start first clears the animator's UnderAttack
 * bool parameter.
 */
using UnityEngine;

public class FXQ_Adamantine : MonoBehaviour {

    private Animator anim;

    //软件开始前加载，肯定比较早
    void Awake()
    {
        //加载动画组件
        anim = GetComponent<Animator>();
    }

    void Start()
    {
        //设置动画属性参数为假
        anim.SetBool("UnderAttack", false);
    }

    //每帧循环一次
    void Update()
    {
    }

    public void UnderAttack()
    {
        if (anim == null) return;

        // Hits arriving outside Idle, including during Hurt, are ignored rather than restarting
        // it.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
        {
            anim.Play("Hurt");
        }
    }

}
