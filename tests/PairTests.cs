/*
 * Checks the two-ball pair through the stub host. xUnit builds a new instance for each Fact, so
 * every test gets a fresh pair and wall from the constructor. A test first runs a frame so that
 * each Start has run. It then feeds contacts with SendMessage on the pair and presses Jump through
 * a frame's buttons. Last, it reads the hinge, the ConstantForce components, the materials and the
 * console text that the scripts leave behind.
 */
using UnityEngine;
using Xunit;

public class PairTests : Scene
{
	StickyParent pair;
	NewSticky a, b;
	Collider wall;

	public PairTests()
	{
		(pair, a, b) = Scenes.Pair();
		wall = Scenes.Wall();
	}

	/// <summary>
	/// Counts the components of type T on the pair's own GameObject only, not on the balls.
	/// </summary>
	int Count<T>() { return pair.gameObject.GetComponents(typeof(T)).Length; }

	void Hit(NewSticky ball) { pair.SendMessage("OnCollisionEnter", Scenes.Hit(ball.collider, wall)); }

	[Fact]
	public void PairStarts()
	{
		// NewSticky.speed is static, so a value left by another test would carry over; zeroing it
		// first means the 240 below can only come from this frame's Start calls.
		NewSticky.speed = 0;
		Engine.Frame(dt);
		Assert.Same(b, a.other);
		Assert.Same(a, b.other);
		Assert.Equal(240, NewSticky.speed);
		Assert.Null(a.collider.material);
		Assert.Same(b.physics_material, b.collider.material);
		Assert.Equal(1, Count<ConstantForce>());
		Assert.Equal(new Vector3(0, 0, -10), pair.gameObject.GetComponent<ConstantForce>().torque);
	}

	[Fact]
	public void StickyBallLatches_BouncyBallBounces()
	{
		Engine.Frame(dt);
		Hit(a);
		// A played clip is written as "play " and the clip's name, so the latch is seen here as
		// the stick clip being played.
		Assert.StartsWith("play stick", console.ToString());
		Assert.True(a.stuck);
		Assert.False(b.stuck);
		HingeJoint hinge = pair.hingeJoint;
		Assert.Equal(new Vector3(-1, 0, 0), hinge.anchor);
		Assert.Equal(new Vector3(0, 0, 1), hinge.axis);
		Assert.True(hinge.useMotor);
		Assert.Equal(10, hinge.motor.force);
		Assert.Equal(240, hinge.motor.targetVelocity);
		Assert.Null(hinge.connectedBody);
		// A frame runs before the count, so that any Destroy issued during the latch has taken
		// effect at the end of Engine.Frame.
		Engine.Frame(dt);
		Assert.Equal(0, Count<ConstantForce>());

		Hit(b);
		Hit(a);
		Assert.EndsWith("play bounce at (1, 0, 0)\n", console.ToString());
		Assert.Equal(1, Count<HingeJoint>());
		string bounced = console.ToString();
		// A contact that stays adds no output, so the console text must match the one taken after
		// the bounce.
		pair.SendMessage("OnCollisionStay", Scenes.Hit(b.collider, wall));
		Assert.Equal(bounced, console.ToString());

		// Before this, the wall has no Rigidbody and the hinge's connectedBody stays null; after a
		// Jump frame, B's hit should connect that body.
		Rigidbody body = wall.gameObject.AddComponent<Rigidbody>();
		Engine.Frame(dt, "Jump");
		Hit(b);
		Assert.Same(body, pair.hingeJoint.connectedBody);
	}

	[Fact]
	public void JumpSwitchesThePair()
	{
		Engine.Frame(dt);
		Hit(a);
		Engine.Frame(dt);
		pair.rigidbody.angularVelocity = new Vector3(0, 0, -3);
		Engine.Frame(dt, "Jump");
		// The speed is printed on a line of its own: 250 here, ten above the 240 that Start gives.
		Assert.Contains("\n250\n", console.ToString());
		Assert.False(a.sticky || a.stuck);
		Assert.Same(a.physics_material, a.collider.material);
		Assert.True(b.sticky);
		Assert.Null(b.collider.material);
		Assert.Null(pair.hingeJoint);
		Assert.Equal(1, Count<ConstantForce>());
		// The spin of -3 set before the Jump is expected to come out as -6.
		Assert.Equal(new Vector3(0, 0, -6), pair.rigidbody.angularVelocity);
	}

