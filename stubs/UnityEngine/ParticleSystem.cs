// Stand-in for the Unity engine: a ParticleSystem whose Play() writes "particles: <object name>" to the console.
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public void Play()
        {
            Console.WriteLine("particles: " + gameObject.name);
        }
    }
}
