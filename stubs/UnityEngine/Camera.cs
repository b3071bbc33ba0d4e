// Stand-in for the Unity engine: a Camera component with its orthographic zoom size.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
    }
}
