/*
 * Category values the level-editor block metadata can be filtered by.
 */
namespace Assets.Game.ElroTec.LevelEditor2.Scripts.Types
{
    public enum BlockCategoryType : byte
    {
        Ground,
        Animals,
        People,
        Plants,
        Buildings,
        Objects,
    }
}
