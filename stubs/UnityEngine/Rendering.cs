// Stand-in for the Unity engine: renderers, meshes, materials, shaders and textures (state only, nothing drawn).
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	/// <summary>
	/// Only property state is kept. A texture has a size but no pixels, and material properties are
	/// stored without any shader reading them. ReadPixels, Apply and Release do nothing here, where
	/// Unity would copy, upload or free pixel data.
	/// </summary>
	public enum TextureFormat
	{
		RGB24 = 3,
	}

	public sealed class Mesh : Object
	{
	}

	public sealed class Shader : Object
	{
		/// <summary>Every shader name is known.</summary>
		public static Shader Find (string pName)
		{
			// Each call returns a new object under the asked name, even for names no shader has.
			// Unity gives null for an unknown name.
			Shader shader = new Shader ();
			shader.name = pName;
			return shader;
		}
	}

	public class Texture : Object
	{
		internal int mWidth = 1;
		internal int mHeight = 1;

		public int width { get { return mWidth; } }
		public int height { get { return mHeight; } }
	}

	public sealed class Texture2D : Texture
	{
		/// <summary>A blank 1x1 texture.</summary>
		Texture2D ()
		{
		}

		/// <summary>
		/// The format and mipmap flag are ignored. Unity allocates pixels in that format, with
		/// mipmaps if asked.
		/// </summary>
		public Texture2D (int pWidth, int pHeight, TextureFormat pFormat, bool pMipmap)
		{
			mWidth = pWidth;
			mHeight = pHeight;
		}

		public void ReadPixels (Rect pSource, int pDestX, int pDestY)
		{
		}

		public void Apply ()
		{
		}

		/// <summary>A real PNG of the texture's size; the stand-in keeps no pixels, so they are all black.</summary>
		public byte[] EncodeToPNG ()
		{
			MemoryStream raw = new MemoryStream ();
			for (int y = 0; y < height; y++)
				raw.Write (new byte[1 + width * 3], 0, 1 + width * 3);
			MemoryStream png = new MemoryStream ();
			png.Write (new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			MemoryStream header = new MemoryStream ();
			WriteInt (header, (uint)width);
			WriteInt (header, (uint)height);
			header.Write (new byte[] { 8, 2, 0, 0, 0 }, 0, 5);
			WriteChunk (png, "IHDR", header.ToArray ());
			WriteChunk (png, "IDAT", Zlib (raw.ToArray ()));
			WriteChunk (png, "IEND", new byte[0]);
			return png.ToArray ();
		}

		static byte[] Zlib (byte[] pData)
		{
			MemoryStream result = new MemoryStream ();
			result.WriteByte (0x78);
			result.WriteByte (0x01);
			using (DeflateStream deflate = new DeflateStream (result, CompressionMode.Compress, true))
				deflate.Write (pData, 0, pData.Length);
			uint a = 1, b = 0;
			foreach (byte value in pData) {
				a = (a + value) % 65521;
				b = (b + a) % 65521;
			}
			WriteInt (result, (b << 16) | a);
			return result.ToArray ();
		}

		static void WriteChunk (Stream pStream, string pType, byte[] pData)
		{
			byte[] chunk = new byte[4 + pData.Length];
			for (int i = 0; i < 4; i++)
				chunk [i] = (byte)pType [i];
			pData.CopyTo (chunk, 4);
			uint crc = 0xFFFFFFFF;
			foreach (byte value in chunk) {
				crc ^= value;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			WriteInt (pStream, (uint)pData.Length);
			pStream.Write (chunk, 0, chunk.Length);
			WriteInt (pStream, ~crc);
		}

		static void WriteInt (Stream pStream, uint pValue)
		{
			pStream.Write (new byte[] { (byte)(pValue >> 24), (byte)(pValue >> 16), (byte)(pValue >> 8), (byte)pValue }, 0, 4);
		}
	}

	public sealed class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }

		public RenderTexture (int pWidth, int pHeight, int pDepth)
		{
			mWidth = pWidth;
			mHeight = pHeight;
		}

		public void Release ()
		{
		}
	}

	/// <summary>Named properties kept as set; color and mainTexture are "_Color" and "_MainTex".</summary>
	public class Material : Object
	{
		Shader mShader;
		Dictionary<string, object> mProperties = new Dictionary<string, object> ();
		Vector2 mMainTextureOffset;

		/// <summary>A blank material.</summary>
		Material ()
		{
		}

		public Material (Shader pShader)
		{
			mShader = pShader;
		}

		public Shader shader {
			get { return mShader; }
			set { mShader = value; }
		}

		public Color color {
			get { return GetColor ("_Color"); }
			set { SetColor ("_Color", value); }
		}

		public Texture mainTexture {
			get {
				object value;
				return mProperties.TryGetValue ("_MainTex", out value) ? value as Texture : null;
			}
			set { mProperties ["_MainTex"] = value; }
		}

		public Vector2 mainTextureOffset {
			get { return mMainTextureOffset; }
			set { mMainTextureOffset = value; }
		}

		/// <summary>Unset colors are white.</summary>
		public Color GetColor (string pName)
		{
			object value;
			return mProperties.TryGetValue (pName, out value) && value is Color ? (Color)value : Color.white;
		}

		public void SetColor (string pName, Color pColor)
		{
			mProperties [pName] = pColor;
		}

		public void SetFloat (string pName, float pValue)
		{
			mProperties [pName] = pValue;
		}

		public void SetVector (string pName, Vector4 pValue)
		{
			mProperties [pName] = pValue;
		}

		public void CopyPropertiesFromMaterial (Material pMaterial)
		{
			mProperties = new Dictionary<string, object> (pMaterial.mProperties);
			mMainTextureOffset = pMaterial.mMainTextureOffset;
		}

		internal override Object CloneAsset ()
		{
			Material copy = (Material)base.CloneAsset ();
			copy.mProperties = new Dictionary<string, object> (mProperties);
			return copy;
		}
	}

	public class Renderer : Component
	{
		[SerializeField] Material[] mMaterials = new Material[0];
		bool mInstanced;

		/// <summary>This renderer's own copy of its first material (made at first use, as Unity does).</summary>
		public Material material {
			get {
				InstanceMaterials ();
				return mMaterials.Length > 0 ? mMaterials [0] : null;
			}
			set {
				if (mMaterials.Length == 0)
					mMaterials = new Material[1];
				mMaterials [0] = value;
				mInstanced = true;
			}
		}

		public Material[] materials {
			get {
				InstanceMaterials ();
				return (Material[])mMaterials.Clone ();
			}
			set {
				mMaterials = value != null ? (Material[])value.Clone () : new Material[0];
				mInstanced = true;
			}
		}

		void InstanceMaterials ()
		{
			if (mInstanced)
				return;
			mInstanced = true;
			if (mMaterials.Length == 0)
				mMaterials = new Material[] { new Material (Shader.Find ("Diffuse")) };
			for (int i = 0; i < mMaterials.Length; i++)
				if (mMaterials [i] != null)
					mMaterials [i] = (Material)Instantiate (mMaterials [i]);
		}
	}

	public class SkinnedMeshRenderer : Renderer
	{
		[SerializeField] Transform[] mBones = new Transform[0];
		[SerializeField] Mesh mSharedMesh;
		[SerializeField] Transform mRootBone;
		[SerializeField] bool mUpdateWhenOffscreen;

		public Transform[] bones {
			get { return (Transform[])mBones.Clone (); }
			set { mBones = value != null ? (Transform[])value.Clone () : new Transform[0]; }
		}

		public Mesh sharedMesh {
			get { return mSharedMesh; }
			set { mSharedMesh = value; }
		}

		public Transform rootBone {
			get { return mRootBone; }
			set { mRootBone = value; }
		}

		public bool updateWhenOffscreen {
			get { return mUpdateWhenOffscreen; }
			set { mUpdateWhenOffscreen = value; }
		}
	}
}
