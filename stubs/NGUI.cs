// Plain stand-in for NGUI, not NGUI itself: widgets with an alpha, labels, buttons with onClick,
// EventDelegate.Set, and the alpha and position tweens that src/ starts.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public float alpha = 1.0f;
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
}

public class EventDelegate
{
	public delegate void Callback();

	internal Callback callback;

	public static void Set(List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		list.Add(new EventDelegate { callback = callback });
	}
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	private void OnClick()
	{
		foreach (EventDelegate action in onClick.ToArray())
		{
			action.callback();
		}
	}
}

// Moves a value from where it was at Begin to its target over the duration, frame by frame.
public abstract class UITweener : MonoBehaviour
{
	private float duration, elapsed;

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
		tween.duration = duration;
		tween.elapsed = 0.0f;
		tween.enabled = true;
		return tween;
	}

	protected abstract void Apply(float factor);

	private void Update()
	{
		elapsed += Time.deltaTime;
		Apply(duration > 0.0f ? Math.Min(1.0f, elapsed / duration) : 1.0f);
		enabled = elapsed < duration;
	}
}

public class TweenAlpha : UITweener
{
	private float from, to;

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = Begin<TweenAlpha>(go, duration);
		tween.from = go.GetComponent<UIWidget>().alpha;
		tween.to = alpha;
		return tween;
	}

	protected override void Apply(float factor)
	{
		GetComponent<UIWidget>().alpha = from + (to - from) * factor;
	}
}

public class TweenPosition : UITweener
{
	private Vector3 from, to;

	public static TweenPosition Begin(GameObject go, float duration, Vector3 localPosition)
	{
		TweenPosition tween = Begin<TweenPosition>(go, duration);
		tween.from = go.transform.localPosition;
		tween.to = localPosition;
		return tween;
	}

	protected override void Apply(float factor)
	{
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}
