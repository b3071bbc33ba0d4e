// Stand-in for the Unity engine: a Sprite is only its name here (missing art is a blank placeholder).
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }
}
