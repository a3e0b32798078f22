// Stand-in for UnityEngine's Mathf (Unity engine, not rebuilt here).
using System;

namespace UnityEngine
{
    /// <summary>Float maths helpers with Unity's conventions (degrees constants, banker's rounding, Sign(0) = 1).</summary>
    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180f;
        public const float Rad2Deg = 180f / MathF.PI;
        public const float Epsilon = float.Epsilon;

        public static float Abs(float f) => Math.Abs(f);

        public static float Min(float a, float b) => a < b ? a : b;
        public static int Min(int a, int b) => a < b ? a : b;

        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;

        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => value < 0f ? 0f : value > 1f ? 1f : value;

        public static float Floor(float f) => MathF.Floor(f);
        public static int CeilToInt(float f) => (int)MathF.Ceiling(f);
        public static float Round(float f) => MathF.Round(f);
        public static int RoundToInt(float f) => (int)MathF.Round(f);

        public static float Sqrt(float f) => MathF.Sqrt(f);
        public static float Tan(float f) => MathF.Tan(f);

        /// <summary>1 for zero or positive, -1 for negative (as Unity).</summary>
        public static float Sign(float f) => f >= 0f ? 1f : -1f;
    }
}
