// Stand-in for Unity's Texture2D: an image made in code or loaded from PNG bytes, kept as a real pixel array
// (rows from the bottom, as Unity's); SetPixels/GetPixels, bilinear sampling, PNG encoding and decoding work.
// ReadPixels copies the pixels of RenderTexture.active (with none active, the screen, which holds nothing: it leaves them).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height)
            : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
            : this(width, height, textureFormat, mipChain, false)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
            pixels = new Color[Math.Max(0, width) * Math.Max(0, height)];
        }

        public TextureFormat format { get; private set; }
        public bool isReadable => true;

        public Color GetPixel(int x, int y)
        {
            if (width == 0 || height == 0) return Color.clear;
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return pixels[y * width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            pixels[y * width + x] = color;
        }

        public Color GetPixelBilinear(float u, float v)
        {
            if (width == 0 || height == 0) return Color.clear;
            float fx = u * width - 0.5f, fy = v * height - 0.5f;
            int x0 = Mathf.FloorToInt(fx), y0 = Mathf.FloorToInt(fy);
            float tx = fx - x0, ty = fy - y0;
            var a = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
            var b = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
            return Color.Lerp(a, b, ty);
        }

        public Color[] GetPixels() => (Color[])pixels.Clone();

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var r = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = GetPixel(x + i, y + j);
            return r;
        }

        public Color32[] GetPixels32()
        {
            var r = new Color32[pixels.Length];
            for (int i = 0; i < r.Length; i++) r[i] = pixels[i];
            return r;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length < pixels.Length) throw new ArgumentException("Texture2D.SetPixels: size of data to be filled was larger than array size");
            Array.Copy(colors, pixels, pixels.Length);
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }

        public void SetPixels32(Color32[] colors)
        {
            for (int i = 0; i < pixels.Length && i < colors.Length; i++) pixels[i] = colors[i];
        }

        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps)
        {
        }

        public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
        {
        }

        public bool Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
            return true;
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            var from = RenderTexture.active;
            if (from == null) return;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, from.GetPixel((int)source.x + x, (int)source.y + y));
        }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) => ReadPixels(source, destX, destY);

        // PNG, 8-bit RGBA, rows written top first.
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[y * width + x];
                    raw.WriteByte(c.r);
                    raw.WriteByte(c.g);
                    raw.WriteByte(c.b);
                    raw.WriteByte(c.a);
                }
            }

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            WriteChunk(png, "IHDR", header);
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
            WriteChunk(png, "IDAT", z.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        // Reads a PNG (8-bit gray, gray+alpha, RGB or RGBA, not interlaced); other data leaves the texture as it is.
        public bool LoadImage(byte[] data) => LoadImage(data, false);

        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            try
            {
                if (data == null || data.Length < 8 || data[0] != 137 || data[1] != 80) return false;
                int pos = 8, w = 0, h = 0, channels = 0;
                var idat = new MemoryStream();
                while (pos + 8 <= data.Length)
                {
                    int len = ReadInt(data, pos);
                    string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
                    int body = pos + 8;
                    if (type == "IHDR")
                    {
                        w = ReadInt(data, body);
                        h = ReadInt(data, body + 4);
                        if (data[body + 8] != 8 || data[body + 12] != 0) return false;
                        switch (data[body + 9])
                        {
                            case 0: channels = 1; break;
                            case 2: channels = 3; break;
                            case 4: channels = 2; break;
                            case 6: channels = 4; break;
                            default: return false;
                        }
                    }
                    else if (type == "IDAT")
                    {
                        idat.Write(data, body, len);
                    }
                    else if (type == "IEND")
                    {
                        break;
                    }

                    pos = body + len + 4;
                }

                if (channels == 0) return false;
                idat.Position = 0;
                var raw = new MemoryStream();
                using (var zs = new ZLibStream(idat, CompressionMode.Decompress)) zs.CopyTo(raw);
                var bytes = raw.ToArray();
                int stride = w * channels;
                var prev = new byte[stride];
                var cur = new byte[stride];
                var result = new Color[w * h];
                for (int row = 0; row < h; row++)
                {
                    int off = row * (stride + 1);
                    byte filter = bytes[off];
                    for (int i = 0; i < stride; i++)
                    {
                        int a = i >= channels ? cur[i - channels] : 0, b = prev[i], c = i >= channels ? prev[i - channels] : 0;
                        int x = bytes[off + 1 + i];
                        switch (filter)
                        {
                            case 1: x += a; break;
                            case 2: x += b; break;
                            case 3: x += (a + b) / 2; break;
                            case 4: x += Paeth(a, b, c); break;
                        }

                        cur[i] = (byte)x;
                    }

                    int y = h - 1 - row;
                    for (int px = 0; px < w; px++)
                    {
                        int i = px * channels;
                        byte r, g, bl, al = 255;
                        if (channels <= 2) { r = g = bl = cur[i]; if (channels == 2) al = cur[i + 1]; }
                        else { r = cur[i]; g = cur[i + 1]; bl = cur[i + 2]; if (channels == 4) al = cur[i + 3]; }
                        result[y * w + px] = new Color32(r, g, bl, al);
                    }

                    var t = prev;
                    prev = cur;
                    cur = t;
                }

                width = w;
                height = h;
                pixels = result;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        static int Paeth(int a, int b, int c)
        {
            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }

        static int ReadInt(byte[] d, int o) => (d[o] << 24) | (d[o + 1] << 16) | (d[o + 2] << 8) | d[o + 3];

        static void WriteInt(byte[] d, int o, int v)
        {
            d[o] = (byte)(v >> 24);
            d[o + 1] = (byte)(v >> 16);
            d[o + 2] = (byte)(v >> 8);
            d[o + 3] = (byte)v;
        }

        static void WriteChunk(Stream s, string type, byte[] body)
        {
            var head = new byte[8];
            WriteInt(head, 0, body.Length);
            var typeBytes = System.Text.Encoding.ASCII.GetBytes(type);
            Array.Copy(typeBytes, 0, head, 4, 4);
            s.Write(head, 0, 8);
            s.Write(body, 0, body.Length);
            uint crc = Crc(typeBytes, 0xffffffffu);
            crc = Crc(body, crc) ^ 0xffffffffu;
            var tail = new byte[4];
            WriteInt(tail, 0, (int)crc);
            s.Write(tail, 0, 4);
        }

        static uint Crc(byte[] data, uint crc)
        {
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320u ^ (crc >> 1) : crc >> 1;
            }

            return crc;
        }
    }
}
