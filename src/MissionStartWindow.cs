using UnityEngine;

/// <summary>
/// The window that opens a mission; the player's tap on it starts the mission.
/// </summary>
public class MissionStartWindow : MonoBehaviour 
{
	public UILabel titleLabel;
	public UILabel messageLabel;
	
	/// <summary>
	/// Hides the window and the loading label, which lets the clock and the controls run.
	/// </summary>
	void OnClick()
	{
		gameObject.SetActive(false);
		GameController.SharedController().loadingLabel.gameObject.SetActive(false);
	}
}
