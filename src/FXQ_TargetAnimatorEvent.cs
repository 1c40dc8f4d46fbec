/*
 * Holds two inspector-set references, an Animator and a ParticleEvent, with no logic.
 */
using UnityEngine;
public class FXQ_TargetAnimatorEvent : MonoBehaviour {


    public Animator m_TargetAnimator;       // 动画对象
    public ParticleEvent m_ParticleEvent;   // 粒子特效组件，内含播放，暂停，停止

}
