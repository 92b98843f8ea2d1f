/*
 * Footprint sizes a level-editor block metadata entry can declare.
 */
namespace Assets.Game.ElroTec.LevelEditor2.Scripts.Types
{
    public enum BlockSizeType : byte
    {
        OneByOne,
        TwoByTwo,
    }
}
