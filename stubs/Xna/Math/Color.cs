// Stand-in for XNA Framework 3.1 math: Color, a packed RGBA byte colour.

namespace Microsoft.Xna.Framework.Graphics
{
    public struct Color
    {
        private readonly uint packed; // A, B, G, R from the high byte down

        private Color(byte r, byte g, byte b, byte a) { packed = (uint)(r | g << 8 | b << 16 | a << 24); }

        public byte R { get { return (byte)packed; } }
        public byte G { get { return (byte)(packed >> 8); } }
        public byte B { get { return (byte)(packed >> 16); } }
        public byte A { get { return (byte)(packed >> 24); } }

        public Vector3 ToVector3() { return new Vector3(R / 255f, G / 255f, B / 255f); }

        public static Color Aqua { get { return new Color(0, 255, 255, 255); } }
        public static Color Black { get { return new Color(0, 0, 0, 255); } }
        public static Color CornflowerBlue { get { return new Color(100, 149, 237, 255); } }
        public static Color TransparentBlack { get { return new Color(0, 0, 0, 0); } }
        public static Color White { get { return new Color(255, 255, 255, 255); } }
    }
}
