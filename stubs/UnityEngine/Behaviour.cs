// Stand-in for the Unity engine: a Behaviour is a Component that can be enabled or disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        public bool enabled = true;
    }
}
