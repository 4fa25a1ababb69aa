// Stand-in for UnityEngine's Random: a seedable xorshift generator.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static uint state = (uint)Environment.TickCount | 1u;

        public static void InitState(int seed)
        {
            state = (uint)seed * 2654435761u + 0x9E3779B9u;
            if (state == 0)
            {
                state = 1;
            }
        }

        static uint Next()
        {
            state ^= state << 13;
            state ^= state >> 17;
            state ^= state << 5;
            return state;
        }

        // In [0, 1], both ends included.
        public static float value { get { return (Next() >> 8) / 16777215f; } }

        public static float Range(float min, float max) { return min + (max - min) * value; }

        // max excluded; min when the range is empty.
        public static int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            return min + (int)(Next() % (uint)(max - min));
        }
    }
}
