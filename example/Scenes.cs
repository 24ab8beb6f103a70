// The scenes of ../shared/jobs.md, built in code as the engine would load them: GameObjects, their
// components and the fields a scene sets. The example and the tests both build them here.
using UnityEngine;

public static class Scenes
{
	// Pair (Rigidbody, StickyParent) with BallA (sticky) and BallB (bouncy), both tagged Player.
	public static (StickyParent pair, NewSticky a, NewSticky b) Pair()
	{
		GameObject pair = new GameObject("Pair");
		pair.AddComponent<Rigidbody>();
		PhysicMaterial bouncy = new PhysicMaterial { name = "bouncy" };
		AudioClip stick = new AudioClip { name = "stick" }, bounce = new AudioClip { name = "bounce" };
		NewSticky[] balls = new NewSticky[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject ball = Place(i == 0 ? "BallA" : "BallB", new Vector3(i * 2 - 1, 0, 0), pair.transform);
			ball.tag = "Player";
			ball.AddComponent<Collider>();
			balls[i] = ball.AddComponent<NewSticky>();
			balls[i].sticky = i == 0;
			balls[i].physics_material = bouncy;
			balls[i].stick = stick;
			balls[i].bounce = bounce;
		}
		return (pair.AddComponent<StickyParent>(), balls[0], balls[1]);
	}

	// A wall: a Collider and no Rigidbody.
	public static Collider Wall()
	{
		return new GameObject("Wall").AddComponent<Collider>();
	}

	// A collision as the physics engine reports it to the body whose collider touched the other.
	public static Collision Hit(Collider self, Collider other)
	{
		return new Collision { rigidbody = other.rigidbody, transform = other.transform, contacts = new[] { new ContactPoint { thisCollider = self, otherCollider = other } } };
	}

	// The older pair's ball (Collider, Rigidbody, FixedJoint, Sticky with a contact prefab) and a Floor.
	public static (Sticky ball, Collider floor) OldPair()
	{
		GameObject ball = new GameObject("Ball");
		ball.AddComponent<Collider>();
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<FixedJoint>();
		Sticky sticky = ball.AddComponent<Sticky>();
		sticky.physics_material = new PhysicMaterial { name = "bouncy" };
		sticky.contact_prefab = new GameObject("Contact").transform;
		return (sticky, Place("Floor", new Vector3(0, -1, 0)).AddComponent<Collider>());
	}

	// Spawn at (0,10,0) > PitHolder > Pit with the RespawnPit.
	public static RespawnPit Pit()
	{
		Transform spawn = Place("Spawn", new Vector3(0, 10, 0)).transform;
		return Place("Pit", Vector3.zero, Place("PitHolder", Vector3.zero, spawn).transform).AddComponent<RespawnPit>();
	}

	// The lovers' script and the ball with a Rigidbody that it pins.
	public static RotateLovers Lovers()
	{
		RotateLovers lovers = new GameObject("Lovers").AddComponent<RotateLovers>();
		lovers.ballCenter = new GameObject("BallCenter").transform;
		lovers.ballCenter.gameObject.AddComponent<Rigidbody>();
		return lovers;
	}

	// An object of the given uniform scale with a ScaleMe.
	public static ScaleMe Scaled(float scale)
	{
		ScaleMe scaled = new GameObject("Scaled").AddComponent<ScaleMe>();
		scaled.transform.localScale = new Vector3(scale, scale, scale);
		return scaled;
	}

	static GameObject Place(string name, Vector3 localPosition, Transform parent = null)
	{
		GameObject thing = new GameObject(name);
		thing.transform.parent = parent;
		thing.transform.localPosition = localPosition;
		return thing;
	}
}
