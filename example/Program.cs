// The host's part, as the engine would do it: builds each scene of the game, runs frames, sends
// collisions and triggers, presses Jump, and prints what the scripts did, one line per result.
using System;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Every frame in every job lasts a sixtieth of a second, so the 30-frame loop in BallPair
	/// covers the half second that its output names.
	/// </summary>
	const float dt = 1 / 60f;

	public static void Main()
	{
		// The jobs run in this order on one shared static Engine. Reset clears only the host's
		// lists, frame count and clock, so static script fields such as NewSticky.speed carry from
		// one job into the next.
		foreach (Action job in new Action[] { BallPair, ControlOffAndOn, OlderPair, Pit, Lovers, Scaling, MeshesAndColours, Colours })
		{
			// Reset has to come before the job builds its scene. Adding a MonoBehaviour registers
			// it in Engine.behaviours, so without the Reset the previous job's behaviours would
			// still get Start and Update.
			Engine.Reset();
			Console.WriteLine("== " + job.Method.Name);
			job();
		}
	}

	// The pair starts, latches and bounces, switches on Jump, and its spin follows its direction.
	static void BallPair()
	{
		var (pair, a, b) = Scenes.Pair();
		Collider wall = Scenes.Wall();
		// The first frame runs every Start before any Update, so the partners, speed, materials
		// and torques are read only after it.
		Engine.Frame(dt);
		Console.WriteLine("Partners found: " + (a.other == b && b.other == a) + "; speed " + NewSticky.speed);
		Console.WriteLine("Materials: A " + Name(a.collider.material) + ", B " + Name(b.collider.material));
		Console.WriteLine("Torques on Pair: " + Torques(pair));

		// SendMessage reaches only the MonoBehaviours on the pair's own GameObject and passes them
		// the value that Scenes.Hit builds from the ball's collider and the wall.
		pair.SendMessage("OnCollisionEnter", Scenes.Hit(a.collider, wall));
		HingeJoint hinge = pair.hingeJoint;
		Console.WriteLine("A stuck: " + a.stuck + "; hinge anchor " + hinge.anchor + ", axis " + hinge.axis + ", useMotor " + hinge.useMotor
			+ ", force " + hinge.motor.force + ", target " + hinge.motor.targetVelocity + ", connected body " + Name(hinge.connectedBody));
		// B's contact comes while A is stuck, and then A touches again; the hinge count printed
		// after the frame shows whether the repeat contact added a second joint.
		pair.SendMessage("OnCollisionEnter", Scenes.Hit(b.collider, wall));
		pair.SendMessage("OnCollisionEnter", Scenes.Hit(a.collider, wall));
		Engine.Frame(dt);
		Console.WriteLine("After B's bounce, A's second contact and a frame: hinges " + pair.gameObject.GetComponents(typeof(HingeJoint)).Length + ", torques " + Torques(pair));

		pair.rigidbody.angularVelocity = new Vector3(0, 0, -3);
		Console.WriteLine("Jump with A stuck prints the speed:");
		// The button counts as down only during this frame, because Frame sets the button set at
		// its start and clears it at its end.
		Engine.Frame(dt, "Jump");
		Console.WriteLine("A " + Role(a) + "; B " + Role(b) + "; hinge " + Name(pair.hingeJoint) + "; torques " + Torques(pair) + "; spin " + pair.rigidbody.angularVelocity);

		pair.rigidbody.angularVelocity = new Vector3(0, 0, 2);
		Engine.Frame(dt);
		Console.WriteLine("Spin +z: torques " + Torques(pair));
		pair.SendMessage("OnCollisionEnter", Scenes.Hit(b.collider, wall));
		Engine.Frame(dt);
		Console.WriteLine("Spin +z with B stuck: motor target " + pair.hingeJoint.motor.targetVelocity.ToString("0.##"));
		pair.rigidbody.angularVelocity = new Vector3(0, 0, -2);
		pair.transform.position = new Vector3(4, 0, 2);
		// The squared norm is 0.01 + 0.01 + 0.49 + 0.49 = 1, so this is already a unit rotation.
		pair.transform.rotation = new Quaternion(0.1f, 0.1f, 0.7f, 0.7f);
		// 30 frames of a sixtieth each make the half second that the next line reports.
		for (int i = 0; i < 30; i++)
			Engine.Frame(dt);
		Console.WriteLine("Spin -z, half a second later: motor target " + pair.hingeJoint.motor.targetVelocity.ToString("0.##") + ", speed " + NewSticky.speed.ToString("0.##"));
		Quaternion turn = pair.transform.rotation;
		Console.WriteLine("Pair at " + pair.transform.position + ", rotation x " + turn.x + " y " + turn.y + " z " + turn.z + "; stuck B keeps rotation z " + b.transform.rotation.z);
	}

	// Control off and on.
	static void ControlOffAndOn()
	{
		var (pair, a, b) = Scenes.Pair();
		Collider wall = Scenes.Wall();
		Engine.Frame(dt);
		pair.SendMessage("OnCollisionEnter", Scenes.Hit(a.collider, wall));
		Engine.Frame(dt);
		// The message carries no value; MonoBehaviour.Call invokes a method that takes no
		// parameters with no arguments.
		pair.SendMessage("DisableBoth");
		Engine.Frame(dt);
		Console.WriteLine("Disabled: A " + Role(a) + "; hinge " + Name(pair.hingeJoint) + "; torques " + Torques(pair));
		pair.SendMessage("OnCollisionEnter", Scenes.Hit(a.collider, wall));
		Console.WriteLine("A collision while disabled: A " + Role(a) + "; hinge " + Name(pair.hingeJoint));
		pair.SendMessage("EnableBoth");
		pair.SendMessage("OnCollisionEnter", Scenes.Hit(a.collider, wall));
		Console.WriteLine("Enabled again: A " + Role(a) + "; hinge " + Name(pair.hingeJoint));
	}

	// The older pair.
	static void OlderPair()
	{
		var (ball, floor) = Scenes.OldPair();
		Engine.Frame(dt);
		// The clone is read only after the first frame's Start calls, which is when ball.other has
		// been set.
		Sticky clone = ball.other;
		Console.WriteLine("Clone at " + clone.transform.position + ", sticky " + clone.sticky + ", partners " + (clone.other == ball)
			+ "; ball's FixedJoint connects the clone " + (((Joint)ball.GetComponent(typeof(FixedJoint))).connectedBody == clone.rigidbody)
			+ ", clone's FixedJoint " + Name(clone.GetComponent(typeof(FixedJoint))));
		ball.SendMessage("OnCollisionEnter", Scenes.Hit(ball.collider, floor));
		Engine.Frame(dt);
		Console.WriteLine("Latched: FixedJoint " + Name(ball.GetComponent(typeof(FixedJoint))) + ", hinge connects the clone " + (ball.hingeJoint.connectedBody == clone.rigidbody)
			+ ", gravity " + ball.rigidbody.useGravity + ", markers on the floor " + Children(floor));
		floor.transform.position = new Vector3(0, 2, 0);
		Engine.Frame(dt);
		Console.WriteLine("Floor moved up 3: ball at " + ball.transform.position + ", clone at " + clone.transform.position
			+ ", " + (clone.transform.position - ball.transform.position).magnitude.ToString("0.##") + " apart");
		clone.rigidbody.velocity = new Vector3(2, 1, 0);
		Engine.Frame(dt, "Jump");
		Console.WriteLine("Jump: ball velocity " + ball.rigidbody.velocity + ", sticky " + ball.sticky + ", hinge " + Name(ball.hingeJoint) + ", gravity " + ball.rigidbody.useGravity
			+ ", markers on the floor " + Children(floor) + "; clone sticky " + clone.sticky + ", its FixedJoint connects the ball " + (((Joint)clone.GetComponent(typeof(FixedJoint))).connectedBody == ball.rigidbody));
	}

	// The respawn pit.
	static void Pit()
	{
		RespawnPit pit = Scenes.Pit();
		var (pair, a, _) = Scenes.Pair();
		Engine.Frame(dt);
		pair.rigidbody.velocity = new Vector3(3, 4, 0);
		pair.rigidbody.angularVelocity = new Vector3(0, 0, -6);
		// The pit gets ball A's collider directly, as its OnTriggerEnter argument.
		pit.SendMessage("OnTriggerEnter", a.collider);
		Console.WriteLine("BallA in the pit: Pair at " + pair.transform.position + ", velocity " + pair.rigidbody.velocity + ", spin " + pair.rigidbody.angularVelocity);
	}

	// The lovers' ball pinned and released.
	static void Lovers()
	{
		RotateLovers lovers = Scenes.Lovers();
		Transform center = lovers.ballCenter;
		// StartCoroutine runs Alive up to its first yield at once, so its first step happens
		// before any frame. Run stores the routine with the current frame number, and Frame
		// resumes only routines from an earlier frame, so the next step comes in the next Frame at
		// the earliest.
		lovers.StartCoroutine(lovers.Alive(new Vector3(2, 3, 0)));
		Console.WriteLine("Pinned at once at " + center.position);
		center.position = new Vector3(7, 7, 0);
		Engine.Frame(dt);
		Console.WriteLine("Moved to (7, 7, 0), a frame later at " + center.position);
		center.rigidbody.velocity = center.rigidbody.angularVelocity = new Vector3(1, 1, 1);
		lovers.DieAgain();
		center.position = new Vector3(7, 7, 0);
		Engine.Frame(dt);
		Console.WriteLine("Released: velocity " + center.rigidbody.velocity + ", spin " + center.rigidbody.angularVelocity + "; moved to (7, 7, 0), a frame later at " + center.position);
	}

	// ScaleMe shrinks or grows.
	static void Scaling()
	{
		ScaleMe[] scaled = { Scenes.Scaled(1), Scenes.Scaled(0.5f) };
		int[] steps = new int[2];
		for (int frame = 0; frame < 60; frame++)
		{
			// Vector3 is a struct, so the array holds copies of the scales as they were before the
			// frame.
			Vector3[] before = Array.ConvertAll(scaled, s => s.transform.localScale);
			Engine.Frame(dt);
			// The struct's Equals compares x, y and z exactly, so any change at all counts as a
			// step.
			for (int i = 0; i < 2; i++)
				if (!scaled[i].transform.localScale.Equals(before[i]))
					steps[i]++;
			if (frame == 0)
				Console.WriteLine("After the first frame: scale " + scaled[0].transform.localScale + " and " + scaled[1].transform.localScale);
		}
		// For a uniform scale s the magnitude is s times the square root of 3; a scale of 1, for
		// example, gives 1.732.
		for (int i = 0; i < 2; i++)
			Console.WriteLine((i == 0 ? "Shrinking" : "Growing") + " object stopped at scale " + scaled[i].transform.localScale
				+ ", magnitude " + scaled[i].transform.localScale.magnitude.ToString("0.###") + ", after " + steps[i] + " steps");
	}

	// Jump swaps meshes and colours and spurts particles.
	static void MeshesAndColours()
	{
		TwoPresses("SwitchMeshAndSpurt", Array.ConvertAll(Scenes.MeshSpurt().objects, side => side.transform));
	}

	// Jump swaps colours and spurts particles, through the Boo and UnityScript runtimes.
	static void Colours()
	{
		TwoPresses("SwitchandSpurt", Scenes.ColourSpurt().mats);
	}

	static void TwoPresses(string script, Transform[] sides)
	{
		for (int press = 1; press <= 2; press++)
		{
			Engine.Frame(dt, "Jump");
			foreach (Transform side in sides)
			{
				string bursts = "";
				// Iterating a Transform goes over a copy of its children, so a child attached
				// during the loop is not visited.
				foreach (Transform burst in side)
					bursts += "; " + burst.gameObject.name + " burst at " + burst.position + " moving " + burst.particleEmitter.worldVelocity;
				// Only the green channel is read for the colour: exactly 1 prints green, and any
				// other value prints purple.
				Console.WriteLine(script + " Jump " + press + ": " + side.gameObject.name + " " + side.gameObject.GetComponent<MeshFilter>().mesh.name
					+ " and " + (side.renderer.material.color.g == 1 ? "green" : "purple") + bursts);
			}
		}
	}

	/// <summary>
	/// The bool conversion is false for null and for destroyed objects, so a destroyed hinge prints
	/// "null", and a live object whose name is null prints "present".
	/// </summary>
	static string Name(UnityEngine.Object thing) { return thing ? thing.name ?? "present" : "null"; }

	static int Children(Component thing)
	{
		int count = 0;
		foreach (Transform child in thing.transform)
			count++;
		return count;
	}

	static string Role(NewSticky ball)
	{
		return (ball.sticky ? "sticky" : "bouncy") + (ball.stuck ? " and stuck" : "") + ", material " + Name(ball.collider.material);
	}

	static string Torques(Component pair)
	{
		// Lists every ConstantForce on the pair's GameObject, such as "(0, 0, -10)", joined by
		// spaces, or gives "none" when there are none.
		Component[] forces = pair.gameObject.GetComponents(typeof(ConstantForce));
		return forces.Length == 0 ? "none" : string.Join(" ", Array.ConvertAll(forces, f => ((ConstantForce)f).torque.ToString()));
	}
}
