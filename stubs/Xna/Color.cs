// Stand-in for XNA 4.0's Color: four byte channels (R, G, B, A) with setters; int channels are
// clamped to 0..255, float channels 0..1 are scaled to bytes.
using System;

namespace Microsoft.Xna.Framework
{
    public struct Color
    {
        /// <summary>
        /// The channels are four separate byte fields, whereas XNA's Color keeps one packed uint
        /// and exposes it as PackedValue, which this stub lacks. GetHashCode still gives the same R
        /// | G &lt;&lt; 8 | B &lt;&lt; 16 | A &lt;&lt; 24 number.
        /// </summary>
        byte r, g, b, a;

        public Color(int r, int g, int b, int a)
        {
            this.r = ToByte(r);
            this.g = ToByte(g);
            this.b = ToByte(b);
            this.a = ToByte(a);
        }

        public Color(float r, float g, float b, float a)
            : this((int)Math.Round(MathHelper.Clamp(r, 0f, 1f) * 255f), (int)Math.Round(MathHelper.Clamp(g, 0f, 1f) * 255f),
                (int)Math.Round(MathHelper.Clamp(b, 0f, 1f) * 255f), (int)Math.Round(MathHelper.Clamp(a, 0f, 1f) * 255f))
        {
        }

        static byte ToByte(int value)
        {
            return (byte)(value < 0 ? 0 : value > 255 ? 255 : value);
        }

        public byte R { get { return r; } set { r = value; } }
        public byte G { get { return g; } set { g = value; } }
        public byte B { get { return b; } set { b = value; } }
        public byte A { get { return a; } set { a = value; } }

        public static Color Transparent { get { return new Color(0, 0, 0, 0); } }
        public static Color White { get { return new Color(255, 255, 255, 255); } }
        public static Color Black { get { return new Color(0, 0, 0, 255); } }
        public static Color Red { get { return new Color(255, 0, 0, 255); } }
        public static Color Blue { get { return new Color(0, 0, 255, 255); } }
        public static Color Cyan { get { return new Color(0, 255, 255, 255); } }
        public static Color Magenta { get { return new Color(255, 0, 255, 255); } }
        public static Color Aquamarine { get { return new Color(127, 255, 212, 255); } }

        public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
        public static bool operator !=(Color x, Color y) { return !(x == y); }
        public override bool Equals(object obj) { return obj is Color && this == (Color)obj; }
        public override int GetHashCode() { return r | (g << 8) | (b << 16) | (a << 24); }
    }
}
