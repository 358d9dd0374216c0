using UnityEngine;
using System.Collections;

namespace RenreRia.GlobalCommon
{
	/// <summary>
	/// Global settings and small helpers shared by the whole game.
	/// </summary>
	public static class TallenorGlobalDefs
	{
		#region settings

		private static bool mSettingsMusicIsOn = true;

		/// <summary>
		/// The global sound switch, read by every sound player.
		/// </summary>
		public static bool Settings_MusicIsOn
		{
			get { return mSettingsMusicIsOn; }
			set { mSettingsMusicIsOn = value; }
		}

		#endregion


		#region objects

		public static GameObject AddChild(GameObject pParent, GameObject pPrefab)
		{
			return AddChild(pParent, null, pPrefab);
		}

		/// <summary>
		/// NGUI's AddChild (the instance under the parent with a reset local placement and the
		/// parent's layer), renamed pName unless that is null; a null prefab gives null.
		/// </summary>
		public static GameObject AddChild(GameObject pParent, string pName, GameObject pPrefab)
		{
			if (pPrefab == null)
			{
				return null;
			}
			GameObject tChild = NGUITools.AddChild(pParent, pPrefab);
			if (tChild != null && pName != null)
			{
				tChild.name = pName;
			}
			return tChild;
		}

		/// <summary>
		/// Frees assets no longer referenced, then the managed memory.
		/// </summary>
		public static IEnumerator CleanUnusedAssets()
		{
			yield return Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}

		#endregion


		#region positions

		/// <summary>
		/// The world point seen at the screen position that lies on the plane of world depth pZ.
		/// </summary>
		public static Vector3 GetWorldPos(Camera pCamera, Vector3 pScreenPos, float pZ)
		{
			Ray tRay = pCamera.ScreenPointToRay(pScreenPos);
			if (Mathf.Abs(tRay.direction.z) < 1e-6f)
			{
				Vector3 tPos = tRay.origin;
				tPos.z = pZ;
				return tPos;
			}
			return tRay.GetPoint((pZ - tRay.origin.z) / tRay.direction.z);
		}

		public static Vector3 GetWorldPosFromViewport(Camera pCamera, Vector3 pViewportPoint, float pZ)
		{
			Vector3 tScreenPos = new Vector3(pViewportPoint.x * Screen.width, pViewportPoint.y * Screen.height, 0f);
			return GetWorldPos(pCamera, tScreenPos, pZ);
		}

		#endregion


		#region NGUI

		/// <summary>
		/// Fits the texture's UV rect to the widget's shape without stretching it: it fills the
		/// widget and crops the overflow, or with pFitInside shows all of it and leaves margins.
		/// </summary>
		public static void NormalizeUITextureUVRect(this UITexture pUiTexture, bool pFitInside)
		{
			if (pUiTexture == null || pUiTexture.mainTexture == null)
			{
				return;
			}
			Texture tTexture = pUiTexture.mainTexture;
			Vector3 tScale = pUiTexture.transform.localScale;
			float tWidgetWidth = Mathf.Abs(pUiTexture.width * tScale.x);
			float tWidgetHeight = Mathf.Abs(pUiTexture.height * tScale.y);
			if (tWidgetWidth <= 0f || tWidgetHeight <= 0f || tTexture.width <= 0 || tTexture.height <= 0)
			{
				return;
			}
			float tWidgetAspect = tWidgetWidth / tWidgetHeight;
			float tTextureAspect = (float)tTexture.width / tTexture.height;

			Rect tUvRect = new Rect(0f, 0f, 1f, 1f);
			if ((tWidgetAspect > tTextureAspect) != pFitInside)
			{
				tUvRect.height = tTextureAspect / tWidgetAspect;
				tUvRect.y = (1f - tUvRect.height) * 0.5f;
			}
			else
			{
				tUvRect.width = tWidgetAspect / tTextureAspect;
				tUvRect.x = (1f - tUvRect.width) * 0.5f;
			}
			pUiTexture.uvRect = tUvRect;
		}

		#endregion
	}
}
