namespace Game.ElroTec.Scripts.Data
{
    /// <summary>
    /// One world of the game data: its id, which names its map, and its title.
    /// </summary>
    public class MapDescription
    {
        public string id;
        public string name;
    }
}
