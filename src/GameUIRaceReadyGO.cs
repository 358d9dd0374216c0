/*
 * Countdown overlay that shows 3, 2, 1 and GO sprites 0.7 s apart, each with a tween and a sound,
 * then invokes onReadyGoFinish. init must run first, because it fetches the UIPlayTween that
 * TimeCountChange plays. ShowReadyGO picks the game-time version or the version based on NGUI's
 * RealTime, which keeps going when the time scale is zero.
 */
using UnityEngine;
using System.Collections;

public class GameUIRaceReadyGO : MonoBehaviour {

	public System.Action onReadyGoFinish;
	public System.Action<GameAudioType> onPlayAudio;
	public UISprite mNumberSprObj;
	UIPlayTween mReadyGOTween;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void init()
	{
		Debug.LogWarning("GameUIRaceReadyGO --> Start");
		mReadyGOTween = GetComponent<UIPlayTween>();
	}

	IEnumerator PlayStartReadyGO()
	{
		float time = Time.time;
		TimeCountChange("kitty_race_time_3");

		if(onPlayAudio != null)
		{
			onPlayAudio(GameAudioType.Race_TimeReady);
		}
		// Each step is polled once per frame, so it lasts at least 0.7 s, and the whole countdown
		// takes about 2.8 s.
		while(Time.time - time < 0.7f)
		{
			yield return new WaitForEndOfFrame();
		}
		time = Time.time;
		TimeCountChange("kitty_race_time_2");

		if(onPlayAudio != null)
		{
			onPlayAudio(GameAudioType.Race_TimeReady);
		}
		while(Time.time - time < 0.7f)
		{
			yield return new WaitForEndOfFrame();
		}
		time = Time.time;
		TimeCountChange("kitty_race_time_1");

		if(onPlayAudio != null)
		{
			onPlayAudio(GameAudioType.Race_TimeReady);
		}
		while(Time.time - time < 0.7f)
		{
			yield return new WaitForEndOfFrame();
		}
		time = Time.time;
		TimeCountChange("kitty_race_time_go");
		
		if(onPlayAudio != null)
		{
			onPlayAudio(GameAudioType.Race_TimeGO);
		}
		while(Time.time - time < 0.7f)
		{
			yield return new WaitForEndOfFrame();
		}
		if(onReadyGoFinish != null)
		{
			onReadyGoFinish();
		}
	}

	public void StopReadyGO(bool pIsStart)
	{
		if(pIsStart)
		{
			// Stopping by name works only because ShowReadyGO starts these coroutines with the
			// string overload.
			StopCoroutine("PlayStartReadyGO");
		}
		else
		{
			StopCoroutine("PlayReadyGO");
		}
	}

	public void ShowReadyGO(bool pIsStart)
	{
		if(pIsStart)
		{
			StartCoroutine("PlayStartReadyGO");
		}
		else
		{
			StartCoroutine("PlayReadyGO");
		}
	}

	IEnumerator PlayReadyGO()
	{
		// RealTime ignores the time scale, so this countdown still advances while the game is
		// paused.
		float time = RealTime.time;
		TimeCountChange("kitty_race_time_3");

		if(onPlayAudio != null)
		{
			onPlayAudio(GameAudioType.Race_TimeReady);
		}
		while(RealTime.time - time < 0.7f)
		{
			yield return new WaitForEndOfFrame();
		}
		time = RealTime.time;
		TimeCountChange("kitty_race_time_2");

		if(onPlayAudio != null)
		{
			onPlayAudio(GameAudioType.Race_TimeReady);
		}
		while(RealTime.time - time < 0.7f)
		{
			yield return new WaitForEndOfFrame();
		}
		time = RealTime.time;
		TimeCountChange("kitty_race_time_1");

		if(onPlayAudio != null)
		{
			onPlayAudio(GameAudioType.Race_TimeReady);
		}
		while(RealTime.time - time < 0.7f)
		{
			yield return new WaitForEndOfFrame();
		}
		time = RealTime.time;
		TimeCountChange("kitty_race_time_go");
		
		if(onPlayAudio != null)
		{
			onPlayAudio(GameAudioType.Race_TimeGO);
		}
		while(RealTime.time - time < 0.7f)
		{
			yield return new WaitForEndOfFrame();
		}
		if(onReadyGoFinish != null)
		{
			onReadyGoFinish();
		}
	}

	void TimeCountChange(string pSpritename)
	{
		// The scale is reset first so the tween always starts from full size. MakePixelPerfect
		// then fits the widget to the new sprite.
		mNumberSprObj.transform.localScale = Vector3.one;
		mNumberSprObj.spriteName = pSpritename;
		mNumberSprObj.MakePixelPerfect();

		
		mReadyGOTween.Play(true);
	}
}
