/*
 * Fills the profile scene's three rank labels from KTGameCenter's shared ranks when the scene
 * starts; UpdateRanks can be called again later to write the current ranks into the same labels.
 */
using UnityEngine;

/// <summary>
/// The profile's three rank labels.
/// </summary>
public class ProfileScript : MonoBehaviour 
{
	public UILabel highScoreRankLabel;
	public UILabel killsRankLabel;
	public UILabel totalScoreRankLabel;
	
	void Start () 
	{
		UpdateRanks();
	}
	
	public void UpdateRanks()
	{
		highScoreRankLabel.text = "High score rank: " + KTGameCenter.SharedCenter().highScoreRank;
		killsRankLabel.text = "Kills rank: " + KTGameCenter.SharedCenter().killingsRank;
		totalScoreRankLabel.text = "Total score rank: " + KTGameCenter.SharedCenter().totalScoreRank;
	}
}
