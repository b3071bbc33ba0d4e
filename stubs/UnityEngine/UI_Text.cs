// Stand-in for the Unity engine: UnityEngine.UI.Text, a UI component holding a string.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = string.Empty;

        internal override bool needs_rect_transform
        {
            get { return true; }
        }
    }
}
