// Stand-in for the NGUI widgets the game's panels use: each holds what it would show, and the
// slider and button carry out NGUI's callbacks by name. Nothing is drawn. Not NGUI.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
	public float fillAmount = 1f;
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}

public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;
}

[Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute()
	{
		Host.Invoke(target, Host.Find(target.GetType(), methodName), null);
	}
}

// Setting value, as a drag does, makes this bar current while its onChange handlers run.
public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float m_Value = 1f;

	public float value
	{
		get { return m_Value; }
		set
		{
			m_Value = Mathf.Clamp01(value);
			UIProgressBar previous = current;
			current = this;
			foreach (EventDelegate d in onChange.ToArray()) d.Execute();
			current = previous;
		}
	}
}

public class UISlider : UIProgressBar
{
	public float sliderValue { get { return value; } set { this.value = value; } }
}

// On a click, sends functionName to target, or to its own object when target is null.
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName = "";

	void OnClick()
	{
		(target != null ? target : gameObject).SendMessage(functionName, gameObject);
	}
}