	[Fact]
	public void Jump_CapsSpeedAtTop_AndRaisesNothingWithNoBallStuck()
	{
		Engine.Frame(dt);
		Hit(a);
		// With the speed at 295, one Jump is expected to print 300, not 305.
		NewSticky.speed = 295;
		Engine.Frame(dt, "Jump");
		Assert.EndsWith("\n300\n", console.ToString());

		pair.rigidbody.angularVelocity = new Vector3(0, 0, -3);
		// A second Jump, made with no ball stuck, is expected to switch the roles back, lower the
		// speed and leave the spin at -3.
		Engine.Frame(dt, "Jump");
		Assert.True(a.sticky);
		Assert.False(b.sticky);
		Assert.True(NewSticky.speed < 300);
		Assert.Equal(new Vector3(0, 0, -3), pair.rigidbody.angularVelocity);
	}

	[Fact]
	public void SpinFollowsItsDirection()
	{
		Engine.Frame(dt);
		pair.rigidbody.angularVelocity = new Vector3(0, 0, 2);
		Engine.Frame(dt);
		Assert.Equal(new Vector3(0, 0, 10), pair.gameObject.GetComponent<ConstantForce>().torque);
		pair.rigidbody.angularVelocity = new Vector3(0, 0, -2);
		Engine.Frame(dt);
		Assert.Equal(new Vector3(0, 0, -10), pair.gameObject.GetComponent<ConstantForce>().torque);

		Hit(a);
		NewSticky.speed = 250;
		for (int i = 0; i < 30; i++)
			Engine.Frame(dt);
		// 30 frames at dt make half a second; over it the speed is expected to go from 250 to 244,
		// to three decimals.
		Assert.Equal(244, NewSticky.speed, 3);
		Assert.Equal(-244, pair.hingeJoint.motor.targetVelocity, 3);
		pair.rigidbody.angularVelocity = new Vector3(0, 0, 2);
		pair.transform.position = new Vector3(4, 0, 2);
		pair.transform.rotation = new Quaternion(0.1f, 0.1f, 0.7f, 0.7f);
		// After 60 more frames with spin +z, the speed and the motor target are expected back at
		// +240. The position's z and the rotation's x and y should go back to 0, while the
		// rotation's z of 0.7 stays and ball A keeps the identity rotation.
		for (int i = 0; i < 60; i++)
			Engine.Frame(dt);
		Assert.Equal(240, NewSticky.speed);
		Assert.Equal(240, pair.hingeJoint.motor.targetVelocity);
		Assert.Equal(new Vector3(4, 0, 0), pair.transform.position);
		Quaternion turn = pair.transform.rotation;
		Assert.Equal((0, 0, 0.7f), (turn.x, turn.y, turn.z));
		Assert.Equal(Quaternion.identity, a.transform.rotation);
	}

	[Fact]
	public void ControlOffAndOn()
	{
		Engine.Frame(dt);
		Hit(a);
		Engine.Frame(dt);
		pair.SendMessage("DisableBoth");
		Assert.False(a.stuck);
		Assert.Equal(1, Count<ConstantForce>());
		Engine.Frame(dt, "Jump");
		Assert.Null(pair.hingeJoint);
		Assert.True(a.sticky && !b.sticky);

		string before = console.ToString();
		Hit(a);
		Hit(b);
		Assert.Equal(before, console.ToString());
		Assert.Null(pair.hingeJoint);

		pair.SendMessage("EnableBoth");
		Hit(a);
		Assert.True(a.stuck);
		Assert.NotNull(pair.hingeJoint);
		// before was taken right after DisableBoth and the Jump, so it holds one disable line per
		// ball.
		Assert.Contains("Sending Disable Msg...\nSending Disable Msg...\n", before);
		Assert.Contains("Sending Enable Msg...\nSending Enable Msg...\nplay stick", console.ToString());
	}
}
