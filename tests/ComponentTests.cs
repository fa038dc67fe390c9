/*
 * Exercises the project's small components one at a time. Each test builds a scene inside
 * Engine.Build, advances it with Engine.Frame or Engine.Run, or clicks its GUI, and then checks
 * positions, counts, log lines or drawn controls. The editor tests share two helpers. ClickEditor
 * presses one editor button, and AssertWalls checks the tile layout that the button produced.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ComponentTests : EngineTest {
	/// <summary>
	/// Builds a GameEditor whose tileDefault is a prefab-marked tile with a MeshRenderer, clicks
	/// the GUI at x 50 and the given height, then runs one frame for the click to act. Callers
	/// choose the button by its y: 20 or 50 here.
	/// </summary>
	static void ClickEditor(float y) {
		Engine.Build(() => {
			GameObject tile = new GameObject("Tile", typeof(MeshRenderer));
			Engine.MarkPrefab(tile);
			new GameObject("Editor", typeof(GameEditor)).GetComponent<GameEditor>().tileDefault = tile;
		});
		Engine.ClickGUI(50, y);
		Engine.Frame();
	}

	/// <summary>Each tile sits on its own closed cell and faces an open one (cells 3 units apart).</summary>
	static void AssertWalls(int count, System.Predicate<Vector3> open) {
		// Each cell may hold only one tile, because HashSet.Add returns false on a repeated
		// position and that fails the assert. A tile must also sit on a closed cell and have an
		// open cell 3 units along its forward, so every tile faces into the open space.
		HashSet<Vector3> cells = new HashSet<Vector3>();
		foreach (MeshRenderer r in Object.FindObjectsOfType(typeof(MeshRenderer))) {
			Transform t = r.transform;
			Assert.True(cells.Add(t.position) && !open(t.position) && open(t.position + t.forward * 3), "tile at " + t.position);
		}
		Assert.Equal(count, cells.Count);
	}

	[Fact]
	public void GenerateRoomButtonWallsEachSideFacingInWithoutEdgesOrCorners() {
		ClickEditor(20);
		// The open cells are those inside a 9-unit cube centred on (3,3,3), that is x, y and z in
		// {0, 3, 6}, giving 27 cells. Each of the 6 sides then has one 3x3 face of walls, so 6 × 9
		// = 54, with no edge or corner tiles.
		Bounds room = new Bounds(Vector3.one * 3, Vector3.one * 9);
		AssertWalls(54, room.Contains);
	}

	[Fact]
	public void AddVoidButtonCarvesThreeCellsAndRedrawWallsThem() {
		ClickEditor(50);
		// The cells form an L of 3 cells with 18 faces, and two neighbouring pairs hide 4 of them,
		// leaving 14. The cell (30,33,30) touches both (30,30,30) and (33,33,30) but may carry
		// only one tile, so the count is 13.
		List<Vector3> carved = new List<Vector3> { new Vector3(30, 30, 30), new Vector3(33, 30, 30), new Vector3(33, 33, 30) };
		AssertWalls(13, p => carved.Exists(c => c == p));
	}

	[Fact]
	public void TaskRunsPausesUnpausesStopsAndRaisesFinishedOnce() {
		int steps = 0;
		IEnumerator Steps(int n) { while (n-- > 0) { steps++; yield return null; } }
		List<bool> ends = new List<bool>();
		// Constructing a Task runs its first step at once, so steps is already 1. Passing false
		// makes the Task wait for Start instead.
		Task task = new Task(Steps(1000)), later = new Task(Steps(2), false);
		task.Finished += ends.Add;
		later.Finished += ends.Add;
		Assert.Equal(1, steps);
		Engine.Run(0.1f);
		task.Pause();
		Engine.Run(0.1f);
		// Five steps in the first 0.1 s take the count from 1 to 6, and none are added while
		// paused.
		Assert.Equal(6, steps);
		task.Unpause();
		Engine.Run(0.1f);
		task.Stop();
		Engine.Run(0.1f);
		// After Unpause there are five more steps, 6 + 5 = 11. After Stop there are none.
		Assert.Equal(11, steps);
		later.Start();
		Engine.Run(0.1f);
		Assert.Equal(13, steps);
		// Finished is raised once per task. Its argument is true for the stopped task and false
		// for the one that ran out of steps.
		Assert.Equal(new[] { true, false }, ends);
	}

	[Fact]
	public void MovingPlatformRunsOutWaitsComesBackAndLoops() {
		Transform platform = null;
		Engine.Build(() => {
			MovingPlatform p = new GameObject("Platform", typeof(MovingPlatform)).GetComponent<MovingPlatform>();
			p.transform.position = Vector3.right;
			p.moveToPoint = new Vector3(4, 0, 0);
			p.speed = 2;
			platform = p.transform;
		});
		Engine.Run(1);
		// moveToPoint is an offset, so the far end is 1 + 4 = 5. At speed 2 the platform reaches x
		// 3 at 1 s and x 5 at 2 s. The readings of 5, 3, 1 and 3 at 2.5, 4, 5.5 and 7 s fit a 1 s
		// wait at each end.
		Near(new Vector3(3, 0, 0), platform.position);
		foreach (float x in new float[] { 5, 3, 1, 3 }) {
			Engine.Run(1.5f);
			Near(new Vector3(x, 0, 0), platform.position);
		}
	}

	[Fact]
	public void RotatorTurnsItsSpeedInDegreesASecond() {
		Rotator rotator = null;
		Engine.Build(() => {
			rotator = new GameObject("Fan", typeof(Rotator)).GetComponent<Rotator>();
			rotator.RotationAxis = Vector3.up;
			rotator.RotationSpeed = 90;
		});
		Engine.Run(1);
		// Turning at 90 degrees a second about up for 1 s carries forward from (0,0,1) to (1,0,0).
		Near(Vector3.right, rotator.transform.forward);
	}

	[Fact]
	public void ShakeObjectJittersWithinItsLimitEveryUpdateFrameFramesUntilPaused() {
		Transform t = null;
		Engine.Build(() => {
			ShakeObject shake = new GameObject("Camera", typeof(ShakeObject)).GetComponent<ShakeObject>();
			shake.transform.localPosition = new Vector3(2, 0, 0);
			shake.ShakeLimit = Vector3.one * 0.5f;
			shake.UpdateFrame = 2;
			t = shake.transform;
		});
		Bounds limit = new Bounds(new Vector3(2, 0, 0), Vector3.one);
		Vector3 last = t.localPosition;
		for (int frame = 1; frame <= 7; frame++) {
			Engine.Frame();
			// With UpdateFrame 2, the position changes only on frames 3, 5 and 7. Each new
			// position stays in the unit box around (2,0,0), that is within 0.5 per axis.
			Assert.Equal(frame > 1 && frame % 2 == 1, t.localPosition != last);
			Assert.True(limit.Contains(last = t.localPosition));
		}
		Game.Pause();
		Engine.Run(0.1f);
		Near(last, t.localPosition);
	}

	[Fact]
	public void TextureScrollScrollsItsSharedMaterialsOffset() {
		Material other = Level.Material("other"), belt = Level.Material("belt");
		Engine.Build(() => {
			GameObject go = new GameObject("Belt", typeof(MeshRenderer), typeof(TextureScroll));
			go.renderer.sharedMaterials = new[] { other, belt };
			go.GetComponent<TextureScroll>().index = 1;
			go.GetComponent<TextureScroll>().speed = new Vector2(0.5f, -1);
		});
		Engine.Run(1);
		// The offset is speed × time, (0.5,-1) × 1 s. Only the material at index 1 moves, and the
		// one at index 0 stays at zero.
		Assert.True(new Vector2(0.5f, -1) == belt.GetTextureOffset("_MainTex"));
		Assert.True(Vector2.zero == other.GetTextureOffset("_MainTex"));
	}

	[Fact]
	public void KeepRigidbodyAwakeWakesItsSleepingBody() {
		Rigidbody body = null;
		Engine.Build(() => body = new GameObject("Crate", typeof(Rigidbody), typeof(KeepRigidbodyAwake)).rigidbody);
		body.Sleep();
		Engine.Frame();
		Assert.False(body.IsSleeping());
	}

	[Fact]
	public void InventoryAddsRemovesAndFindsByItemNameAndType() {
		Inventory inventory = new Inventory();
		Item key = new Item("key", "door");
		inventory.Add(key);
		inventory.Add("key");
		inventory.Add("card");
		Assert.True(inventory.Contains(key) && inventory.Contains("card") && inventory.Contains("key", "none"));
		Assert.False(inventory.Contains(new Item("key", "door")) || inventory.Contains("card", "door"));
		inventory.Remove(key);
		// Removing an Item takes out only that instance, so the name-only "key" stays. An Item is
		// matched by reference, so a new Item with the same name and type is not found. A
		// name-only entry matches the type "none".
		Assert.True(inventory.Contains("key") && !inventory.Contains(key));
		inventory.Add(key);
		inventory.Remove("key");
		// Removing by name takes out every entry with that name.
		Assert.False(inventory.Contains("key"));
		Assert.True(inventory.Contains("card"));
	}

	[Fact]
	public void FizzBuzzLogsItsHundredLinesOnStart() {
		Engine.Build(() => new GameObject("FizzBuzz", typeof(FizzBuzz)));
		Engine.Frame();
		Assert.Equal(100, Engine.log.Count);
		// Multiples of 3 and 5 are logged with an "i: n" prefix, and 0 counts as both.
		Assert.Equal(new[] { "i: 0 FizzBuzz", "1", "2", "i: 3 Fizz", "4", "i: 5 Buzz" }, Engine.log.GetRange(0, 6));
		Assert.Equal("i: 99 Fizz", Engine.log[99]);
	}

	[Fact]
	public void SampleInfoShowsItsLabelsAndItsButtonOpensTheLink() {
		Engine.Build(() => new GameObject("Info", typeof(SampleInfo)));
		Engine.Frame();
		List<Engine.Control> drawn = Engine.drawn;
		Assert.Equal(new[] { "Label", "Label", "Button" }, drawn.ConvertAll(c => c.kind));
		Assert.StartsWith("iTween works", drawn[1].text);
		Engine.ClickGUI(drawn[2].rect.x + 1, drawn[2].rect.y + 1);
		Engine.Frame();
		// The click lands 1 pixel inside the button's rect, and the link opening is seen as a log
		// line.
		Assert.Equal(new[] { "OpenURL: http://itween.pixelplacement.com" }, Engine.log);
	}

	[Fact]
	public void TestScriptPausesEveryPausableAndUnpausesItsNewOne() {
		SomeNewClass old = null;
		Engine.Build(() => {
			new GameObject("Test", typeof(TestScript));
			old = new GameObject("Old", typeof(SomeNewClass)).GetComponent<SomeNewClass>();
		});
		Engine.Frame();
		// Pausable components that already exist are disabled, while the one the script creates on
		// "Object" stays enabled.
		Assert.False(old.enabled);
		Assert.True(GameObject.Find("Object").GetComponent<SomeNewClass>().enabled);
	}
}
