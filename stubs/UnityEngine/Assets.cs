// Stand-in for the Unity engine's assets: Texture/Texture2D (blank pixels, a real PNG encoder,
// a PNG's size read back), RenderTexture, Sprite, TextAsset, AssetBundle (blank placeholder assets
// named after the asked name) and Caching. Nothing is ever drawn, so textures stay blank.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		readonly TextureFormat format;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; this.format = format; }

		// copies from RenderTexture.active, which nothing ever renders into: the pixels stay blank
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		// a PNG's size (its pixels stay blank); false for what is no PNG
		public bool LoadImage(byte[] data)
		{
			if (data.Length < 24 || Encoding.ASCII.GetString(data, 12, 4) != "IHDR") return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}

		public byte[] EncodeToPNG()
		{
			int ch = format == TextureFormat.RGB24 ? 3 : 4;
			var raw = new byte[(width * ch + 1) * height]; // filter byte 0 + blank pixels per row
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var ihdr = new byte[13];
			BE(ihdr, 0, (uint)width); BE(ihdr, 4, (uint)height);
			ihdr[8] = 8; ihdr[9] = (byte)(ch == 3 ? 2 : 6);
			Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BE(byte[] b, int i, uint v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			var b = new byte[12 + data.Length];
			BE(b, 0, (uint)data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
			data.CopyTo(b, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
			}
			BE(b, 8 + data.Length, ~crc);
			s.Write(b, 0, b.Length);
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		bool created;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public bool Create() => created = width > 0 && height > 0;
		public void Release() => created = false;
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		Vector2 pivot; // in pixels

		// 100 pixels per world unit; pivot is given normalized (0..1)
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
			new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height) };

		public Bounds bounds => new Bounds(new Vector3((rect.width / 2 - pivot.x) / 100, (rect.height / 2 - pivot.y) / 100, 0), new Vector3(rect.width / 100, rect.height / 100, 0));
	}

	public class TextAsset : Object
	{
		public byte[] bytes => new byte[0];
	}

	public class AssetBundle : Object
	{
		// a blank asset NAME of TYPE (named, as in a bundle, after the file without its folder and extension)
		public Object LoadAsset(string name, Type type)
		{
			var o = type == typeof(Texture2D) ? new Texture2D(8, 8) : (Object)Activator.CreateInstance(type);
			o.name = Path.GetFileNameWithoutExtension(name);
			return o;
		}

		public void Unload(bool unloadAllLoadedObjects) { }
	}

	public static class Caching
	{
		// no download cache is kept here (LoadFromCacheOrDownload never downloads): nothing to clean
		public static bool CleanCache() => true;
	}
}
