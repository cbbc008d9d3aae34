// A small stand-in for NGUI's widgets, written for this game: a label's text and a sprite's name.
// Nothing is drawn; a click on a widget is the host's part (it sends OnClick to the widget's scripts).
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
}

public class UISprite : MonoBehaviour
{
	public string spriteName = string.Empty;
}
