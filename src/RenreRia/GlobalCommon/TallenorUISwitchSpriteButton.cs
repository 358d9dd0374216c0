using System;
using UnityEngine;

namespace RenreRia.GlobalCommon
{
	/// <summary>
	/// The sprites of an on/off switch. An empty name leaves the target's sprite as it is.
	/// </summary>
	[Serializable]
	public class TallenorUISwitchSpriteButtonData : TallenorUIWidgetData
	{
		public string onSprite;
		public string offSprite;
	}

	/// <summary>
	/// An on/off switch drawn by one sprite (target). A click does not flip it: the click handler
	/// sets IsOn.
	/// </summary>
	[AddComponentMenu("RenreRia/Global Common/UI/Switch Sprite Button")]
	public class TallenorUISwitchSpriteButton : TallenorUIWidget<TallenorUISwitchSpriteButtonData>
	{
		#region Inspector settings
		public UISprite target;
		/// <summary>
		/// The state; setting the field does not change the look until Init or IsOn.
		/// </summary>
		public bool isOn;
		#endregion

		/// <summary>
		/// Unity's serializer never leaves a serializable field null; neither does this.
		/// </summary>
		public TallenorUISwitchSpriteButton()
		{
			this .contentData = new TallenorUISwitchSpriteButtonData();
		}

		#region "MB functions"
		void Awake()
		{
			if (this .target == null)
			{
				this .target = GetComponent<UISprite>();
			}
		}
		#endregion

		#region "Properties"
		public bool IsOn
		{
			get { return this .isOn; }
			set
			{
				this .isOn = value;
				this .UpdateLook();
			}
		}
		#endregion

		#region override functions
		protected override void UpdateLook()
		{
			ShowSprite(this .target, this .isOn ? this .contentData.onSprite : this .contentData.offSprite);
		}
		#endregion
	}
}
