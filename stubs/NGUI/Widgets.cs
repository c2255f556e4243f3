// Stand-in for NGUI: widgets, inputs and sliders that hold their values, and EventDelegate lists.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = new Color(1f, 1f, 1f, 1f);
	public int width = 100;
	public int height = 20;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
	// Run when the input is submitted (Enter); the host submits.
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	[SerializeField] string mValue = "";

	// The label shows what was typed.
	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value;
			if (label != null)
				label.text = value;
		}
	}
}

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField]
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			if (mValue == value)
			{
				return;
			}
			mValue = value;
			Changed();
		}
	}

	// As the kit does, the change hooks run once when the bar starts.
	void Start()
	{
		Changed();
	}

	void Changed()
	{
		UIProgressBar previous = current;
		current = this;
		try
		{
			EventDelegate.Execute(onChange);
		}
		finally
		{
			current = previous;
		}
	}
}

public class UISlider : UIProgressBar
{
}

public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		foreach (EventDelegate del in list.ToArray())
		{
			if (del.mCallback != null)
			{
				del.mCallback();
			}
		}
	}
}
