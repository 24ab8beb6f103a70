/*
 * A sticky ball creates its bouncy partner at start and links the two with a FixedJoint. When it
 * hits something, it swaps that joint for a hinge to the partner, turns off its own gravity and
 * leaves a marker parented to whatever it hit. Each frame while stuck it pins itself to the marker
 * and keeps the partner at a fixed distance. Jump reverses the roles, clears the marker and hinge,
 * and rebuilds the FixedJoint on whichever ball is now sticky.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Sticky : MonoBehaviour
{
	public bool sticky = true;
	public PhysicMaterial physics_material;
	public Sticky other;
	public float min_speed = 100;
	public float distance = 5;
	public Transform contact_prefab;
	
	private bool stuck= false;
	
	private Vector3 position;
	
	private Vector3 saved_velocity;
	
	private Transform contact_object;
	
	public void Start()
	{
		stuck = false;
		collider.material = (sticky) ? null : physics_material;
		if (sticky)
		{
			// The clone copies this component with sticky true. The clone's Start runs later,
			// after sticky has been set to false below, so the clone makes no copy of its own.
			Transform clone = (Transform)Instantiate(transform, transform.position + 
				transform.TransformDirection(new Vector3(distance, 0, 0)), transform.rotation);
			other = (Sticky)clone.GetComponent(typeof(Sticky));
			other.sticky = false;
			other.physics_material = physics_material;
			other.other = (Sticky)gameObject.GetComponent(typeof(Sticky));
			other.min_speed = min_speed;
			other.distance = distance;
			// The clone also copied the FixedJoint, so the clone's copy is removed and only this
			// ball's joint links the pair.
			Destroy(clone.GetComponent(typeof(FixedJoint)));
			Joint joint = (Joint)gameObject.GetComponent(typeof(FixedJoint));
			joint.connectedBody = other.rigidbody;
		}
	}
		
	public void OnCollisionEnter(Collision c)
	{
		if (sticky && !stuck)
		{
			position = transform.position;
			stuck = true;
			//Destroy joint
			Destroy(gameObject.GetComponent(typeof(FixedJoint)));
			//Create new one
		    HingeJoint joint = gameObject.AddComponent<HingeJoint>();
		    //Connect to the other ball
		    joint.connectedBody = other.rigidbody;
		    joint.axis = Vector3.forward;
		    joint.anchor = Vector3.zero;
		    JointMotor motor = joint.motor;
		    motor.freeSpin = true;
		    joint.motor = motor;
			rigidbody.useGravity = false;
			// The marker is parented to the hit transform, so a stuck ball follows a moving
			// surface.
			contact_object = (Transform)Instantiate(contact_prefab, transform.position, Quaternion.identity);
			contact_object.parent = c.transform;
		}
		else if (other.stuck)
			//Velocity deadlock
			rigidbody.velocity = -saved_velocity;	
	}
	
	/// <summary>
	/// Called every frame of contact, so the non-sticky branch keeps reversing velocity while the
	/// partner is stuck.
	/// </summary>
	public void OnCollisionStay(Collision c)
	{
		OnCollisionEnter(c);
	}
	
	public void Update()
	{
		//Fix rotations
		transform.position = new Vector3(transform.position.x, 
										 transform.position.y, 
										 0);
		// Zeroes the x and y parts of the quaternion so the ball turns only in the 2D plane.
		Quaternion rotation = transform.rotation;
		rotation.x = 0;
		transform.rotation = rotation;
		rotation = transform.rotation;
		rotation.y = 0;
		transform.rotation = rotation;
		
		if(Input.GetButtonDown("Jump"))
		{
			Switch();
		}
		
		if (stuck)
		{
			//Set line to fixed point
			transform.position = contact_object.position;
			//Set angular velocity to nothing
			Vector3 angularVelocity = rigidbody.angularVelocity;
			angularVelocity.z = 0;
			rigidbody.angularVelocity = angularVelocity;
			//Fix distance between balls
			other.transform.position = transform.position +
									   transform.TransformDirection(transform.InverseTransformDirection(other.transform.position - transform.position).normalized * distance);
		}
		
		// Recorded after any Update changes, for the velocity reversal in OnCollisionEnter.
		saved_velocity = rigidbody.velocity;
	}
	
	public void Switch()
	{
		// A stuck ball takes on the reverse of its partner's velocity, so the pair pushes off when
		// released.
		if (stuck)
			rigidbody.velocity = -other.rigidbody.velocity;
		sticky =! sticky;
		stuck = false;
		collider.material = (sticky) ? null : physics_material;
		rigidbody.useGravity = true;
		transform.parent = null;
		other.transform.parent = null;
		if(contact_object)
		{
			Destroy(contact_object.gameObject);
			contact_object = null;
		}
		//destroying previous joint
	   	if(hingeJoint)
			DestroyImmediate(hingeJoint);
			
			
		// Clears every FixedJoint before a fresh one is added if this ball is now sticky, so the
		// pair is never doubly linked.
		foreach(Component each in gameObject.GetComponents(typeof(FixedJoint)))
		{
			Destroy(each);
		}
		//building new joint
		if(sticky)
		{
			FixedJoint joint = gameObject.AddComponent<FixedJoint>();
			joint.connectedBody = other.rigidbody;
		}
	}
}
