/*
 * Serializable endpoint for a curve; CalculateSegment reads only Point's world position.
 */
using System;
using UnityEngine;

namespace Infra.AtoB
{
    [Serializable]
    public class BesierPointInput
    {
        public Transform Point;
        public Canvas Canvas;
    }
}
