// Stand-in for the NGUI plug-in: tweens (UITweener, TweenAlpha, TweenScale, TweenColor, TweenRotation), the
// UIPlayTween that starts them, and EventDelegate, the callback list a tween runs when it ends.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A callback kept in a list such as UITweener.onFinished.
/// </summary>
public class EventDelegate
{
	public delegate void Callback ();

	Callback mCallback;

	public EventDelegate (Callback pCallback)
	{
		this .mCallback = pCallback;
	}

	public static void Add (List<EventDelegate> pList, Callback pCallback)
	{
		pList.Add (new EventDelegate (pCallback));
	}

	/// <summary>
	/// Runs every callback of the list, in order; the list may change meanwhile.
	/// </summary>
	public static void Execute (List<EventDelegate> pList)
	{
		foreach (EventDelegate pDelegate in pList.ToArray ())
		{
			if (pDelegate.mCallback != null)
			{
				pDelegate.mCallback ();
			}
		}
	}
}

/// <summary>
/// A tween runs while it is enabled: each Update moves its factor from 0 (from) to 1 (to) over duration
/// seconds, after delay, on real time when ignoreTimeScale is set. A Once tween then disables itself and runs
/// onFinished; Loop starts over, PingPong turns back.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	#region Fields

	public Style style = Style.Once;
	public float duration = 1f;
	public float delay = 0f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate> ();

	float mFactor = 0f;
	float mDirection = 1f;
	bool mStarted = false;
	float mDelayLeft = 0f;

	#endregion

	#region Play

	/// <summary>
	/// Plays towards to (forward) or back towards from; a Once tween already at that end starts over.
	/// </summary>
	public void Play (bool pForward)
	{
		this .mDirection = pForward ? 1f : -1f;
		RewindIfDone ();
		enabled = true;
	}

	public void PlayForward ()
	{
		Play (true);
	}

	void OnEnable ()
	{
		RewindIfDone ();
	}

	void RewindIfDone ()
	{
		bool pDone = (this .mDirection > 0f) ? (this .mFactor >= 1f) : (this .mFactor <= 0f);
		if (this .style == Style.Once && pDone)
		{
			this .mFactor = (this .mDirection > 0f) ? 0f : 1f;
			this .mStarted = false;
		}
	}

	#endregion

	#region Update

	void Update ()
	{
		float pDelta = this .ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
		if (!this .mStarted)
		{
			this .mStarted = true;
			this .mDelayLeft = this .delay;
		}
		if (this .mDelayLeft > 0f)
		{
			this .mDelayLeft -= pDelta;
			if (this .mDelayLeft > 0f)
			{
				return;
			}
			pDelta = -this .mDelayLeft;
			this .mDelayLeft = 0f;
		}

		this .mFactor += this .mDirection * ((this .duration > 0f) ? pDelta / this .duration : 1f);
		bool pFinished = false;
		switch (this .style)
		{
		case Style.Loop:
			this .mFactor -= (float)System.Math.Floor (this .mFactor);
			break;
		case Style.PingPong:
			if (this .mFactor > 1f || this .mFactor < 0f)
			{
				this .mFactor = (this .mFactor > 1f) ? 2f - this .mFactor : -this .mFactor;
				this .mDirection = -this .mDirection;
			}
			this .mFactor = Mathf.Clamp01 (this .mFactor);
			break;
		default:
			pFinished = (this .mDirection > 0f) ? (this .mFactor >= 1f) : (this .mFactor <= 0f);
			this .mFactor = Mathf.Clamp01 (this .mFactor);
			break;
		}

		OnUpdate (this .mFactor);
		if (pFinished)
		{
			enabled = false;
			EventDelegate.Execute (this .onFinished);
		}
	}

	/// <summary>
	/// Applies the value at pFactor (0 = from, 1 = to).
	/// </summary>
	protected abstract void OnUpdate (float pFactor);

	#endregion
}

/// <summary>
/// Fades the widget or panel on its GameObject.
/// </summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate (float pFactor)
	{
		UIRect pRect = GetComponent<UIRect> ();
		if (pRect != null)
		{
			pRect.alpha = Mathf.Lerp (this .from, this .to, pFactor);
		}
	}
}

/// <summary>
/// Scales its transform.
/// </summary>
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate (float pFactor)
	{
		transform.localScale = Vector3.Lerp (this .from, this .to, pFactor);
	}
}

/// <summary>
/// Tints the widget on its GameObject.
/// </summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate (float pFactor)
	{
		UIWidget pWidget = GetComponent<UIWidget> ();
		if (pWidget != null)
		{
			pWidget.color = new Color (Mathf.Lerp (this .from.r, this .to.r, pFactor), Mathf.Lerp (this .from.g, this .to.g, pFactor),
				Mathf.Lerp (this .from.b, this .to.b, pFactor), Mathf.Lerp (this .from.a, this .to.a, pFactor));
		}
	}
}

/// <summary>
/// Turns its transform between two sets of Euler angles.
/// </summary>
public class TweenRotation : UITweener
{
	public Vector3 from = Vector3.zero;
	public Vector3 to = Vector3.zero;

	protected override void OnUpdate (float pFactor)
	{
		transform.localEulerAngles = Vector3.Lerp (this .from, this .to, pFactor);
	}
}

/// <summary>
/// Plays the tweens on tweenTarget (its own GameObject when unset), and on its children with includeChildren.
/// </summary>
public class UIPlayTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public bool includeChildren = false;

	public void Play (bool pForward)
	{
		GameObject pTarget = (this .tweenTarget != null) ? this .tweenTarget : gameObject;
		UITweener[] pTweens = this .includeChildren ? pTarget.GetComponentsInChildren<UITweener> (true) : pTarget.GetComponents<UITweener> ();
		foreach (UITweener pTween in pTweens)
		{
			pTween.Play (pForward);
		}
	}
}
