/*
 * Position on an integer grid, set only through the constructor and exposed read-only as X and Y.
 */
using Newtonsoft.Json;
using System;

namespace Assets.Core.HyperEngine.Scripts.Meta
{
    [Serializable]
    [JsonObject]
    public class Placement
    {
        private int _x;
        private int _y;

        public int X => _x;
        public int Y => _y;
        
        public Placement(int x, int y)
        {
            _x = x;
            _y = y;
        }
    }
}
