/*
 * The curve, copy count, object to copy and optional motion for one flight.
 */
using UnityEngine;

namespace Infra.AtoB
{
    public class AtoBDataExtended : AtoBDataBase
    {
        public BesierSegment segment;
        public int count;
        public GameObject movingObject;
        public MotionData motionData;
    }
}
