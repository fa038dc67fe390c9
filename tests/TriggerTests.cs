/*
 * Tests of the level's trigger components. Each test builds a small scene inside Engine.Build,
 * assigning captured locals that the assertions read afterwards. It then fires trigger or
 * collision messages by hand through Engine.Trigger and Engine.Collide, advances simulated time
 * with Engine.Run or Engine.Frame, and checks what the receivers saw. ZoneTest supplies the shared
 * pieces: a Probe that appends one letter per call, so call order can be asserted as a single
 * string, plus helpers for listeners, a tagged player, boxes and instantiated prefabs.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The parts the zone tests wire together.</summary>
public abstract class ZoneTest : EngineTest {
	/// <summary>Test receiver: records the calls it gets, one letter each.</summary>
	public class Probe : MonoBehaviour {
		/// <summary>
		/// Starts empty, so each assertion compares the whole sequence of letters received since
		/// creation or the last manual clearing.
		/// </summary>
		public string got = "";
		/// <summary>
		/// The tests never call these directly; they reach them only by name, through listeners and
		/// receivers.
		/// </summary>
		void A() { got += "A"; }
		void B() { got += "B"; }
		void C() { got += "C"; }
	}

	/// <summary>
	/// Builds the Listener form (a GameObject plus a method name) used by the enterListeners and
	/// onEnterListeners arrays, as opposed to Receiver.
	/// </summary>
	protected static Listener NewListener(GameObject target, string method) {
		Listener l = new Listener();
		l.target = target;
		l.method = method;
		return l;
	}

	/// <summary>
	/// The CapsuleCollider lets Enter and Exit pass player.collider, and the "Player" tag is what
	/// separates this object from a plain Box in the zone tests.
	/// </summary>
	protected static GameObject Player(params System.Type[] components) {
		GameObject player = new GameObject("Player", components);
		player.AddComponent<CapsuleCollider>();
		player.tag = "Player";
		return player;
	}

	/// <summary>
	/// A unit cube at the origin, used both as a zone volume and as a non-player intruder.
	/// </summary>
	protected static GameObject Box(string name) { return Level.Box(name, Vector3.zero, Vector3.one); }

	/// <summary>
	/// Marks the prefab with Engine.MarkPrefab and returns an instantiated clone, so the test acts
	/// on a live copy.
	/// </summary>
	protected static GameObject Live(GameObject prefab) {
		Engine.MarkPrefab(prefab);
		return (GameObject)Object.Instantiate(prefab);
	}

	/// <summary>
	/// Sends the message straight to the zone's own GameObject with the other object's collider, so
	/// no physics overlap is needed.
	/// </summary>
	protected static void Enter(Component zone, GameObject other) { Engine.Trigger("OnTriggerEnter", zone.gameObject, other.collider); }
	protected static void Exit(Component zone, GameObject other) { Engine.Trigger("OnTriggerExit", zone.gameObject, other.collider); }
}

public class TriggerTests : ZoneTest {
	[Fact]
	public void TriggerSendsOneEnterAndExitPairForThePlayerUntilReset() {
		Probe probe = null;
		Trigger zone = null;
		GameObject player = null, box = null;
		Engine.Build(() => {
			probe = new GameObject("Probe", typeof(Probe)).GetComponent<Probe>();
			zone = Box("Zone").AddComponent<Trigger>();
			zone.triggerOnce = true;
			zone.enterListeners = new Listener[] { NewListener(probe.gameObject, "A") };
			zone.onEnter.receivers = new Receiver[] { NewReceiver(probe, "B") };
			zone.onExit.receivers = new Receiver[] { NewReceiver(probe, "C") };
			player = Player();
			box = Box("Box");
		});
		// The untagged box gets no reaction, so got stays empty.
		Enter(zone, box);
		Assert.Equal("", probe.got);
		// Two full passes, but triggerOnce lets only the first fire: A (deprecated listener), B
		// (onEnter), C (onExit), giving "ABC".
		for (int i = 0; i < 2; i++) { Enter(zone, player); Exit(zone, player); }
		Assert.Equal("ABC", probe.got);
		// Assert.Single shows the deprecation warning is logged once, not once per entry.
		Assert.Equal("Warning: Zone: 'Enter Listeners' are deprecated! Use 'On Enter' instead", Assert.Single(Engine.log));
		// After the reset, a single entry fires A and B again, making "ABCAB".
		zone.ResetTrigger();
		Enter(zone, player);
		Assert.Equal("ABCAB", probe.got);
	}

	[Fact]
	public void DamageTriggerSetsItsFogAndHurtsThePlayerEveryPeriodUntilLeftWhateverElseEnters() {
		DamageTrigger zone = null;
		PlayerLogic player = null;
		Engine.Build(() => {
			new GameObject("Damage", typeof(GUITexture));
			zone = Box("Gas").AddComponent<DamageTrigger>();
			zone.triggerFog.fog = true;
			zone.triggerFog.density = 0.2f;
			player = Player(typeof(PlayerLogic)).GetComponent<PlayerLogic>();
		});
		// health is non-public, so it is read by reflection.
		FieldInfo health = typeof(PlayerLogic).GetField("health", BindingFlags.NonPublic | BindingFlags.Instance);
		Enter(zone, player.gameObject);
		Assert.True(RenderSettings.fog);
		Assert.Equal(0.2f, RenderSettings.fogDensity);
		// After 0.4 s inside, health is still 100: no hit has landed yet.
		Engine.Run(0.4f);
		Assert.Equal(100, health.GetValue(player));
		GameObject other = Player();
		// A second tagged object entering does not restart the timing; by 0.6 s in, the first hit
		// has taken health to 90.
		Enter(zone, other);
		Engine.Run(0.2f);
		Assert.Equal(90, health.GetValue(player));
		// That object leaving does not stop damage to the first player: one more 10-point hit
		// lands over the next second.
		Exit(zone, other);
		Engine.Run(1);
		Assert.Equal(80, health.GetValue(player));
		// The player leaving turns fog off and restores a density of 0.01.
		Exit(zone, player.gameObject);
		Assert.False(RenderSettings.fog);
		Assert.Equal(0.01f, RenderSettings.fogDensity);
		// Two more seconds outside the zone cost no health.
		Engine.Run(2);
		Assert.Equal(80, health.GetValue(player));
	}

	[Fact]
	public void RoomVisibilityShowsTheRoomAheadAndHidesTheRoomLeft() {
		GameObject player = null, previous = null, next = null;
		RoomVisibilityManager door = null;
		Engine.Build(() => {
			player = Player();
			previous = new GameObject("Previous");
			next = new GameObject("Next");
			next.active = false;
			door = Box("Door").AddComponent<RoomVisibilityManager>();
			door.roomNext = next.transform;
			door.roomPrevious = previous.transform;
		});
		// The player's z position relative to the door, at -1 or 1, is set before each enter or
		// exit. From -1 through to 1 the next room is shown and then the previous one hidden;
		// going back reverses this.
		player.transform.position = new Vector3(0, 0, -1);
		Enter(door, player);
		Assert.True(next.active);
		player.transform.position = new Vector3(0, 0, 1);
		Exit(door, player);
		Assert.False(previous.active);
		Enter(door, player);
		Assert.True(previous.active);
		player.transform.position = new Vector3(0, 0, -1);
		Exit(door, player);
		Assert.False(next.active);
	}

	[Fact]
	public void TriggerMessagePopsUpAfterItsDelayAndHidesOnTime() {
		GameObject message = null;
		TriggerMessage hint = null;
		Engine.Build(() => {
			message = new GameObject("Message", typeof(GUIText), typeof(HideOnTime));
			message.GetComponent<HideOnTime>().HideOn = 2;
			message.active = false;
			hint = Box("Hint").AddComponent<TriggerMessage>();
			hint.gui = new GameObject("GUI", typeof(GUIMainObject)).GetComponent<GUIMainObject>();
			hint.message = message.transform;
			hint.delay = 1;
			hint.messageText = "Shoot the wall";
		});
		Enter(hint, Player());
		// At 0.9 s the 1 s delay has not passed, so the message is still hidden; by 1.1 s it is
		// shown with the text.
		Engine.Run(0.9f);
		Assert.False(message.active);
		Engine.Run(0.2f);
		Assert.True(message.active);
		Assert.Equal("Shoot the wall", message.guiText.text);
		// 2.9 s in, the message is still visible; 0.2 s later, HideOn 2 has hidden it.
		Engine.Run(1.8f);
		Assert.True(message.active);
		Engine.Run(0.2f);
		Assert.False(message.active);
	}

	[Fact]
	public void CollisionTriggersFireOnTheFirstContactWithTheirCollider() {
		Probe probe = null;
		CollisionTrigger plate = null;
		CollisionTriggerEx button = null;
		GameObject ball = null, rock = null;
		Engine.Build(() => {
			probe = new GameObject("Probe", typeof(Probe)).GetComponent<Probe>();
			ball = Box("Ball");
			rock = Box("Rock");
			plate = Box("Plate").AddComponent<CollisionTrigger>();
			plate.onCollisionWith = ball.collider;
			plate.onTrigger.receivers = new Receiver[] { NewReceiver(probe, "A") };
			plate.sender.receivers = new Receiver[] { NewReceiver(probe, "B") };
			button = Box("Button").AddComponent<CollisionTriggerEx>();
			button.colliderObject = ball;
			button.listener = new GameObject[] { probe.gameObject };
			button.method = new string[] { "C" };
		});
		// Rock first, then the ball twice: only the first ball contact fires each trigger, so A, B
		// and C arrive once each.
		foreach (GameObject other in new GameObject[] { rock, ball, ball }) {
			Engine.Collide("OnCollisionEnter", plate.gameObject, other.collider, Vector3.zero, Vector3.up);
			Engine.Collide("OnCollisionEnter", button.gameObject, other.collider, Vector3.zero, Vector3.up);
		}
		Assert.Equal("ABC", probe.got);
		// SetCollided(false) rearms only the plate, so the next ball contact adds A and B again.
		plate.SendMessage("SetCollided", false);
		Engine.Collide("OnCollisionEnter", plate.gameObject, ball.collider, Vector3.zero, Vector3.up);
		Assert.Equal("ABCAB", probe.got);
	}

	[Fact]
	public void LevelLoadedStartInputHitAndEnableTriggersSendToTheirReceivers() {
		Probe probe = null;
		InputTrigger input = null;
		HitTrigger hit = null;
		EnableTrigger enabler = null;
		Engine.Build(() => {
			probe = new GameObject("Probe", typeof(Probe)).GetComponent<Probe>();
			new GameObject("Loaded", typeof(LevelLoadedTrigger)).GetComponent<LevelLoadedTrigger>().onTrigger.receivers = new Receiver[] { NewReceiver(probe, "A") };
			new GameObject("Start", typeof(StartTrigger)).GetComponent<StartTrigger>().listeners = new Receiver[] { NewReceiver(probe, "B") };
			enabler = new GameObject("Enabler", typeof(EnableTrigger)).GetComponent<EnableTrigger>();
			enabler.onDisable.receivers = new Receiver[] { NewReceiver(probe, "C") };
			hit = new GameObject("Target", typeof(HitTrigger)).GetComponent<HitTrigger>();
			hit.onHit.receivers = new Receiver[] { NewReceiver(enabler, "Disable") };
			input = new GameObject("Input", typeof(InputTrigger)).GetComponent<InputTrigger>();
			input.triggerOnHold = true;
			input.listeners.receivers = new Receiver[] { NewReceiver(probe, "A") };
		});
		// The first frame brings A from LevelLoadedTrigger; the second brings B from StartTrigger.
		Engine.Frame();
		Assert.Equal("A", probe.got);
		Engine.Frame();
		Assert.Equal("AB", probe.got);
		// The hit calls Disable on the enabler, whose onDisable then sends C, and the enabler ends
		// up disabled.
		hit.SendMessage("OnHit", new HitInfo(null, Vector3.zero, Vector3.up));
		Assert.Equal("ABC", probe.got);
		Assert.False(enabler.enabled);

		probe.got = "";
		// With triggerOnHold set, holding Space for 0.04 s and then running 0.04 s more yields
		// four A calls.
		Engine.Press(KeyCode.Space);
		Engine.Run(0.04f);
		Engine.Release(KeyCode.Space);
		Engine.Run(0.04f);
		Assert.Equal("AAAA", probe.got);
	}

	[Fact]
	public void TriggerScriptCallsItsListenersForThePlayerOnceAndShowHideTriggerTogglesItsTarget() {
		Probe probe = null;
		TriggerScript zone = null;
		ShowHideTrigger curtain = null;
		GameObject player = null, box = null;
		Engine.Build(() => {
			probe = new GameObject("Probe", typeof(Probe)).GetComponent<Probe>();
			zone = Box("Zone").AddComponent<TriggerScript>();
			zone.useOnce = true;
			zone.onEnterListeners = new Listener[] { NewListener(probe.gameObject, "A") };
			zone.onExitListeners = new Listener[] { NewListener(probe.gameObject, "B") };
			curtain = Box("Curtain").AddComponent<ShowHideTrigger>();
			curtain.target = new GameObject("Room");
			curtain.target.active = false;
			player = Player();
			box = Box("Box");
		});
		// The box is ignored; with useOnce set, the two player passes give A and B just once.
		Enter(zone, box);
		for (int i = 0; i < 2; i++) { Enter(zone, player); Exit(zone, player); }
		Assert.Equal("AB", probe.got);
		// ShowHideTrigger reacts to the untagged box, showing its target on entry and hiding it on
		// exit.
		Enter(curtain, box);
		Assert.True(curtain.target.active);
		Exit(curtain, box);
		Assert.False(curtain.target.active);
	}

	[Fact]
	public void TransitionZoneHidesTheWeaponAndResetsGravity() {
		GameObject player = null, zone = null;
		Engine.Build(() => {
			player = Live(Level.Player());
			zone = Box("Zone");
			zone.AddComponent<TransitionZoneTrigger>();
		});
		// One frame runs before weaponObject is read from the controller.
		Engine.Frame();
		Renderer gun = player.GetComponent<PlayerInputController>().weaponObject.renderer;
		Assert.True(gun.enabled);
		// Gravity is set sideways so that the reset on entry is visible.
		Physics.gravity = new Vector3(9.8f, 0, 0);
		Enter(zone.transform, player);
		Near(new Vector3(0, -9.8f, 0), Physics.gravity);
		Engine.Run(0.6f);
		// The weapon renderer is hidden within 0.6 s of entering.
		Assert.False(gun.enabled);
	}

	[Fact]
	public void FinishTriggerLocksThePlayerFadesOutAndLoadsTheNextLevel() {
		GameObject player = null;
		FinishTrigger finish = null;
		// Registers the scene names so that "Two" can be loaded.
		Engine.SetScenes("One", "Two");
		Engine.Build(() => {
			player = Live(Level.Player());
			finish = Box("Finish").AddComponent<FinishTrigger>();
			finish.nextLevel = "Two";
		});
		Engine.Frame();
		Renderer gun = player.GetComponent<PlayerInputController>().weaponObject.renderer;
		Enter(finish, player);
		// The player is locked as soon as it enters.
		Assert.True(player.GetComponent<PlayerInputController>().locked);
		Engine.Run(0.9f);
		Assert.False(gun.enabled);
		// At 0.9 s the camera fade's alpha is 0.45, checked to two decimal places.
		Assert.Equal(0.45f, GameObject.Find("iTween Camera Fade").guiTexture.color.a, 2);
		Engine.Run(1.2f);
		// About 2.1 s after entry, "Two" is the loaded level.
		Assert.Equal("Two", Application.loadedLevelName);
	}
}
