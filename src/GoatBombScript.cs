using UnityEngine;

/// <summary>
/// The goat's bomb: counts down once a second and explodes at zero.
/// </summary>
public class GoatBombScript : MonoBehaviour 
{
	private int count;
	
	public void Set()
	{
		count = 3;
	}
	
	/// <summary>
	/// Invoked every second by GameController.InitalizeBomb. At zero the bomb stops counting,
	/// explodes and lets the next bomb be set.
	/// </summary>
	public void StartCount()
	{
		count--;
		if (count == 0)
		{
			CancelInvoke("StartCount");
			GameController.SharedController().PlayExplosion(gameObject);
			GameController.SharedController().TogglePlaceBomb();
		}
	}
}
