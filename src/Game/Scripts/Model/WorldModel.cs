/*
 * Model type that declares no members.
 */
namespace Game.Scripts.Model
{
    public class WorldModel
    {
    }
}
