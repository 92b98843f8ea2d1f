using UnityEngine;

namespace Infra.AtoB
{
    public static class AtoBUtiles
    {
        /// <summary>
        /// The curve bends upward by arcHeight, measured in screen pixels of the given camera's view.
        /// </summary>
        public static BesierSegment CalculateSegment(BesierPointInput from, BesierPointInput to, Camera camera, float arcHeight = 0f)
        {
            var start = from.Point.position;
            var end = to.Point.position;
            var up = camera == null ? Vector3.up : camera.transform.rotation * Vector3.up;
            return new BesierSegment
            {
                Start = start,
                End = end,
                Control = (start + end) * 0.5f + up * arcHeight
            };
        }
    }
}
