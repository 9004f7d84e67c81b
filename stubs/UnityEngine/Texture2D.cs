// Stand-in for the Unity engine: only the members the game calls (see README).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    // Pixels are kept as set (rows from the bottom, as in Unity). LoadImage keeps the bytes and takes
    // a PNG's size from its header without decoding it.
    public class Texture2D : Texture
    {
        Color[] pixels;
        internal byte[] imageData;

        // The blank placeholder Resources makes for a missing image.
        Texture2D() : this(64, 64) { }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false) { }

        /// <summary>
        /// mipmap and linear are ignored in this stub; in Unity they decide whether the texture
        /// gets a mipmap chain and whether it is sampled in linear colour space.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
        {
            name = string.Empty;
            this.width = width;
            this.height = height;
            this.format = format;
        }

        public TextureFormat format { get; private set; }

        Color[] Pixels { get { return pixels ?? (pixels = new Color[width * height]); } }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) Pixels[y * width + x] = color;
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(Pixels, (y + j) * width + x, block, j * blockWidth, blockWidth);
            return block;
        }

        public void SetPixels(Color[] colors) { Array.Copy(colors, Pixels, Pixels.Length); }

        /// <summary>
        /// Apply does nothing in this stub, while Unity uploads the pixels set on the CPU to the
        /// GPU.
        /// </summary>
        public void Apply() { }

        // Nothing is rendered, so the pixels stay as they are.
        public void ReadPixels(Rect source, int destX, int destY) { }

        /// <summary>
        /// Anything but PNG returns false here, while Unity's LoadImage also accepts JPG data.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            imageData = data;
            byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
            if (data == null || data.Length < 24) return false;
            for (int i = 0; i < 8; i++) if (data[i] != signature[i]) return false;
            width = BigEndian(data, 16);
            height = BigEndian(data, 20);
            format = TextureFormat.RGBA32;
            pixels = null;
            return true;
        }

        // An 8-bit RGBA PNG of the pixels, top row first.
        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                for (int y = height - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    for (int x = 0; x < width; x++)
                    {
                        Color c = Pixels[y * width + x];
                        z.WriteByte(Byte(c.r)); z.WriteByte(Byte(c.g)); z.WriteByte(Byte(c.b)); z.WriteByte(Byte(c.a));
                    }
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            PutBigEndian(header, 0, width);
            PutBigEndian(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte Byte(float v) { return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f); }

        static int BigEndian(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }

        static void PutBigEndian(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] b = new byte[12 + data.Length];
            PutBigEndian(b, 0, data.Length);
            for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
            Array.Copy(data, 0, b, 8, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            PutBigEndian(b, 8 + data.Length, (int)~crc);
            s.Write(b, 0, b.Length);
        }
    }
}
