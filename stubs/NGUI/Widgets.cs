// Stand-in for the NGUI UI library's widgets and events (UIWidget, UILabel, UI2DSprite, UIButton, UIInput,
// UIRoot, EventDelegate, TweenAlpha). Nothing is drawn: each widget keeps the state the game sets and reads back.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }

	public void Execute() { if (mCallback != null) mCallback(); }

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray()) d.Execute();
	}

	public static void Add(List<EventDelegate> list, Callback call)
	{
		if (list != null) list.Add(new EventDelegate(call));
	}
}

public class UIWidget : MonoBehaviour
{
	public int width = 100;
	public int height = 100;
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	// the collider on this object takes the widget's size
	public void ResizeCollider()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box != null) box.size = new Vector3(width, height, box.size.z);
	}
}

public class UILabel : UIWidget
{
	public string text = "";
	// the outline / shadow colour
	public Color effectColor = new Color(0f, 0f, 0f);
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
	// NGUI shows a sprite set here from the next frame on; null means "no change"
	public Sprite nextSprite;
	// the filled part, 0..1 (a gauge's bar)
	public float fillAmount = 1f;

	void LateUpdate()
	{
		if (nextSprite != null)
		{
			sprite2D = nextSprite;
			nextSprite = null;
		}
	}

	public void MakePixelPerfect()
	{
		if (sprite2D == null) return;
		width = Mathf.FloorToInt(sprite2D.rect.width);
		height = Mathf.FloorToInt(sprite2D.rect.height);
	}
}

// NGUI's touch handling sends OnClick to the tapped object; the button runs its delegates then.
public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (enabled) EventDelegate.Execute(onClick);
	}
}

// Typed text arrives as `value`; the label shows it, or defaultText while it is empty.
public class UIInput : MonoBehaviour
{
	UILabel mLabel;
	string mValue = "";
	string mDefault = "";

	public UILabel label
	{
		get
		{
			if (mLabel == null) mLabel = GetComponentInChildren<UILabel>();
			return mLabel;
		}
		set { mLabel = value; UpdateLabel(); }
	}

	public string value
	{
		get { return mValue; }
		set { mValue = value ?? ""; UpdateLabel(); }
	}

	public string defaultText
	{
		get { return mDefault; }
		set { mDefault = value ?? ""; UpdateLabel(); }
	}

	void UpdateLabel()
	{
		if (label != null) label.text = mValue.Length > 0 ? mValue : mDefault;
	}
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	// UI units per screen pixel
	public float pixelSizeAdjustment
	{
		get { return (float)manualHeight / Screen.height; }
	}
}

// Fades the alpha of the widget on its object from `from` to `to` over `duration` seconds of game time.
public class TweenAlpha : MonoBehaviour
{
	public float from = 1f;
	public float to = 1f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mDirection = 1f;

	public float value
	{
		get { return GetComponent<UIWidget>().alpha; }
		set { GetComponent<UIWidget>().alpha = value; }
	}

	public void Play(bool forward = true)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	public void AddOnFinished(EventDelegate.Callback call)
	{
		EventDelegate.Add(onFinished, call);
	}

	void Update()
	{
		mFactor = duration > 0f ? Mathf.Clamp(mFactor + mDirection * Time.deltaTime / duration, 0f, 1f) : (mDirection > 0f ? 1f : 0f);
		value = from + (to - from) * mFactor;
		if (mFactor == (mDirection > 0f ? 1f : 0f))
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}
}
