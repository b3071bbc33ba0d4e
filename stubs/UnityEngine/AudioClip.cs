// Stand-in for the Unity engine: an AudioClip is only its name here (missing sound is a blank placeholder).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }
}
