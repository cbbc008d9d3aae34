using UnityEngine;
using System.Collections;

/// <summary>
/// The player's goat: moves with the stick, jumps, attacks, breathes fire and is thrown by blasts.
/// </summary>
public class GoatController : MonoBehaviour 
{
	public enum GoatState
	{
		kGoatStateIdle,
		kGoatStateWalking,
		kGoatStateRunning,
		kGoatStateJumping,
		kGoatStateExploding,
		kGoatStateExplodingDown,
		kGoatStateDying,
		kGoatStateDeath
	}
	
	public GoatState State;
	[HideInInspector]
	public bool hasDied;
	[HideInInspector]
	public bool isElevating;
	
	public GameObject rainEffect;
	public GameObject fireRainEffect;
	public GameObject snowEffect;
	
	public float walkSpeed = 3f;
	public float runSpeed = 8f;
	public float jumpSpeed = 6f;
	public float jump2Speed = 9f;
	public float explodeSpeed = 8f;
	
	private static GoatController sharedInstance;
	
	void Awake () 
	{
		if (sharedInstance == null) 
		{
			sharedInstance = this;
		}
		State = GoatState.kGoatStateIdle;
	}
	
	public static GoatController SharedController() 
	{
		return sharedInstance;
	}
	
	void Update()
	{
		// A thrown goat turns from exploding to exploding-down at the top of its flight; a
		// jumping or thrown goat is idle again once it is back on the ground.
		if (State == GoatState.kGoatStateExploding && rigidbody.velocity.y < 0)
		{
			State = GoatState.kGoatStateExplodingDown;
		}
		if ((State == GoatState.kGoatStateJumping ||
			State == GoatState.kGoatStateExploding ||
			State == GoatState.kGoatStateExplodingDown) &&
			transform.position.y <= 0 && rigidbody.velocity.y <= 0)
		{
			BecomeIdle(false);
		}
	}
	
	public void Walk(Vector2 direction)
	{
		Move(direction, walkSpeed, "walk", GoatState.kGoatStateWalking);
	}
	
	public void Run(Vector2 direction)
	{
		Move(direction, runSpeed, "run", GoatState.kGoatStateRunning);
	}
	
	/// <summary>
	/// Moves the way the stick points, at the speed scaled by how far it is pushed, and faces that
	/// way. In the air the goat keeps its state and animation.
	/// </summary>
	void Move(Vector2 direction, float speed, string clip, GoatState moveState)
	{
		rigidbody.velocity = new Vector3(direction.x * speed, rigidbody.velocity.y, direction.y * speed);
		if (direction.x != 0 || direction.y != 0)
		{
			transform.eulerAngles = new Vector3(0, Mathf.Atan2(direction.x, direction.y) * Mathf.Rad2Deg, 0);
		}
		if (State == GoatState.kGoatStateIdle ||
			State == GoatState.kGoatStateWalking ||
			State == GoatState.kGoatStateRunning)
		{
			State = moveState;
			animation.Play(clip);
		}
	}
	
	public void Jump()
	{
		LeaveGround(jumpSpeed);
	}
	
	/// <summary>
	/// The second jump button: a higher jump.
	/// </summary>
	public void Jump2()
	{
		LeaveGround(jump2Speed);
	}
	
	void LeaveGround(float speed)
	{
		if (transform.position.y > 0)
		{
			return;
		}
		rigidbody.velocity = new Vector3(rigidbody.velocity.x, speed, rigidbody.velocity.z);
		State = GoatState.kGoatStateJumping;
		animation.Play("jump");
	}
	
	public void Attack()
	{
		animation.Play("attack");
	}
	
	public void BreathFire()
	{
		animation.Play("fire");
	}
	
	/// <summary>
	/// Stops and idles; when the round is over the goat's body is halted too.
	/// </summary>
	public void BecomeIdle(bool isOver)
	{
		State = GoatState.kGoatStateIdle;
		animation.Play("idle");
		if (isOver)
		{
			rigidbody.velocity = Vector3.zero;
		}
		else
		{
			rigidbody.velocity = new Vector3(0, rigidbody.velocity.y, 0);
		}
	}
	
	/// <summary>
	/// Thrown up by a nearby blast.
	/// </summary>
	public void Explode()
	{
		rigidbody.velocity = new Vector3(rigidbody.velocity.x, explodeSpeed, rigidbody.velocity.z);
		State = GoatState.kGoatStateExploding;
		animation.Play("explode");
	}
	
	/// <summary>
	/// The goat's end at the close of a round.
	/// </summary>
	public void CreateRagdoll()
	{
		State = GoatState.kGoatStateDeath;
		hasDied = true;
	}
	
	public IEnumerator StartSnow(float delay)
	{
		yield return new WaitForSeconds(delay);
		snowEffect.SetActive(true);
	}
}
