// Stand-in for the Unity engine: Mathf, Random (seedable by env GAME_SEED), Color, Color32 and Rect.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public static int Clamp(int value, int min, int max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static float Clamp01(float value)
        {
            return Clamp(value, 0f, 1f);
        }

        public static float Floor(float f) { return (float)Math.Floor(f); }

        public static float Round(float f) { return (float)Math.Round(f); }

        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }

        public static int RoundToInt(float f) { return (int)Math.Round(f); }
    }

    public static class Random
    {
        /// <summary>
        /// Unity seeds its generator itself at startup and reads no environment variable. Here a
        /// non-empty GAME_SEED must parse as an int, and then it fixes the whole sequence for the
        /// run.
        /// </summary>
        static readonly System.Random rng = Environment.GetEnvironmentVariable("GAME_SEED") is string seed && seed != ""
            ? new System.Random(int.Parse(seed)) : new System.Random();

        // The upper bound is excluded.
        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive > minInclusive ? rng.Next(minInclusive, maxExclusive) : minInclusive;
        }

        // Both bounds are included.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (float)rng.NextDouble() * (maxInclusive - minInclusive);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(float r, float g, float b) : this(r, g, b, 1f)
        {
        }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color(Color32 c)
        {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }
}
