// Stand-in for the Unity engine: Screen, the size in pixels of the window the game is drawn in.
namespace UnityEngine
{
    public static class Screen
    {
        public static int height = 768;
    }
}
