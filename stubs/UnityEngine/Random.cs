// Plain stand-in for the Unity engine: Random (seedable; int Range excludes max, float Range includes it).
using System;

namespace UnityEngine
{
    public static class Random
    {
        [Serializable]
        public struct State
        {
            internal int seed;
            internal int calls;
        }

        private static readonly object gate = new object();
        private static System.Random rng = new System.Random();
        private static int seedValue = Environment.TickCount;
        private static int calls;

        public static void InitState(int seed)
        {
            lock (gate)
            {
                seedValue = seed;
                calls = 0;
                // System.Random is used, so a seed gives a different sequence than the same seed
                // gives in Unity.
                rng = new System.Random(seed);
            }
        }

        public static State state
        {
            get { lock (gate) return new State { seed = seedValue, calls = calls }; }
            // Restoring reseeds and replays the recorded number of draws, so it takes time in
            // proportion to that count; Unity copies its generator state directly.
            set
            {
                lock (gate)
                {
                    seedValue = value.seed;
                    rng = new System.Random(value.seed);
                    calls = 0;
                    while (calls < value.calls) { rng.NextDouble(); calls++; }
                }
            }
        }

        private static double Next()
        {
            lock (gate)
            {
                calls++;
                return rng.NextDouble();
            }
        }

        /// <summary>Random float in [0, 1] (inclusive).</summary>
        public static float value { get { return (float)Math.Min(1.0, Next() * (1.0 + 1e-7)); } }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive) return minInclusive;
            long span = (long)maxExclusive - minInclusive;
            long r = (long)(Next() * span);
            if (r >= span) r = span - 1;
            return (int)(minInclusive + r);
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = Next() * Math.PI * 2.0;
                double radius = Math.Sqrt(Next());
                return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
            }
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 d = onUnitSphere;
                return d * (float)Math.Pow(Next(), 1.0 / 3.0);
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                double z = Next() * 2.0 - 1.0;
                double a = Next() * Math.PI * 2.0;
                double r = Math.Sqrt(1.0 - z * z);
                return new Vector3((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a)), (float)z);
            }
        }

        public static Quaternion rotation
        {
            // Drawing each Euler angle uniformly does not spread rotations evenly, as Unity's
            // Random.rotation does, so some orientations come up more often.
            get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); }
        }

        public static Color ColorHSV()
        {
            return Color.HSVToRGB(value, value, value);
        }
    }
}
