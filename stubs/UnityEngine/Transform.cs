// Stand-in for the Unity engine: the Transform every GameObject carries (only its scale is used).
namespace UnityEngine
{
    public class Transform : Component
    {
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
    }
}
