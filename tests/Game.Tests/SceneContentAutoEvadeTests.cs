/*
 * Checks that GameSceneContentAutoEvade, given its root and horizontal evasion before its first
 * frame, moves the root right for a positive viewport offset. It also checks that the root returns
 * to exactly (0, 0, 10) once the offset is zero again.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The scene content's auto-evade, moving its root by a viewport offset.
/// </summary>
public class SceneContentAutoEvadeTests
{
	[Fact]
	public void RootSetBeforeStartMovesByTheOffsetAndBack()
	{
		EngineLoop.Reset();
		new GameObject("Camera").AddComponent<Camera>();
		GameObject tRoot = new GameObject("Content Root");
		tRoot.transform.position = new Vector3(0f, 0f, 10f);
		GameSceneContentAutoEvade tEvade = new GameObject("Evade").AddComponent<GameSceneContentAutoEvade>();
		tEvade.evadedRootTrans = tRoot.transform;
		tEvade.evadedHorizontally = true;
		EngineLoop.Step();

		tEvade.evadedOffset = new Vector2(0.25f, 0f);
		EngineLoop.Step();
		Assert.True(tRoot.transform.position.x > 0f);

		tEvade.evadedOffset = Vector2.zero;
		EngineLoop.Step();
		Assert.Equal(new Vector3(0f, 0f, 10f), tRoot.transform.position);
	}
}
