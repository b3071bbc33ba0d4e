// Stand-in for the Unity engine: Application's frame rate setting and the folder for save files ("savedata" under the current directory).
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string data_path = Path.Combine(Directory.GetCurrentDirectory(), "savedata");

        public static int targetFrameRate { get; set; } = -1;

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(data_path);
                return data_path;
            }
            set { data_path = value; }
        }
    }
}
