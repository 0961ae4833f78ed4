// Stand-in for Unity's ColorUtility (colours to and from "#RRGGBB[AA]" text), Vector2Int's widening
// to Vector2, Texture2D's pixels (bottom row first) with PNG encoding and decoding (StbImageWriteSharp,
// StbImageSharp), TextureFormat, and ScreenCapture: no renderer, so a capture is a blank screen.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class ColorUtility
    {
        static string Hex(float v) => ((int)Math.Round(Mathf.Clamp01(v) * 255)).ToString("X2");
        public static string ToHtmlStringRGB(Color c) => Hex(c.r) + Hex(c.g) + Hex(c.b);

        /// <summary>
        /// Only "#RRGGBB" and "#RRGGBBAA" are accepted here; Unity also takes "#RGB", "#RGBA" and
        /// colour names such as "red".
        /// </summary>
        public static bool TryParseHtmlString(string s, out Color color)
        {
            color = Color.black;
            if (s == null || !s.StartsWith("#") || (s.Length != 7 && s.Length != 9)) return false;
            var v = new float[] { 0, 0, 0, 1 };
            for (int i = 0; i < (s.Length - 1) / 2; i++)
            {
                if (!int.TryParse(s.Substring(1 + 2 * i, 2), NumberStyles.HexNumber, null, out int b)) return false;
                v[i] = b / 255f;
            }
            color = new Color(v[0], v[1], v[2], v[3]);
            return true;
        }
    }

    public partial struct Vector2Int
    {
        public static implicit operator Vector2(Vector2Int v) => new Vector2(v.x, v.y);
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public partial class Texture2D
    {
        Color[] pixels;
        /// <summary>
        /// format and mipChain are ignored: pixels always keep a full Color with alpha, whereas an
        /// RGB24 texture in Unity keeps no alpha.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        Color[] Pixels => pixels ??= new Color[width * height];

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++) Array.Copy(Pixels, (y + j) * width + x, block, j * blockWidth, blockWidth);
            return block;
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++) Array.Copy(colors, j * blockWidth, Pixels, (y + j) * width + x, blockWidth);
        }

        /// <summary>
        /// Empty here, as nothing is drawn; in Unity, Apply uploads the pixel changes to the
        /// graphics card.
        /// </summary>
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var data = new byte[width * height * 4];
            for (int i = 0; i < Pixels.Length; i++)
            {
                var c = Pixels[i];
                int o = (((height - 1 - i / width) * width) + i % width) * 4;
                data[o] = (byte)(c.r * 255); data[o + 1] = (byte)(c.g * 255); data[o + 2] = (byte)(c.b * 255); data[o + 3] = (byte)(c.a * 255);
            }
            using var png = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, png);
            return png.ToArray();
        }

        public bool LoadImage(byte[] data)
        {
            var image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            width = image.Width; height = image.Height; pixels = new Color[width * height];
            for (int i = 0; i < pixels.Length; i++)
            {
                int o = (((height - 1 - i / width) * width) + i % width) * 4;
                pixels[i] = new Color(image.Data[o] / 255f, image.Data[o + 1] / 255f, image.Data[o + 2] / 255f, image.Data[o + 3] / 255f);
            }
            return true;
        }
    }

    public static class ScreenCapture
    {
        public static Texture2D CaptureScreenshotAsTexture() => new Texture2D(Screen.width, Screen.height, TextureFormat.RGBA32, false);
    }
}
