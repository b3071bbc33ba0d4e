// Stand-in for the Unity engine: Resources; there are no loaded assets to unload here, so it does nothing.
namespace UnityEngine
{
    public static class Resources
    {
        public static void UnloadUnusedAssets()
        {
        }
    }
}
