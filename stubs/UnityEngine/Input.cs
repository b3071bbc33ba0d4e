// Stand-in for the Unity engine: Input, whose mouse position in screen pixels the host sets before a click.
namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
    }
}
