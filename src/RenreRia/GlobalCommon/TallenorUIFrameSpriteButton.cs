using System;
using UnityEngine;

namespace RenreRia.GlobalCommon
{
	/// <summary>
	/// The sprites of a frame button: the content sprite and the frame at rest and selected. An
	/// empty name leaves that sprite as it is.
	/// </summary>
	[Serializable]
	public class TallenorUIFrameSpriteButtonData : TallenorUIWidgetData
	{
		public string sprite;
		public string frameNormalSprite;
		public string frameSelectedSprite;

		public TallenorUIFrameSpriteButtonData(string pSprite, string pFrameNormalSprite, string pFrameSelectedSprite)
		{
			this .sprite = pSprite;
			this .frameNormalSprite = pFrameNormalSprite;
			this .frameSelectedSprite = pFrameSelectedSprite;
		}
	}

	/// <summary>
	/// A content sprite (target) inside a frame sprite (frameTarget); the frame shows selected
	/// while Pressed.
	/// </summary>
	[AddComponentMenu("RenreRia/Global Common/UI/Frame Sprite Button")]
	public class TallenorUIFrameSpriteButton : TallenorUIWidget<TallenorUIFrameSpriteButtonData>
	{
		#region Inspector settings
		public UISprite target;
		public UISprite frameTarget;
		/// <summary>
		/// Resizes the sprites to their sprite's own size after a change.
		/// </summary>
		public bool pixelSnap;
		#endregion

		/// <summary>
		/// Unity's serializer never leaves a serializable field null; neither does this.
		/// </summary>
		public TallenorUIFrameSpriteButton()
		{
			this .contentData = new TallenorUIFrameSpriteButtonData(string.Empty, string.Empty, string.Empty);
		}

		#region override functions
		protected override void UpdateLook()
		{
			ShowSprite(this .target, this .contentData.sprite, this .pixelSnap);
			ShowSprite(this .frameTarget, this .Pressed ? this .contentData.frameSelectedSprite : this .contentData.frameNormalSprite, this .pixelSnap);
		}
		#endregion
	}
}
