// Stand-in for the Unity engine's Assertions: only the namespace and an empty Assert class, which the game's usings name (one aliases Assert).
namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
