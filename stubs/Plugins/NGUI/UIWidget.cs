// Stand-in for NGUI's widgets: UIWidget (colour and alpha), UILabel (text) and UISprite (sprite name).
// Nothing is drawn; the host reads what they hold.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
}
