using System;
using UnityEngine;

namespace RenreRia.GlobalCommon
{
	/// <summary>
	/// The sprites of a sprite button: normalSprite at rest, secondSprite while pressed. An empty
	/// name leaves the target's sprite as it is.
	/// </summary>
	[Serializable]
	public class TallenorUISpriteButtonData : TallenorUIWidgetData
	{
		public string normalSprite;
		public string secondSprite;

		public TallenorUISpriteButtonData(string pNormalSprite, string pSecondSprite)
		{
			this .normalSprite = pNormalSprite;
			this .secondSprite = pSecondSprite;
		}
	}

	/// <summary>
	/// A button drawn by one sprite (target), which shows secondSprite while pressed.
	/// </summary>
	[AddComponentMenu("RenreRia/Global Common/UI/Sprite Button")]
	public class TallenorUISpriteButton : TallenorUIWidget<TallenorUISpriteButtonData>
	{
		#region Inspector settings
		public UISprite target;
		#endregion

		/// <summary>
		/// Unity's serializer never leaves a serializable field null; neither does this.
		/// </summary>
		public TallenorUISpriteButton()
		{
			this .contentData = new TallenorUISpriteButtonData(string.Empty, string.Empty);
		}

		#region "MB functions"
		/// <summary>
		/// Without a target set in the inspector the sprite on the button's own object is driven.
		/// Done in Awake, as callers use target right after adding the button.
		/// </summary>
		void Awake()
		{
			if (this .target == null)
			{
				this .target = GetComponent<UISprite>();
			}
		}
		#endregion

		#region "Properties"
		public override int Depth
		{
			get { return this .target.depth; }
			set { this .target.depth = value; }
		}
		#endregion

		#region override functions
		protected override void UpdateLook()
		{
			string tSpriteName = this .contentData.normalSprite;
			if (this .Pressed && !string.IsNullOrEmpty(this .contentData.secondSprite))
			{
				tSpriteName = this .contentData.secondSprite;
			}
			ShowSprite(this .target, tSpriteName);
		}
		#endregion
	}
}
