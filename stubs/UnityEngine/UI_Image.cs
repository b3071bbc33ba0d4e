// Stand-in for the Unity engine: UnityEngine.UI.Image, a UI component showing a sprite tinted by a colour.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;

        internal override bool needs_rect_transform
        {
            get { return true; }
        }
    }
}
