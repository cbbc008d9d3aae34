using UnityEngine;
using System.Collections;

/// <summary>
/// The main camera's opening turn at the start of a round; the controls wait for it.
/// </summary>
public class CameraScript : MonoBehaviour 
{
	[HideInInspector]
	public bool startingRotation;
	
	public float turnTime = 2f;
	public float turnAngle = 90f;
	
	void Awake () 
	{
		startingRotation = true;
	}
	
	void Start () 
	{
		StartCoroutine(Turn());
	}
	
	IEnumerator Turn()
	{
		float elapsed = 0;
		while (elapsed < turnTime)
		{
			yield return null;
			elapsed += Time.deltaTime;
			transform.eulerAngles = new Vector3(0, transform.eulerAngles.y + turnAngle * Time.deltaTime / turnTime, 0);
		}
		startingRotation = false;
	}
}
