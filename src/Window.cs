using UnityEngine;

/// <summary>
/// A pop-up window; it keeps the type of window it shows.
/// </summary>
public class Window : MonoBehaviour 
{
	public enum WindowType
	{
		kVideoAd
	}
	
	[HideInInspector]
	public WindowType windowType;
	
	public void Init(WindowType type)
	{
		windowType = type;
	}
}
