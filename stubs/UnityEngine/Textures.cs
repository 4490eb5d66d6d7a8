// Stand-in for the Unity engine (UnityEngine): Texture, Texture2D (pixels in memory, PNG/JPG via Stb), RenderTexture; no renderer.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;
using WriteComponents = StbImageWriteSharp.ColorComponents;

namespace UnityEngine
{
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        /// <summary>
        /// depth is ignored here; in Unity it sets the bits of the depth buffer.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    // As in Unity, row y = 0 is the bottom row of the image.
    public class Texture2D : Texture
    {
        Color[] pixels;
        readonly TextureFormat format = TextureFormat.ARGB32;

        public Texture2D(int width, int height) => Resize(width, height);
        /// <summary>
        /// mipChain is ignored: no mip levels are kept, whereas Unity allocates them when it is
        /// true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) => this.format = format;

        void Resize(int w, int h) { width = w; height = h; pixels = new Color[w * h]; }

        // Outside the texture the pixels repeat (Unity's default wrap mode).
        public Color GetPixel(int x, int y) => pixels[(y % height + height) % height * width + (x % width + width) % width];

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || x + blockWidth > width || y + blockHeight > height)
                throw new ArgumentException($"Texture rectangle is out of bounds ({x}, {y}, {blockWidth}, {blockHeight} in {width}x{height})");
            var block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(pixels, (y + j) * width + x, block, j * blockWidth, blockWidth);
            return block;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length < pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, pixels, pixels.Length);
        }

        /// <summary>
        /// Empty, where Unity uploads the changed pixels to the GPU; here SetPixels and LoadImage
        /// take effect at once.
        /// </summary>
        public void Apply() { }

        // The screen is blank: what is read is black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            // Only the size of source counts; its x and y, which in Unity pick the screen area to
            // read, are ignored.
            for (int y = destY; y < Math.Min(height, destY + (int)source.height); y++)
                for (int x = destX; x < Math.Min(width, destX + (int)source.width); x++)
                    pixels[y * width + x] = Color.black;
        }

        public bool LoadImage(byte[] data)
        {
            ImageResult img;
            try { img = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            Resize(img.Width, img.Height);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int i = ((height - 1 - y) * width + x) * 4;
                    pixels[y * width + x] = new Color(img.Data[i] / 255f, img.Data[i + 1] / 255f, img.Data[i + 2] / 255f, img.Data[i + 3] / 255f);
                }
            return true;
        }

        public byte[] EncodeToPNG() => Encode(format == TextureFormat.RGB24 ? 3 : 4, (w, data, comps, s) => w.WritePng(data, width, height, comps, s));
        public byte[] EncodeToJPG(int quality) => Encode(3, (w, data, comps, s) => w.WriteJpg(data, width, height, comps, s, quality));

        // Image files hold the top row first.
        byte[] Encode(int channels, Action<ImageWriter, byte[], WriteComponents, Stream> write)
        {
            var data = new byte[width * height * channels];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[(height - 1 - y) * width + x];
                    int i = (y * width + x) * channels;
                    data[i] = Byte(c.r); data[i + 1] = Byte(c.g); data[i + 2] = Byte(c.b);
                    if (channels == 4) data[i + 3] = Byte(c.a);
                }
            var stream = new MemoryStream();
            write(new ImageWriter(), data, channels == 3 ? WriteComponents.RedGreenBlue : WriteComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }

        static byte Byte(float v) => (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f);
    }
}
