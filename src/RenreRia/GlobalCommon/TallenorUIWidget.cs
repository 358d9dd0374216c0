using System;
using UnityEngine;

namespace RenreRia.GlobalCommon
{
	/// <summary>
	/// The content of a widget (its sprite names and the like), edited in the inspector.
	/// </summary>
	[Serializable]
	public class TallenorUIWidgetData
	{
	}

	/// <summary>
	/// An NGUI button widget: it passes NGUI's OnClick and OnPress messages on as events. Handlers
	/// set Pressed themselves, so the pressed look follows whoever handles the press.
	/// </summary>
	public abstract class TallenorUIWidget<T> : MonoBehaviour where T : TallenorUIWidgetData
	{
		#region Inspector settings
		public T contentData;
		#endregion

		#region private
		private bool mPressed = false;
		private int mDepth = 0;
		#endregion

		#region events
		public event Action<TallenorUIWidget<T>> onWidgetClicked;
		public event Action<TallenorUIWidget<T>, bool> onWidgetPressed;
		#endregion

		#region "Properties"
		public virtual int Depth
		{
			get { return this .mDepth; }
			set { this .mDepth = value; }
		}

		/// <summary>
		/// The pressed (or selected) look. A value set before Init is shown by Init.
		/// </summary>
		public bool Pressed
		{
			get { return this .mPressed; }
			set
			{
				this .mPressed = value;
				this .UpdateLook();
			}
		}
		#endregion

		#region "MB functions"
		/// <summary>
		/// Init runs in Start, so the values that a caller sets between AddChild and the first frame
		/// are there when it runs.
		/// </summary>
		void Start()
		{
			this .Init();
		}

		/// <summary>
		/// NGUI's click message (touch released over the same object).
		/// </summary>
		void OnClick()
		{
			if (this .onWidgetClicked != null)
			{
				this .onWidgetClicked(this);
			}
		}

		/// <summary>
		/// NGUI's press message (touch down and up).
		/// </summary>
		void OnPress(bool pIsPressed)
		{
			if (this .onWidgetPressed != null)
			{
				this .onWidgetPressed(this, pIsPressed);
			}
		}
		#endregion

		#region virtual functions
		protected virtual void Init()
		{
			this .UpdateLook();
		}

		/// <summary>
		/// Shows the current state (pressed, on/off) on the widget's sprites.
		/// </summary>
		protected abstract void UpdateLook();
		#endregion

		#region helpers
		/// <summary>
		/// Shows pSpriteName on pTarget, resized to the sprite's own size with pPixelSnap. No target
		/// or an empty name leaves the target as it is.
		/// </summary>
		protected static void ShowSprite(UISprite pTarget, string pSpriteName, bool pPixelSnap = false)
		{
			if (pTarget == null || string.IsNullOrEmpty(pSpriteName))
			{
				return;
			}
			pTarget.spriteName = pSpriteName;
			if (pPixelSnap)
			{
				pTarget.MakePixelPerfect();
			}
		}
		#endregion
	}
}
