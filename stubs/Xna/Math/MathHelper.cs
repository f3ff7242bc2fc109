// Stand-in for XNA Framework 3.1 math: MathHelper, Point, Rectangle.
using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Only these few members exist here; XNA's MathHelper also has Clamp, Lerp, TwoPi and more.
    /// </summary>
    public static class MathHelper
    {
        public const float Pi = (float)Math.PI;
        public const float PiOver2 = (float)(Math.PI / 2);
        public const float PiOver4 = (float)(Math.PI / 4);

        public static float Distance(float value1, float value2) { return Math.Abs(value1 - value2); }
        public static float Max(float value1, float value2) { return Math.Max(value1, value2); }
        public static float Min(float value1, float value2) { return Math.Min(value1, value2); }
        public static float ToRadians(float degrees) { return (float)(degrees * Math.PI / 180.0); }
    }

    public struct Point
    {
        public int X, Y;
        public Point(int x, int y) { X = x; Y = y; }
    }

    public struct Rectangle
    {
        public int X, Y, Width, Height;
        public Rectangle(int x, int y, int width, int height) { X = x; Y = y; Width = width; Height = height; }
    }
}
