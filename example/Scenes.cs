// The scenes of the game, built in code as the engine would load them: GameObjects, their
// components and the fields a scene sets. The example and the tests both build them here.
using System;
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

	// SwitchMeshAndSpurt at the origin with Left and Right as its objects.
	public static SwitchMeshAndSpurt MeshSpurt()
	{
		var (sides, looker, green, purple) = Looks();
		SwitchMeshAndSpurt spurt = new GameObject("Spurt").AddComponent<SwitchMeshAndSpurt>();
		(spurt.objects, spurt.looker, spurt.greenParticles, spurt.purpleParticles) = (Array.ConvertAll(sides, side => side.gameObject), looker, green, purple);
		return spurt;
	}

	// SwitchandSpurt at the origin with Left and Right as its mats.
	public static SwitchandSpurt ColourSpurt()
	{
		SwitchandSpurt spurt = new GameObject("Spurt").AddComponent<SwitchandSpurt>();
		(spurt.mats, spurt.looker, spurt.greenParticles, spurt.purpleParticles) = Looks();
		return spurt;
	}

	// Left at (-10,0,0), round and green; Right at (10,0,0), spiky and purple; a looker; two particle prefabs.
	static (Transform[] sides, Transform looker, Transform green, Transform purple) Looks()
	{
		Transform[] sides = new Transform[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject side = Place(i == 0 ? "Left" : "Right", new Vector3(i * 20 - 10, 0, 0));
			side.AddComponent<MeshFilter>().mesh = new Mesh { name = i == 0 ? "round" : "spiky" };
			side.AddComponent<Renderer>().material = new Material { color = i == 0 ? new Color(0, 1, 0) : new Color(0.5f, 0, 0.5f) };
			sides[i] = side.transform;
		}
		return (sides, new GameObject("Looker").transform, Particles("Green"), Particles("Purple"));
	}

	static Transform Particles(string name)
	{
		return new GameObject(name).AddComponent<ParticleEmitter>().transform;
	}

	static GameObject Place(string name, Vector3 localPosition, Transform parent = null)
	{
		GameObject thing = new GameObject(name);
		thing.transform.parent = parent;
		thing.transform.localPosition = localPosition;
		return thing;
	}
}
