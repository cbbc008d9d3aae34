// A small stand-in for the game's AdManager, the bridge to the ad networks (Chartboost, Leadbolt),
// written for this game: it counts and prints what was asked for and shows no ad.
using UnityEngine;

public class AdManager : MonoBehaviour
{
	private static AdManager sharedInstance;

	public int chartboostCount;
	public int leadboltCount;

	void Awake()
	{
		if (sharedInstance == null)
		{
			sharedInstance = this;
		}
	}

	public static AdManager SharedController()
	{
		return sharedInstance;
	}

	public void ShowChartboost()
	{
		chartboostCount++;
		print("ad asked for: Chartboost");
	}

	public void ShowLeadboltAd()
	{
		leadboltCount++;
		print("ad asked for: Leadbolt");
	}
}
