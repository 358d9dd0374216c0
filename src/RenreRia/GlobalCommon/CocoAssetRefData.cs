using UnityEngine;

namespace RenreRia.GlobalCommon
{
	/// <summary>
	/// A Resources asset shared by several users. Each user takes a use and gives it back; the asset
	/// is loaded on demand and unloaded by CleanAllUnusedDatas once no use is left.
	/// </summary>
	public abstract class CocoAssetRefData
	{
		private string mResName;
		private System.Type mAssetType;
		private Object mAsset;
		private int mUseCount;

		protected CocoAssetRefData(string pResName, System.Type pAssetType)
		{
			mResName = pResName;
			mAssetType = pAssetType;
		}

		// the asset is at hand (loading it when needed)
		public bool IsDownloaded
		{
			get { return LoadAsset() != null; }
		}

		// unloads the asset when nobody uses it any more
		public void CleanAllUnusedDatas()
		{
			if (mUseCount > 0 || mAsset == null)
			{
				return;
			}
			Resources.UnloadAsset(mAsset);
			mAsset = null;
		}

		protected Object UseAssetObject()
		{
			Object asset = LoadAsset();
			if (asset != null)
			{
				mUseCount++;
			}
			return asset;
		}

		protected void UnuseAssetObject()
		{
			if (mUseCount > 0)
			{
				mUseCount--;
			}
		}

		private Object LoadAsset()
		{
			if (mAsset == null)
			{
				mAsset = Resources.Load(mResName, mAssetType);
			}
			return mAsset;
		}
	}

	/// <summary>
	/// A shared asset of type T.
	/// </summary>
	public class CocoAssetBundleAssetRefData<T> : CocoAssetRefData where T : Object
	{
		public CocoAssetBundleAssetRefData(string pResName)
			: base(pResName, typeof(T))
		{
		}

		public T UseAsset()
		{
			return UseAssetObject() as T;
		}

		public void UnuseAsset()
		{
			UnuseAssetObject();
		}
	}

	/// <summary>
	/// A shared texture.
	/// </summary>
	public class CocoTextureRefData : CocoAssetRefData
	{
		public CocoTextureRefData(string pResName)
			: base(pResName, typeof(Texture2D))
		{
		}

		public Texture2D UseTexture()
		{
			return UseAssetObject() as Texture2D;
		}

		public void UnuseTexture()
		{
			UnuseAssetObject();
		}
	}
}
