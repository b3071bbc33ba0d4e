// Stand-in for the Unity engine: the Transform every GameObject carries (its position and scale).
namespace UnityEngine
{
    public class Transform : Component
    {
        public Vector3 position = new Vector3(0f, 0f, 0f);
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
    }
}
