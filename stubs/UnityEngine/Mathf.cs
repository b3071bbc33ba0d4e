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

        public static int Max(int a, int b)
        {
            return a > b ? a : b;
        }

        public static int Max(params int[] values)
        {
            if (values.Length == 0) { return 0; }
            int result = values[0];
            for (int i = 1; i < values.Length; i++) { if (values[i] > result) { result = values[i]; } }
            return result;
        }

        public static float Max(float a, float b)
        {
            return a > b ? a : b;
        }

        public static float Max(params float[] values)
        {
            if (values.Length == 0) { return 0f; }
            float result = values[0];
            for (int i = 1; i < values.Length; i++) { if (values[i] > result) { result = values[i]; } }
            return result;
        }

        public static int Min(int a, int b)
        {
            return a < b ? a : b;
        }

        public static int Min(params int[] values)
        {
            if (values.Length == 0) { return 0; }
            int result = values[0];
            for (int i = 1; i < values.Length; i++) { if (values[i] < result) { result = values[i]; } }
            return result;
        }

        public static float Min(float a, float b)
        {
            return a < b ? a : b;
        }

        public static float Min(params float[] values)
        {
            if (values.Length == 0) { return 0f; }
            float result = values[0];
            for (int i = 1; i < values.Length; i++) { if (values[i] < result) { result = values[i]; } }
            return result;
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
