// The host's part, as the engine would do it: builds each scene of ../shared/jobs.md, runs frames, sends
// collisions and triggers, presses Jump, and prints what the scripts did, one line per result.
using System;
using UnityEngine;

public static class Program
{
	const float dt = 1 / 60f;

	public static void Main()
	{
		var (pair, a, b) = Scenes.Pair();
		Engine.Frame(dt);
		Console.WriteLine("J1 partners found: " + (a.other == b && b.other == a) + "; speed " + NewSticky.speed);
		Console.WriteLine("J1 materials: A " + Name(a.collider.material) + ", B " + Name(b.collider.material));
		Console.WriteLine("J1 torques on Pair: " + Torques(pair));
	}

	static string Name(UnityEngine.Object thing) { return thing ? thing.name : "null"; }

	static string Torques(Component pair)
	{
		return string.Join(" ", Array.ConvertAll(pair.gameObject.GetComponents(typeof(ConstantForce)), f => ((ConstantForce)f).torque.ToString()));
	}
}
