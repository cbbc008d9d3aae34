using UnityEngine;

/// <summary>
/// The main menu's rank and energy labels.
/// </summary>
public class MainMenuScript : MonoBehaviour 
{
	public UILabel rankLabel;
	public UILabel energyLabel;
	
	void Start () 
	{
		UpdateRank();
		UpdateEnergy();
	}
	
	public void UpdateRank()
	{
		rankLabel.text = "Rank: " + KTGameCenter.SharedCenter().highScoreRank;
	}
	
	public void UpdateEnergy()
	{
		energyLabel.text = "Energy: " + Controller.SharedController().GetEnergyCount();
	}
}
