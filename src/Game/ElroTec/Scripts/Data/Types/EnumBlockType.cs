/*
 * Byte-backed block category and block size enums in this namespace; they are separate types from
 * the same-named enums elsewhere.
 */
namespace Game.ElroTec.Scripts.Data.Types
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

    public enum BlockSizeType : byte
    {
        OneByOne,
        TwoByTwo,
    }
}
