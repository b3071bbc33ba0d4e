// Stand-in for the Unity engine: UnityEngine.SceneManagement.SceneManager, empty (the scripts import the namespace only).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
