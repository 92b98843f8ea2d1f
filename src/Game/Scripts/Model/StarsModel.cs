/*
 * Empty class with no members.
 */
namespace Game.Scripts.Model
{ 
    public class StarsModel
    {
	   
    }
}
