/*
 * Parent of the ball pair. It forwards its collisions to the child whose collider is in the
 * contacts and keeps itself in the z=0 plane with only z rotation. It also owns the ConstantForce
 * torque that the children stop, start and aim through SendMessage.
 */
using System;
using UnityEngine;

[System.Serializable]
public class StickyParent : MonoBehaviour
{
	public int motor_direction = -10;
	public ConstantForce cforce;
	
	public void OnCollisionEnter(Collision c)
	{
		//Sends collision to child that collided with ball
		foreach (Transform each in transform)
		{
			// A child gets the message once for each contact that names its collider, so two
			// contacts mean two calls.
			for (int i = 0; i < c.contacts.Length; i++)
			{
				if (c.contacts[i].thisCollider == each.collider || c.contacts[i].otherCollider == each.collider)
				{
					each.SendMessage("OnCollisionEnter", c);
				}
			}
		}
	}

	public void OnCollisionStay(Collision c)
	{
		foreach (Transform each in transform)
		{
			for (int i = 0; i < c.contacts.Length; i++)
			{
				if (c.contacts[i].thisCollider == each.collider || c.contacts[i].otherCollider == each.collider)
				{
					each.SendMessage("OnCollisionStay", c);
				}
			}
		}
	}
	
	//Disables control of both balls
	public void DisableBoth()
	{
		foreach (Transform child in transform)
		{
			if(child.tag == "Player" ){
				Debug.Log("Sending Disable Msg...");
				child.SendMessage("Disable");
			}
		}
	}
	
	//Enable control of both balls
	public void EnableBoth()
	{
		foreach (Transform child in transform)
		{
			if(child.tag == "Player" ){
			Debug.Log("Sending Enable Msg...");
				child.SendMessage("Enable");
			}
		}
	}
	
	
	public void Update()
	{
		transform.position = new Vector3(transform.position.x, 
										 transform.position.y, 
										 0);
		Quaternion rotation = transform.rotation;
		rotation.x = 0;
		transform.rotation = rotation;
		rotation = transform.rotation;
		rotation.y = 0;
		transform.rotation = rotation;
	}
	
	public void Start()
	{
		StartMotor();
	}
	
	//Enables Constant Torque if there is none
	public void StartMotor()
	{
		// A destroyed cforce compares equal to null under Unity's overload, so StartMotor can add
		// a new one after StopMotor once the destroy has taken effect.
		if (cforce == null)
		{
			cforce = gameObject.AddComponent<ConstantForce>();
			cforce.torque = Vector3.forward * motor_direction;
		}
	}
	
	//Destroys constant force
	public void StopMotor()
	{
		Destroy(cforce);
	}
	
	//Sets the direction of the constant force
	public void SetMotorDirection(int i)
	{
		// Only the sign comes from i. With motor_direction -10, i=1 gives 10 and i=-1 gives -10.
		motor_direction = Mathf.Abs(motor_direction) * i;
		if(cforce != null)
			cforce.torque = Vector3.forward * motor_direction;
	}
}
