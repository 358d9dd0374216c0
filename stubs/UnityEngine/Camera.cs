// Stand-in for the Unity engine: Camera (state only, nothing rendered; screen/world conversions by a simple
// orthographic mapping through orthographicSize and the screen size).
namespace UnityEngine
{
	/// <summary>
	/// Keeps camera settings without rendering anything. Viewport coordinates from 0 to 1 map to
	/// plus or minus orthographicSize around the transform, widened by the pixelRect aspect ratio,
	/// and screen points pass through pixelRect to reach viewport coordinates.
	/// </summary>
	public class Camera : Behaviour
	{
		#region Fields
		[SerializeField] float mOrthographicSize = 5f;
		[SerializeField] float mNearClipPlane = 0.3f;
		[SerializeField] int mCullingMask = -1;
		[SerializeField] Rect mPixelRect;
		[SerializeField] bool mHasPixelRect;
		RenderTexture mTargetTexture;
		#endregion

		/// <summary>The first enabled, active camera tagged "MainCamera".</summary>
		public static Camera main {
			get {
				foreach (GameObject go in EngineLoop.SceneObjects ()) {
					if (go.tag != "MainCamera" || !go.activeInHierarchy)
						continue;
					Camera camera = go.GetComponent<Camera> ();
					if (camera != null && camera.enabled)
						return camera;
				}
				return null;
			}
		}

		#region Properties
		public float orthographicSize {
			get { return mOrthographicSize; }
			set { mOrthographicSize = value; }
		}

		public float nearClipPlane {
			get { return mNearClipPlane; }
			set { mNearClipPlane = value; }
		}

		public int cullingMask {
			get { return mCullingMask; }
			set { mCullingMask = value; }
		}

		public Rect pixelRect {
			get { return mHasPixelRect ? mPixelRect : new Rect (0f, 0f, Screen.width, Screen.height); }
			set {
				mPixelRect = value;
				mHasPixelRect = true;
			}
		}

		public RenderTexture targetTexture {
			get { return mTargetTexture; }
			set { mTargetTexture = value; }
		}

		/// <summary>Nothing is drawn.</summary>
		public void Render ()
		{
		}
		#endregion

		#region Conversions
		/// <summary>Half the view's width and height in world units.</summary>
		Vector2 HalfView {
			get {
				Rect rect = pixelRect;
				float aspect = rect.height > 0f ? rect.width / rect.height : 1f;
				return new Vector2 (mOrthographicSize * aspect, mOrthographicSize);
			}
		}

		/// <summary>
		/// The projection is always orthographic here, whereas Unity uses a perspective projection
		/// unless the camera is set to orthographic.
		/// </summary>
		public Vector3 ViewportToWorldPoint (Vector3 pPosition)
		{
			Vector2 half = HalfView;
			Vector3 local = new Vector3 ((pPosition.x * 2f - 1f) * half.x, (pPosition.y * 2f - 1f) * half.y, pPosition.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint (Vector3 pPosition)
		{
			Vector2 half = HalfView;
			Vector3 local = Quaternion.Inverse (transform.rotation) * (pPosition - transform.position);
			return new Vector3 (local.x / half.x * 0.5f + 0.5f, local.y / half.y * 0.5f + 0.5f, local.z);
		}

		public Vector3 ScreenToWorldPoint (Vector3 pPosition)
		{
			Rect rect = pixelRect;
			return ViewportToWorldPoint (new Vector3 ((pPosition.x - rect.x) / rect.width, (pPosition.y - rect.y) / rect.height, pPosition.z));
		}

		public Vector3 WorldToScreenPoint (Vector3 pPosition)
		{
			Rect rect = pixelRect;
			Vector3 viewport = WorldToViewportPoint (pPosition);
			return new Vector3 (rect.x + viewport.x * rect.width, rect.y + viewport.y * rect.height, viewport.z);
		}

		/// <summary>From the point on the near plane, along the camera's forward.</summary>
		public Ray ScreenPointToRay (Vector3 pPosition)
		{
			return new Ray (ScreenToWorldPoint (new Vector3 (pPosition.x, pPosition.y, mNearClipPlane)), transform.forward);
		}
		#endregion
	}
}
