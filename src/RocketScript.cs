using UnityEngine;

/// <summary>
/// The rocket: once activated it flies upward at a steady speed.
/// </summary>
public class RocketScript : MonoBehaviour 
{
	public float speed = 10f;
	
	private bool isFlying;
	
	void FixedUpdate () 
	{
		if (isFlying)
		{
			rigidbody.velocity = transform.up * speed;
		}
	}
	
	public void Activate()
	{
		isFlying = true;
	}
}
