// Stand-in for Unity's Texture, Texture2D, RenderTexture and Sprite (engine stand-in, see README).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	/// <summary>
	/// Textures are plain byte arrays with no GPU side, so Apply uploads nothing. Unlike Unity,
	/// LoadImage reads only a PNG or JPEG size and leaves the pixels blank. ReadPixels writes
	/// black. EncodeToPNG returns a loaded PNG's own bytes until a pixel is set, rather than
	/// encoding the pixels.
	/// </summary>
	public enum TextureFormat
	{
		Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, BGRA32 = 14
	}

	public class Texture : Object
	{
		internal int w, h;

		public int width { get { return w; } }
		public int height { get { return h; } }
	}

	public class RenderTexture : Texture
	{
		public int depth;

		public RenderTexture(int width, int height, int depth) { w = width; h = height; this.depth = depth; }

		public void Release() { }
	}

	// Pixels are kept as RGBA bytes, row 0 at the bottom as in Unity.
	public class Texture2D : Texture
	{
		byte[] pixels;
		byte[] loadedPng;
		public TextureFormat format { get; private set; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			format = textureFormat;
			Resize(width, height);
		}

		void Resize(int width, int height)
		{
			w = width;
			h = height;
			pixels = new byte[w * h * 4];
		}

		// Reads the size from a PNG or JPEG header; the pixels are not decoded (left blank) and the bytes are kept.
		public bool LoadImage(byte[] data)
		{
			int iw = 0, ih = 0;
			bool png = data.Length > 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
			if (png)
			{
				iw = Be(data, 16, 4);
				ih = Be(data, 20, 4);
			}
			else if (data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
			{
				for (int i = 2; i + 9 < data.Length;)
				{
					if (data[i] != 0xFF) return false;
					byte m = data[i + 1];
					if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
					{
						ih = Be(data, i + 5, 2);
						iw = Be(data, i + 7, 2);
						break;
					}
					i += 2 + Be(data, i + 2, 2);
				}
			}
			if (iw <= 0 || ih <= 0) return false;
			format = png ? TextureFormat.RGBA32 : TextureFormat.RGB24;
			Resize(iw, ih);
			loadedPng = png ? (byte[])data.Clone() : null;
			return true;
		}

		static int Be(byte[] d, int at, int n)
		{
			int v = 0;
			for (int i = 0; i < n; i++) v = (v << 8) | d[at + i];
			return v;
		}

		public void SetPixel(int x, int y, Color c)
		{
			// Out-of-range pixels are dropped here, while Unity clamps or repeats them by the
			// texture's wrap mode.
			if (x < 0 || y < 0 || x >= w || y >= h) return;
			int i = (y * w + x) * 4;
			pixels[i] = B(c.r);
			pixels[i + 1] = B(c.g);
			pixels[i + 2] = B(c.b);
			pixels[i + 3] = format == TextureFormat.RGB24 ? (byte)255 : B(c.a);
			loadedPng = null;
		}

		static byte B(float f) { return (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255f); }

		// The stand-in screen is never drawn on, so it reads as opaque black.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					SetPixel(destX + x, destY + y, Color.black);
		}

		public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false)
		{
		}

		public byte[] EncodeToPNG()
		{
			if (loadedPng != null) return (byte[])loadedPng.Clone();
			bool alpha = format != TextureFormat.RGB24;
			int bpp = alpha ? 4 : 3;
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
			{
				byte[] row = new byte[1 + w * bpp];
				for (int y = h - 1; y >= 0; y--)
				{
					for (int x = 0; x < w; x++)
						Buffer.BlockCopy(pixels, (y * w + x) * 4, row, 1 + x * bpp, bpp);
					z.Write(row, 0, row.Length);
				}
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			PutBe(ihdr, 0, w);
			PutBe(ihdr, 4, h);
			ihdr[8] = 8;
			ihdr[9] = (byte)(alpha ? 6 : 2);
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void PutBe(byte[] d, int at, int v)
		{
			for (int i = 0; i < 4; i++) d[at + i] = (byte)(v >> (24 - 8 * i));
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] b = new byte[12 + data.Length];
			PutBe(b, 0, data.Length);
			for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
			Buffer.BlockCopy(data, 0, b, 8, data.Length);
			uint c = 0xFFFFFFFFu;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				c ^= b[i];
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
			}
			PutBe(b, 8 + data.Length, (int)~c);
			s.Write(b, 0, b.Length);
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { texture = texture, rect = rect, pivot = new Vector2(rect.width * pivot.x, rect.height * pivot.y), name = "" };
		}
	}
}
