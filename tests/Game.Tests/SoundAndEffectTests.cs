using RenreRia.GlobalCommon;
using UnityEngine;
using Xunit;

/// <summary>
/// The object sounds the rooms' tools play while dragged, and the UI wobble effect.
/// </summary>
public class SoundAndEffectTests
{
	[Fact]
	public void SameSoundPlayedAgainWhileDraggingKeepsPlayingInALoop()
	{
		EngineLoop.Reset();
		TallenorGlobalDefs.Settings_MusicIsOn = true;
		GameObject tBrush = new GameObject("brush");

		// As the brush does while dragged over the body: the same sound, not looping, again and again.
		CCAudioPlayer.PlayAudio(tBrush, GameAudioType.Bathroom_BrushMove, false);
		EngineLoop.Frames(10);
		CCAudioPlayer.PlayAudio(tBrush, GameAudioType.Bathroom_BrushMove, false);
		EngineLoop.Frames(60);

		AudioSource tSource = tBrush.GetComponent<AudioSource>();
		Assert.True(tSource.loop);
		Assert.True(tSource.isPlaying);

		CCAudioPlayer.StopAudio(tBrush);
		Assert.Null(tSource.clip);

		// Played again once it has ended, as a toy's sound on its next use, it plays once more, not in a loop.
		CCAudioPlayer.PlayAudio(tBrush, GameAudioType.Bathroom_BrushMove, false);
		EngineLoop.Frames(60);
		CCAudioPlayer.PlayAudio(tBrush, GameAudioType.Bathroom_BrushMove, false);
		Assert.False(tSource.loop);
		Assert.True(tSource.isPlaying);
	}

	[Fact]
	public void WobbleOnOneAxisLeavesTheOtherAxisAlone()
	{
		EngineLoop.Reset();
		GameObject tEffectObj = new GameObject("effect");
		GameUIEffectController tEffect = tEffectObj.AddComponent<GameUIEffectController>();
		tEffect.targetObj = GameWorld.Child(tEffectObj, "target");
		tEffect.targetObj.transform.localPosition = new Vector3(0f, 30f, 0f);
		tEffect.leftLimitX = -10f;
		tEffect.rightLimitX = 10f;
		EngineLoop.Step();

		tEffect.PlayTargetEffect();
		float tMinX = 0f;
		for (int i = 0; i < 45; i++)
		{
			EngineLoop.Step();
			Vector3 tPos = tEffect.targetObj.transform.localPosition;
			tMinX = Mathf.Min(tMinX, tPos.x);
			Assert.Equal(30f, tPos.y);
		}

		Assert.Equal(-10f, tMinX, 1);
		Assert.Equal(0f, tEffect.targetObj.transform.localPosition.x, 3);
	}
}
