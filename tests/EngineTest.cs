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

	/// <summary>Unity's approximate vector equality, with both values in the message.</summary>
	protected static void Near(Vector3 expected, Vector3 actual) {
		Assert.True(expected == actual, "expected " + expected.ToString("F4") + ", got " + actual.ToString("F4"));
	}
}
