// Stand-in for Unity's Color, Color32 and ColorUtility, written for this project.
// ColorUtility.DoTryParseHtmlColor is public because the plugin calls it (the game's privates are public to it).
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1f, 1f, 1f);
        public static Color black => new Color(0f, 0f, 0f);
        public static Color blue => new Color(0f, 0f, 1f);

        public static implicit operator Color(Color32 c)
        {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }

        public static implicit operator Color32(Color c)
        {
            return new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
        }

        private static byte ToByte(float channel)
        {
            return (byte)Math.Round(Math.Max(0f, Math.Min(1f, channel)) * 255f);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }

    [Serializable]
    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0}, {1}, {2}, {3})", r, g, b, a);
        }
    }

    public static class ColorUtility
    {
        // Upper-case hex, e.g. "FF8000".
        public static string ToHtmlStringRGB(Color color)
        {
            return ToHtmlStringRGBA(color).Substring(0, 6);
        }

        public static string ToHtmlStringRGBA(Color color)
        {
            Color32 c = color;
            return string.Format(CultureInfo.InvariantCulture, "{0:X2}{1:X2}{2:X2}{3:X2}", c.r, c.g, c.b, c.a);
        }

        // Reads "#RGB", "#RGBA", "#RRGGBB" or "#RRGGBBAA"; alpha defaults to 255.
        public static bool DoTryParseHtmlColor(string htmlString, out Color32 color)
        {
            color = new Color32(0, 0, 0, 255);
            // Only the '#' hex forms are read here, so a color name such as "red", which Unity's
            // parser also accepts, gives false in this stub.
            if (string.IsNullOrEmpty(htmlString) || htmlString[0] != '#'
                || !uint.TryParse(htmlString.Substring(1), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out uint v))
            {
                return false;
            }
            switch (htmlString.Length - 1)
            {
                case 3:
                    color = new Color32(Nibble(v >> 8), Nibble(v >> 4), Nibble(v), 255);
                    return true;
                case 4:
                    color = new Color32(Nibble(v >> 12), Nibble(v >> 8), Nibble(v >> 4), Nibble(v));
                    return true;
                case 6:
                    color = new Color32((byte)(v >> 16), (byte)(v >> 8), (byte)v, 255);
                    return true;
                case 8:
                    color = new Color32((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
                    return true;
            }
            return false;
        }

        // One hex digit "A" stands for "AA".
        private static byte Nibble(uint n)
        {
            return (byte)((n & 0xF) * 17);
        }
    }
}
