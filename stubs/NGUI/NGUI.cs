// Stand-in for the NGUI widgets that the scripts use. A label's text or a sprite's name that
// changes is printed as [object name] value: that is the screen here.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	protected string Show(string old, string value, string what)
	{
		if (value != old && !Engine.building)
			Console.WriteLine("[" + name + "] " + what + value);
		return value;
	}
}

public class UILabel : UIWidget
{
	string mText;

	public string text { get => mText; set => mText = Show(mText, value, ""); }
}

public class UISprite : UIWidget
{
	string mSpriteName;

	public string spriteName { get => mSpriteName; set => mSpriteName = Show(mSpriteName, value, "sprite "); }

	public void MakePixelPerfect()
	{
	}
}

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition()
	{
	}
}

public class UIGrid : MonoBehaviour
{
	public void Reposition()
	{
	}
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject child = Engine.Clone(prefab);
		child.transform.parent = parent.transform;
		return child;
	}
}
