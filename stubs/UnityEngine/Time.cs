// Stand-in for the Unity engine: game Time, which only moves when the host calls Advance (or sets it).
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; set; }
        public static float realtimeSinceStartup { get; set; }

        public static void Advance(float seconds)
        {
            time += seconds;
            realtimeSinceStartup += seconds;
        }
    }
}
