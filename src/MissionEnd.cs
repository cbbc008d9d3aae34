using UnityEngine;

/// <summary>
/// The window that closes a mission, filled in by GameController.
/// </summary>
public class MissionEnd : MonoBehaviour 
{
	public UILabel titleLabel;
	public UILabel killedLabel;
	public UILabel objectsLabel;
	public UILabel scoreLabel;
	
	public GameObject leftStar;
	public GameObject middleStar;
	public GameObject rightStar;
}
