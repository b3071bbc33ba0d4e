// Stand-in for the Unity engine: UnityEngine.EventSystems.EventSystem, empty (the scripts import the namespace only).
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
    }
}
