/*
 * A trigger volume that sends any object tagged Player back to a respawn point, moving the
 * object's parent and slowing it down.
 */
using System;
using UnityEngine;

[System.Serializable]
public class RespawnPit : MonoBehaviour
{
	public Transform RespawnLocation;
	public Transform Cam;

	public void OnTriggerEnter (Collider hit)
	{		
		if (hit.transform.tag == "Player")
		{
			// Normalising keeps the direction but cuts the speed to 1 (a zero vector stays zero).
			hit.transform.parent.rigidbody.velocity = hit.transform.parent.rigidbody.velocity.normalized;
			hit.transform.parent.rigidbody.angularVelocity = hit.transform.parent.rigidbody.angularVelocity.normalized;
			hit.transform.parent.position = RespawnLocation.position;
		}
	}
	
	public void Start ()
	{
		// Overrides any Inspector value with this object's grandparent.
		RespawnLocation = transform.parent.parent.transform;
	}
}
