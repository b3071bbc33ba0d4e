// Stand-in for the Unity engine: UnityEngine.Object, the named base of engine objects.
namespace UnityEngine
{
    public class Object
    {
        string object_name = string.Empty;

        public virtual string name
        {
            get { return object_name; }
            set { object_name = value; }
        }
    }
}
