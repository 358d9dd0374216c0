using UnityEngine;
using System.Collections.Generic;

namespace RenreRia.GlobalCommon
{
	/// <summary>
	/// One clip a role plays: its name on the role's Animation components, the sound played with it,
	/// its wrap mode and the effects attached while it plays. The wrap mode defaults to Once, so the
	/// clip ends and TallenorRoleIdleAnimationPlayer switches to the next one; only Loop clips keep
	/// playing until replaced.
	/// </summary>
	public class TallenorRoleIdleAnimData
	{
		public WrapMode mWrapMode;

		public TallenorRoleIdleAnimData(string pAnimName, GameAudioType pAudioType = GameAudioType.None, WrapMode pWrapMode = WrapMode.Once)
		{
			AnimName = pAnimName;
			AnimAudioType = pAudioType;
			mWrapMode = pWrapMode;
		}

		#region "Properties"
		public string AnimName
		{
			get; private set;
		}

		public GameAudioType AnimAudioType
		{
			get; private set;
		}

		/// <summary>
		/// Effects attached to the role's joints while the clip plays; null means none.
		/// </summary>
		public List<TallenorRoleIdleAnimAppendContentData> AppendContents
		{
			get; set;
		}
		#endregion
	}

	/// <summary>
	/// An effect attached while a clip plays: a Resources prefab, and for each animated object name
	/// the joints under it that get a copy.
	/// </summary>
	public class TallenorRoleIdleAnimAppendContentData
	{
		public string ResourceName
		{
			get; set;
		}

		public IEnumerable<KeyValuePair<string, string[]>> AppendTargets
		{
			get; set;
		}
	}
}
