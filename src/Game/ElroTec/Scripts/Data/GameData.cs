/*
 * Top-level data holding the list of map descriptions.
 */
using System.Collections.Generic;

namespace Game.ElroTec.Scripts.Data
{
    public class GameData
    {
        public List<MapDescription> maps;
    }
}
