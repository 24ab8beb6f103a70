/*
 * Two of these components sit as sibling children under a common parent and form a pair of balls,
 * each either sticky or bouncy. On a collision a sticky ball adds a motorised HingeJoint to the
 * shared parent, anchored at its own position, and tells the parent to stop its torque motor. Each
 * frame it keeps the hinge motor turning the same way the parent is spinning. Pressing Jump swaps
 * stickiness, removes the hinge and restarts the parent's motor. The motor speed is a static value
 * shared by every instance.
 */
using System;
using UnityEngine;

[System.Serializable]
public class NewSticky : MonoBehaviour
{
	public bool sticky = true;
	public PhysicMaterial physics_material;
	public NewSticky other;
	public float min_speed = 240;
	public float speed_increase = 10;
	public float debugspeed = 0;
	public bool enable = true;
	public AudioClip stick;
	public AudioClip bounce;
	
	public bool stuck = false;
	
	private Vector3 saved_velocity;
	private int saved_angle = 1;
	private bool not_switch = true;
	
	private Quaternion stuck_rotation;
	/// <summary>
	/// Static, so each instance's Start overwrites it with its own min_speed, and every instance's
	/// Update and Switch act on the same value.
	/// </summary>
	public static float speed = 0;
	public static float top_speed = 300;
	
	public static float motor_drag = 6;
	
	public void Start()
	{
		stuck = false;
		enable = true;
		collider.material = (sticky) ? null : physics_material;
		speed = min_speed;
		// Takes the first sibling that is not this transform as the partner ball; with more
		// siblings only the first is used.
		foreach (Transform c in transform.parent) 
		{
			if (c != transform) 
			{
		    	other = (NewSticky)c.GetComponent(typeof(NewSticky));
		    	break;
		    }
		}
	}
		
	public void OnCollisionEnter(Collision c)
	{
		if(enable == true)
		{
			if(!sticky)
				AudioSource.PlayClipAtPoint(bounce, transform.position, 1);
			if (sticky && !stuck)
			{	
				AudioSource.PlayClipAtPoint(stick, transform.position, 1);	
				stuck = true;
							
			    // The hinge goes on the parent, whose rigidbody is the one that rotates, so both
			    // balls swing together around the stuck ball.
			    HingeJoint joint = transform.parent.gameObject.AddComponent<HingeJoint>();
			    // With no rigidbody on the hit object, connectedBody stays null and Unity pins the
			    // hinge to a fixed point in world space.
			    joint.connectedBody = (c.rigidbody) ? c.rigidbody : null;
			    joint.axis = Vector3.forward;
			    joint.anchor = transform.localPosition;
			    JointMotor motor = joint.motor;
			    motor.freeSpin = true;
			    joint.motor = motor;
			    joint.useMotor = true;
			    
			    // JointMotor is a struct, so it is read again, edited and assigned back; edits to
			    // the copy alone would not reach the joint.
			    motor = joint.motor;
			    motor.targetVelocity = speed;
			    motor.force = 10;
			    joint.motor = motor;
			    
			    // Kept so that Update can hold this ball's orientation fixed while the parent
			    // turns on the hinge.
			    stuck_rotation = transform.rotation;
			    transform.parent.SendMessage("StopMotor");
			}
			
			if (other.stuck)
				not_switch = false;
		}
	}

	public void OnCollisionStay(Collision c)
	{
		// Repeated every frame of contact while sticky, so the ball still latches if it became
		// sticky while already touching; a bouncy ball's contact plays its bounce once, on enter.
		if (sticky)
			OnCollisionEnter(c);
	}
	
	public void Update()
	{
		// Speed decays toward min_speed. With motor_drag 6 at 50 frames per second it loses 0.12
		// per frame, and a second instance doubles this because speed is shared.
		speed = Mathf.Max(speed - Time.deltaTime * motor_drag, min_speed);
		debugspeed = speed;
		if(enable && Input.GetButtonDown("Jump"))
		{
			Switch();
		}
		
		if(transform.parent.hingeJoint)
		{
			JointMotor motor = transform.parent.hingeJoint.motor;
			// The motor's sign follows the parent's current spin around z, so the hinge keeps
			// pushing in the direction it is already turning.
			if(transform.parent.rigidbody.angularVelocity.z > 0)
				motor.targetVelocity = speed;
			else
				motor.targetVelocity = speed * -1;
			transform.parent.hingeJoint.motor = motor;
		}
							
		if(transform.parent.rigidbody.angularVelocity.z > 0)
			transform.parent.SendMessage("SetMotorDirection", 1);
		else
			transform.parent.SendMessage("SetMotorDirection", -1);
		
		if (stuck)
			transform.rotation = stuck_rotation;
	}
	
	public void Switch()
	{
		if (stuck)
		{
			// Leaving a stuck state doubles the parent's z spin and raises the shared speed: 240
			// becomes 250 with speed_increase 10, capped at top_speed 300.
			Vector3 angularVelocity = transform.parent.rigidbody.angularVelocity;
			angularVelocity.z = angularVelocity.z * 2;
			transform.parent.rigidbody.angularVelocity = angularVelocity;
			if(Mathf.Abs(speed) < top_speed)
				speed = Mathf.Min(speed_increase + speed, top_speed);
			print(speed);
		}
		sticky =! sticky;
		stuck = false;
		not_switch = true;
		collider.material = (sticky) ? null : physics_material;

	   	if(transform.parent.hingeJoint)
	   	{
	   		// Removed at once rather than at frame end, so the hinge cannot act again this frame
	   		// after stickiness has flipped.
	   		DestroyImmediate(transform.parent.hingeJoint);
	   		transform.parent.SendMessage("StartMotor");
	   	}
	}
	
	public void Disable()
	{
		stuck = false;
		collider.material = (sticky) ? null : physics_material;

	   	if(transform.parent.hingeJoint)
	   	{
	   		// Unlike Switch, this uses the deferred Destroy, and stickiness is left unchanged.
	   		Destroy(transform.parent.hingeJoint);
	   		transform.parent.SendMessage("StartMotor");
	   	}
	   	
		enable = false;
	}
	
	public void Enable()
	{
		enable = true;
	}
}
