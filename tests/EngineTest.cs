using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: the engine's state is global, so each test starts from a reset engine and an
/// unpaused game.
/// </summary>
public abstract class EngineTest {
	protected EngineTest() {
		Engine.Reset();
		typeof(Game).GetField("_pause", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		Game.player = null;
	}

	/// <summary>Unity's approximate colour equality, with both values in the message.</summary>
	protected static void Near(Color expected, Color actual) {
		Assert.True(expected == actual, "expected " + expected + ", got " + actual);
	}

	/// <summary>A receiver of the game's Sender wiring.</summary>
	protected static Receiver NewReceiver(MonoBehaviour listener, string method) {
		Receiver r = new Receiver();
		r.listener = listener;
		r.method = method;
		return r;
	}

	/// <summary>Unity's approximate vector equality, with both values in the message.</summary>
	protected static void Near(Vector3 expected, Vector3 actual) {
		Assert.True(expected == actual, "expected " + expected.ToString("F4") + ", got " + actual.ToString("F4"));
	}
}
