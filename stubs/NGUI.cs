// Stand-in for NGUI's widgets: a label's text, a sprite's name and a scale tween, as plain behaviours (no renderer).
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
	public int fontSize;
}

public class UISprite : MonoBehaviour
{
	public string spriteName = string.Empty;
}

public class TweenScale : MonoBehaviour
{
	public void Play()
	{
		enabled = true;
	}
}
