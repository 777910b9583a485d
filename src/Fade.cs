/*
 * Fades this object's alpha with an NGUI TweenAlpha after moving it under the scene object named
 * Panel.
 */
using UnityEngine;

public class Fade : MonoBehaviour
{
	private void Awake()
	{
		// Local position and scale are saved first because assigning parent keeps the world
		// transform, which would change the local values.
		Vector3 localPosition = base.gameObject.transform.localPosition;
		Vector3 localScale = base.gameObject.transform.localScale;
		base.gameObject.transform.parent = GameObject.Find("Panel").transform;
		base.gameObject.transform.localPosition = localPosition;
		base.gameObject.transform.localScale = localScale;
	}

	public void FadeOut(float sec, EventDelegate.Callback cbFunc)
	{
		// Each call adds a new TweenAlpha component, and the optional callback runs when this
		// tween finishes.
		TweenAlpha tweenAlpha = base.gameObject.AddComponent<TweenAlpha>();
		tweenAlpha.from = 0f;
		tweenAlpha.to = 1f;
		tweenAlpha.duration = sec;
		tweenAlpha.Play();
		if (cbFunc != null)
		{
			tweenAlpha.AddOnFinished(cbFunc);
		}
	}

	public void FadeIn(float sec, EventDelegate.Callback cbFunc)
	{
		TweenAlpha tweenAlpha = base.gameObject.AddComponent<TweenAlpha>();
		tweenAlpha.from = 1f;
		tweenAlpha.to = 0f;
		tweenAlpha.duration = sec;
		tweenAlpha.Play();
		if (cbFunc != null)
		{
			tweenAlpha.AddOnFinished(cbFunc);
		}
	}
}
