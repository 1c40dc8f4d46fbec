/*
 * Tween component that moves a target along a cubic Bézier curve set by the first four points of
 * path. The tweener base calls OnUpdate with a progress factor, which is mapped from from to to (0
 * to 1), clamped and written to value. The value setter evaluates the curve and writes the result
 * to the target's world or local position, according to isWorld. Start sets the target to this
 * object's own transform if none is assigned.
 */
namespace uTools
{
    using UnityEngine;

    /// <summary>
    /// 贝塞尔曲线
    /// </summary>
    public class Bezier : Tweener
    {
        public Transform target;
        private float mValue;

        public float value
        {
            get
            {
                return mValue;
            }
            set
            {
                mValue = value;
                if (target != null)
                {
                    if (isWorld)
                    {
                        target.position = GetBezierPoint(mValue);
                    }
                    else
                    {
                        target.localPosition = GetBezierPoint(mValue);
                    }
                }

            }
        }
        public Vector3[] path;

        private float from;
        private float to = 1;

        public bool isWorld;

        protected override void Start()
        {
            if (target == null)
            {
                target = transform;
            }
        }
        protected override void OnUpdate(float factor, bool isFinished)
        {
            // With from 0 and to 1 the mapped value equals the factor; clamping holds factors
            // outside 0..1 at the curve's ends.
            float val = from + factor * (to - from);
            value = Mathf.Clamp01(val);
        }

        public void OnDrawGizmos()
        {
            if (path == null)
            {
                return;
            }
            for (int i = 0; i < path.Length; i++)
            {
                // Spheres are drawn at the raw path coordinates in world space. When isWorld is
                // off, the target's local position is relative to its parent instead.
                Gizmos.DrawWireSphere(path[i], 1.0f);
            }
        }
        public Vector3 GetBezierPoint(float t)
        {
            // path must hold at least four points; any points after the fourth are ignored.
            return GetBezierPoint(t, path[0], path[1], path[2], path[3]);
        }

        public Vector3 GetBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
        {
            // Bernstein form: (1-t)^3 p0 + 3(1-t)^2 t p1 + 3(1-t) t^2 p2 + t^3 p3. At t = 0.5 the
            // weights are 0.125, 0.375, 0.375 and 0.125.
            float tm = 1 - t;
            float t2 = t * t;
            float tm2 = tm * tm;
            float a = tm * tm2;
            float d = t * t2;

            var point = a * p0;
            point += 3 * tm2 * t * p1;
            point += 3 * tm * t2 * p2;
            point += d * p3;
            return point;
        }
    }
}
