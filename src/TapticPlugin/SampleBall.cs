/*
 * Demo ball that, on each collision, plays a sound scaled by impact speed and fires a haptic
 * impact whose strength depends on that speed. Retey moves it back to where it was when last
 * enabled.
 */
using UnityEngine;

namespace TapticPlugin{
    [RequireComponent(typeof(Rigidbody))]
    [RequireComponent(typeof(AudioSource))]
    public class SampleBall : MonoBehaviour {

        public AudioClip se;

        private Vector3 startPosition;
        private AudioSource audioSource;

    	void OnEnable()
    	{
            // Captured on every enable, so Retey returns to the position at the latest enable.
            startPosition = transform.position;
            audioSource = GetComponent<AudioSource>();
    	}

        void OnCollisionEnter(Collision collision)
        {
            float magnitude = collision.relativeVelocity.magnitude;
            audioSource.PlayOneShot(se, magnitude);

            Debug.LogFormat("hit :{0}", magnitude);

            ImpactFeedback impacType;
            // Speeds below 2 give Light, below 5 Midium, and anything else Heavy, so a hit at 3.5
            // is Midium.
            if (magnitude < 2f) {
                impacType = ImpactFeedback.Light;
            }else if(magnitude < 5f){
                impacType = ImpactFeedback.Midium;
            }else{
                impacType = ImpactFeedback.Heavy;
            }

            TapticManager.Impact(impacType);
        }

        public void Retey()
        {   
            this.transform.position = startPosition;
        }
    }
}
