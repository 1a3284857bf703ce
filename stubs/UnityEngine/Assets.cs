// Stand-in for Unity's asset types without a renderer: TextAsset, Texture/Texture2D (a pixel array
// with real PNG encoding and decoding), Sprite, Material (keeps the values set on it), Shader,
// AudioClip and ScriptableObject.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;

		internal TextAsset(byte[] data)
		{
			this.data = data;
		}

		public string text { get { return Encoding.UTF8.GetString(data); } }

		public byte[] bytes { get { return (byte[])data.Clone(); } }

		public override string ToString() { return text; }
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
		ATC_RGBA8 = 36,
		ETC2_RGBA8 = 47,
	}

	public enum FilterMode
	{
		Point = 0,
		Bilinear = 1,
		Trilinear = 2,
	}

	public enum TextureWrapMode
	{
		Repeat = 0,
		Clamp = 1,
	}

	public class Texture : Object
	{
		internal int texWidth;
		internal int texHeight;

		public virtual int width { get { return texWidth; } }
		public virtual int height { get { return texHeight; } }
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; }
		public float mipMapBias { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		Color32[] pixels;

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			texWidth = width;
			texHeight = height;
			format = textureFormat;
			pixels = new Color32[width * height];
			filterMode = FilterMode.Bilinear;
		}

		public TextureFormat format { get; private set; }

		static Texture2D white;
		public static Texture2D whiteTexture
		{
			get
			{
				if (white == null)
				{
					white = new Texture2D(4, 4, TextureFormat.RGBA32, false);
					Color32[] p = white.pixels;
					for (int i = 0; i < p.Length; i++) p[i] = new Color32(255, 255, 255, 255);
				}
				return white;
			}
		}

		// Row 0 is the bottom row, as in Unity.
		public Color GetPixel(int x, int y)
		{
			// Out-of-range coordinates are always clamped in this stub, whatever wrapMode says,
			// unlike Unity, which repeats them when wrapMode is Repeat.
			x = Mathf.Clamp(x, 0, texWidth - 1);
			y = Mathf.Clamp(y, 0, texHeight - 1);
			return pixels[y * texWidth + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= texWidth || y >= texHeight) return;
			pixels[y * texWidth + x] = color;
		}

		public Color[] GetPixels()
		{
			Color[] result = new Color[pixels.Length];
			for (int i = 0; i < pixels.Length; i++) result[i] = pixels[i];
			return result;
		}

		public void SetPixels(Color[] colors)
		{
			if (colors.Length != pixels.Length) throw new ArgumentException("Array size must be at least width*height");
			for (int i = 0; i < pixels.Length; i++) pixels[i] = colors[i];
		}

		public Color32[] GetPixels32()
		{
			return (Color32[])pixels.Clone();
		}

		public void SetPixels32(Color32[] colors)
		{
			if (colors.Length != pixels.Length) throw new ArgumentException("Array size must be at least width*height");
			Array.Copy(colors, pixels, pixels.Length);
		}

		/// <summary>
		/// Apply does nothing in this stub, unlike Unity, which uploads the changed pixels to the
		/// GPU; here the pixel array is the only copy.
		/// </summary>
		public void Apply() { }

		// No frame buffer here: the pixels read are blank (opaque black).
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					SetPixel(destX + x, destY + y, Color.black);
		}

		public byte[] EncodeToPNG()
		{
			return Png.Encode(texWidth, texHeight, pixels);
		}

		public bool LoadImage(byte[] data)
		{
			int w, h;
			// Only PNG data is read in this stub, so JPG data gives false, unlike Unity, which
			// loads both PNG and JPG.
			Color32[] p = Png.Decode(data, out w, out h);
			if (p == null) return false;
			texWidth = w;
			texHeight = h;
			pixels = p;
			format = TextureFormat.RGBA32;
			return true;
		}
	}

	// PNG files: 8-bit RGBA written; 8-bit grey, RGB, palette, grey+alpha and RGBA read (not interlaced).
	internal static class Png
	{
		static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
		static uint[] crcTable;

		static uint Crc(byte[] type, byte[] data)
		{
			if (crcTable == null)
			{
				crcTable = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					crcTable[n] = c;
				}
			}
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in type) crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
			foreach (byte b in data) crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
			return crc ^ 0xFFFFFFFFu;
		}

		static void WriteUInt(Stream s, uint v)
		{
			s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v);
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] t = Encoding.ASCII.GetBytes(type);
			WriteUInt(s, (uint)data.Length);
			s.Write(t, 0, 4);
			s.Write(data, 0, data.Length);
			WriteUInt(s, Crc(t, data));
		}

		internal static byte[] Encode(int width, int height, Color32[] pixels)
		{
			MemoryStream raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					Color32 c = pixels[y * width + x];
					raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
				}
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);

			MemoryStream ihdr = new MemoryStream();
			WriteUInt(ihdr, (uint)width);
			WriteUInt(ihdr, (uint)height);
			ihdr.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);

			MemoryStream png = new MemoryStream();
			png.Write(Signature, 0, Signature.Length);
			Chunk(png, "IHDR", ihdr.ToArray());
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static int ReadInt(byte[] d, int i) { return (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3]; }

		internal static Color32[] Decode(byte[] data, out int width, out int height)
		{
			width = height = 0;
			if (data == null || data.Length < 8) return null;
			for (int i = 0; i < 8; i++) if (data[i] != Signature[i]) return null;
			int depth = 0, colorType = 0, interlace = 0;
			byte[] palette = null, alpha = null;
			MemoryStream idat = new MemoryStream();
			int pos = 8;
			while (pos + 8 <= data.Length)
			{
				int len = ReadInt(data, pos);
				string type = Encoding.ASCII.GetString(data, pos + 4, 4);
				int start = pos + 8;
				if (len < 0 || start + len > data.Length) return null;
				if (type == "IHDR")
				{
					width = ReadInt(data, start);
					height = ReadInt(data, start + 4);
					depth = data[start + 8];
					colorType = data[start + 9];
					interlace = data[start + 12];
				}
				else if (type == "PLTE") palette = data.AsSpan(start, len).ToArray();
				else if (type == "tRNS") alpha = data.AsSpan(start, len).ToArray();
				else if (type == "IDAT") idat.Write(data, start, len);
				else if (type == "IEND") break;
				pos = start + len + 4;
			}
			int channels = colorType == 0 ? 1 : colorType == 2 ? 3 : colorType == 3 ? 1 : colorType == 4 ? 2 : colorType == 6 ? 4 : 0;
			if (depth != 8 || interlace != 0 || channels == 0 || width <= 0 || height <= 0) return null;
			if (colorType == 3 && palette == null) return null;

			MemoryStream raw = new MemoryStream();
			idat.Position = 0;
			try
			{
				using (ZLibStream zs = new ZLibStream(idat, CompressionMode.Decompress)) zs.CopyTo(raw);
			}
			catch (InvalidDataException)
			{
				return null;
			}
			byte[] r = raw.ToArray();
			int stride = width * channels;
			if (r.Length < (stride + 1) * height) return null;

			byte[] prev = new byte[stride];
			byte[] line = new byte[stride];
			Color32[] pixels = new Color32[width * height];
			for (int y = 0; y < height; y++)
			{
				int filter = r[y * (stride + 1)];
				Array.Copy(r, y * (stride + 1) + 1, line, 0, stride);
				for (int i = 0; i < stride; i++)
				{
					int a = i >= channels ? line[i - channels] : 0;
					int b = prev[i];
					int c = i >= channels ? prev[i - channels] : 0;
					int add = 0;
					switch (filter)
					{
						case 1: add = a; break;
						case 2: add = b; break;
						case 3: add = (a + b) / 2; break;
						case 4:
							int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
							add = pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
							break;
					}
					line[i] = (byte)(line[i] + add);
				}
				int row = height - 1 - y;
				for (int x = 0; x < width; x++)
				{
					int o = x * channels;
					Color32 px;
					switch (colorType)
					{
						case 0: px = new Color32(line[o], line[o], line[o], 255); break;
						case 2: px = new Color32(line[o], line[o + 1], line[o + 2], 255); break;
						case 3:
							int k = line[o];
							px = new Color32(palette[k * 3], palette[k * 3 + 1], palette[k * 3 + 2], alpha != null && k < alpha.Length ? alpha[k] : (byte)255);
							break;
						case 4: px = new Color32(line[o], line[o], line[o], line[o + 1]); break;
						default: px = new Color32(line[o], line[o + 1], line[o + 2], line[o + 3]); break;
					}
					pixels[row * width + x] = px;
				}
				byte[] t = prev; prev = line; line = t;
			}
			return pixels;
		}
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			// The pivot and pixelsPerUnit are ignored in this stub, unlike Unity, which builds the
			// sprite's geometry from them.
			Sprite s = new Sprite();
			s.texture = texture;
			s.rect = rect;
			return s;
		}
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			Shader s;
			// Any name gives a shader here, made and cached on first use, unlike Unity, which
			// returns null when no shader has that name.
			if (!shaders.TryGetValue(name, out s))
			{
				s = new Shader();
				s.name = name;
				shaders[name] = s;
			}
			return s;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			foreach (KeyValuePair<string, object> kv in source.values) values[kv.Key] = kv.Value;
		}

		public Shader shader { get; set; }

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		T Get<T>(string name)
		{
			object v;
			return values.TryGetValue(name, out v) && v is T ? (T)v : default(T);
		}

		public void SetFloat(string name, float value) { values[name] = value; }
		public float GetFloat(string name) { return Get<float>(name); }
		public void SetColor(string name, Color value) { values[name] = value; }
		public Color GetColor(string name) { return Get<Color>(name); }
		public void SetVector(string name, Vector4 value) { values[name] = value; }
		public Vector4 GetVector(string name) { return Get<Vector4>(name); }
		public void SetTexture(string name, Texture value) { values[name] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(name); }
	}

	public sealed class AudioClip : Object
	{
		public float length { get; private set; }

		// Reads the length from a RIFF/WAVE header ("fmt " and "data" chunks).
		internal static AudioClip FromWav(byte[] d)
		{
			AudioClip clip = new AudioClip();
			if (d.Length < 12 || Encoding.ASCII.GetString(d, 0, 4) != "RIFF" || Encoding.ASCII.GetString(d, 8, 4) != "WAVE") return clip;
			int pos = 12, bytesPerFrame = 0, frequency = 0;
			while (pos + 8 <= d.Length)
			{
				string id = Encoding.ASCII.GetString(d, pos, 4);
				int len = BitConverter.ToInt32(d, pos + 4);
				if (id == "fmt " && pos + 24 <= d.Length)
				{
					frequency = BitConverter.ToInt32(d, pos + 12);
					bytesPerFrame = BitConverter.ToInt16(d, pos + 20);
				}
				else if (id == "data" && bytesPerFrame > 0 && frequency > 0)
					clip.length = (float)(len / bytesPerFrame) / frequency;
				if (len < 0) break;
				pos += 8 + len + (len & 1);
			}
			return clip;
		}
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			Cloner.Normalize(so);
			return so;
		}
	}
}
