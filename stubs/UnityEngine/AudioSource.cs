// Stand-in for the Unity engine: an AudioSource whose PlayOneShot writes "sound: <clip name>" to the console.
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
                return;
            }
            Console.WriteLine("sound: " + clip.name);
        }
    }
}
