// Stand-in for the Unity engine: RectTransform, the Transform of a UI object, with its size in pixels.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);
    }
}
