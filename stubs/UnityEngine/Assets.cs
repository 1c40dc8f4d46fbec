// Part of the headless Unity engine stand-in: blank assets (clips, sprites, textures, materials, controllers).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	/// <summary>A sound asset; no samples, only its length in seconds.</summary>
	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AnimationClip : Object
	{
		public float length { get; set; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	/// <summary>A texture with a size and no pixels.</summary>
	public class Texture2D : Texture
	{
		public Texture2D() { }
		/// <summary>
		/// The format and mipChain arguments are ignored here, while Unity uses them for the pixel
		/// format and mipmaps.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { this.width = width; this.height = height; }

		/// <summary>
		/// This is an empty body: Unity copies pixels from the active render target into the
		/// texture, but this stub copies nothing.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		/// <summary>A valid PNG of the texture's size, all pixels transparent black.</summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
			{
				byte[] row = new byte[1 + width * 4];
				for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			BigEndian(ihdr, 0, width);
			BigEndian(ihdr, 4, height);
			ihdr[8] = 8;
			ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		/// <summary>Takes the size from PNG data; false if the data is no PNG.</summary>
		public bool LoadImage(byte[] data)
		{
			// Only the IHDR width and height are read and no pixels are kept, while Unity also
			// accepts JPG and loads the pixels.
			if (data == null || data.Length < 24 || data[0] != 137 || data[1] != 80) return false;
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}

		static void BigEndian(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			BigEndian(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
			}
			byte[] tail = new byte[4];
			BigEndian(tail, 0, (int)~crc);
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			s.Write(tail, 0, 4);
		}
	}

	public class RenderTexture : Texture { }

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot };
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

		public Material() { }
		/// <summary>A copy of source, as Unity's copy constructor makes.</summary>
		public Material(Material source)
		{
			// Only the name, offset and scales are copied here, while Unity's copy also takes the
			// shader and other properties.
			name = source.name;
			mainTextureOffset = source.mainTextureOffset;
			foreach (KeyValuePair<string, Vector2> kv in source.scales) scales[kv.Key] = kv.Value;
		}

		public Vector2 mainTextureOffset { get; set; }
		public void SetTextureScale(string name, Vector2 value) { scales[name] = value; }
	}

	public sealed class MaterialPropertyBlock
	{
		internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public void SetColor(string name, Color value) { values[name] = value; }
		public void SetFloat(string name, float value) { values[name] = value; }
	}

	/// <summary>Base of data assets (used by package stand-ins, e.g. Anima2D's SpriteMesh).</summary>
	public class ScriptableObject : Object { }

	public class RuntimeAnimatorController : Object { }

	/// <summary>Replaces clips of a base controller by clip name.</summary>
	public class AnimatorOverrideController : RuntimeAnimatorController
	{
		readonly Dictionary<string, AnimationClip> overrides = new Dictionary<string, AnimationClip>();

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public AnimationClip this[string name]
		{
			get { AnimationClip c; overrides.TryGetValue(name, out c); return c; }
			set { overrides[name] = value; }
		}
	}
}
