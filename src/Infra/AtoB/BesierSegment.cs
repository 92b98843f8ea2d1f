using UnityEngine;

namespace Infra.AtoB
{
    /// <summary>
    /// Quadratic Bezier curve from Start to End bent through Control.
    /// </summary>
    public class BesierSegment
    {
        public Vector3 Start;
        public Vector3 Control;
        public Vector3 End;

        public Vector3 Evaluate(float t)
        {
            var oneMinusT = 1f - t;
            return Start * (oneMinusT * oneMinusT) + Control * (2f * oneMinusT * t) + End * (t * t);
        }
    }
}
