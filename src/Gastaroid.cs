/*
 * Moves this body along its forward direction at 10 units per physics step once Activate has
 * started its run animation; later calls change nothing.
 */
using UnityEngine;

public class Gastaroid : MonoBehaviour 
{
	private bool shouldMove;
	
	// Use this for initialization
	void Awake () 
	{
		shouldMove = false;
	}
	
	void FixedUpdate () 
	{		
		if (shouldMove)
		{
			rigidbody.velocity = transform.forward * 10;
		}
	}
	
	public void Activate()
	{
		if (shouldMove == false)
		{
			animation.Play("run");	
			shouldMove = true;
		}	
	}
}
