// Stand-in for the Unity engine: the Mathf helpers the scripts call, with Unity's int and float overloads.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public static int Abs(int value)
        {
            return Math.Abs(value);
        }

        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        /// <summary>
        /// Only two-argument forms here, unlike Unity, whose Mathf.Max and Min also take params
        /// arrays.
        /// </summary>
        public static int Max(int a, int b)
        {
            return a > b ? a : b;
        }

        public static float Max(float a, float b)
        {
            return a > b ? a : b;
        }

        public static int Min(int a, int b)
        {
            return a < b ? a : b;
        }

        public static float Min(float a, float b)
        {
            return a < b ? a : b;
        }

        public static int FloorToInt(float f)
        {
            return (int)Math.Floor(f);
        }

        public static float Pow(float f, float p)
        {
            return (float)Math.Pow(f, p);
        }
    }
}
