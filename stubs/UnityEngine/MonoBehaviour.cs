// Stand-in for the Unity engine: MonoBehaviour, the base of script components (the host calls their Awake/Start/Update).
namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
    }
}
