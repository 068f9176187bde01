// Stands in for the Unity engine: UnityEngine.Assertions, which the game's files name; no Assert check is called.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
