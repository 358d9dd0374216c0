using System;
using UnityEngine;

namespace RenreRia.GlobalCommon
{
	/// <summary>
	/// A full-screen NGUI widget that tints the screen and, with its collider on, catches the
	/// touches behind it. Fades run on real time, so they also play while the game is paused.
	/// </summary>
	[AddComponentMenu("RenreRia/Global Common/UI/Screen Mask")]
	public class TallenorUIScreenMask : MonoBehaviour
	{
		#region members

		public event Action onMaskClicked;

		private UIWidget mMaskWidget;
		private Color mMaskColor;

		private bool mFadeIsRunning;
		private Color mFadeFromColor;
		private Color mFadeToColor;
		private float mFadeStartTime;
		private float mFadeDuration;

		#endregion


		#region properties

		/// <summary>
		/// Setting the colour shows it at once and stops a running fade.
		/// </summary>
		public Color MaskColor
		{
			get
			{
				UIWidget tWidget = this .MaskWidget;
				return tWidget != null ? tWidget.color : this .mMaskColor;
			}
			set
			{
				this .mFadeIsRunning = false;
				this .ApplyMaskColor(value);
			}
		}

		// The widget that shows the colour; without one the colour is only kept.
		private UIWidget MaskWidget
		{
			get
			{
				if (this .mMaskWidget == null)
				{
					this .mMaskWidget = GetComponent<UIWidget>();
				}
				return this .mMaskWidget;
			}
		}

		public bool ColliderEnabled
		{
			get
			{
				Collider tCollider = GetComponent<Collider>();
				return tCollider != null && tCollider.enabled;
			}
			set
			{
				Collider tCollider = GetComponent<Collider>();
				if (tCollider != null)
				{
					tCollider.enabled = value;
				}
			}
		}

		#endregion


		#region MB functions

		void Update()
		{
			if (!this .mFadeIsRunning)
			{
				return;
			}
			float tProgress = (RealTime.time - this .mFadeStartTime) / this .mFadeDuration;
			if (tProgress >= 1f)
			{
				this .mFadeIsRunning = false;
				this .ApplyMaskColor(this .mFadeToColor);
				return;
			}
			this .ApplyMaskColor(new Color(
				Mathf.Lerp(this .mFadeFromColor.r, this .mFadeToColor.r, tProgress),
				Mathf.Lerp(this .mFadeFromColor.g, this .mFadeToColor.g, tProgress),
				Mathf.Lerp(this .mFadeFromColor.b, this .mFadeToColor.b, tProgress),
				Mathf.Lerp(this .mFadeFromColor.a, this .mFadeToColor.a, tProgress)));
		}

		// NGUI sends OnClick to the object whose collider was clicked.
		void OnClick()
		{
			if (this .onMaskClicked != null)
			{
				this .onMaskClicked();
			}
		}

		#endregion


		#region functions

		/// <summary>
		/// Fades from the current colour to pToColor over pDuration seconds.
		/// </summary>
		public void StartFadeMask(Color pToColor, float pDuration)
		{
			if (pDuration <= 0f)
			{
				this .MaskColor = pToColor;
				return;
			}
			this .mFadeFromColor = this .MaskColor;
			this .mFadeToColor = pToColor;
			this .mFadeStartTime = RealTime.time;
			this .mFadeDuration = pDuration;
			this .mFadeIsRunning = true;
		}

		private void ApplyMaskColor(Color pColor)
		{
			this .mMaskColor = pColor;
			UIWidget tWidget = this .MaskWidget;
			if (tWidget != null)
			{
				tWidget.color = pColor;
			}
		}

		#endregion
	}
}
