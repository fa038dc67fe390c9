/*
 * Tests the gravity features: each fact builds a scene inside Engine.Build, advances simulated
 * time with Engine.Frame or Engine.Run, and then asserts on Physics.gravity, on transforms and on
 * the messages received. Objects are created inside the Build callback and stored in locals
 * declared outside it, so the assertions can read them after Build returns. Probe records the
 * messages it receives so a test can count them and read their arguments. SendTo connects a Sender
 * to a probe's Heard method. Glows compares a surface's live renderer material with that surface's
 * glow and default materials.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GravityTests : EngineTest {
	/// <summary>Records the messages it gets.</summary>
	public class Probe : MonoBehaviour {
		/// <summary>
		/// Keeps messages in the order they arrive: the string "Heard" for each Heard call and the
		/// float distance for each OnCollided call. A test can therefore count entries and also
		/// read a collision distance by its index.
		/// </summary>
		public List<object> heard = new List<object>();
		void Heard() { heard.Add("Heard"); }
		void OnCollided(float distance) { heard.Add(distance); }
	}

	/// <summary>
	/// Adds Probe while the GameObject is being constructed and returns that component.
	/// </summary>
	static Probe NewProbe(string name) { return new GameObject(name, typeof(Probe)).GetComponent<Probe>(); }

	/// <summary>
	/// Builds a Sender with a single receiver that targets the probe's Heard method, so each
	/// delivery adds one "Heard" entry to the probe.
	/// </summary>
	static Sender SendTo(Probe probe) {
		Sender sender = new Sender();
		sender.receivers = new Receiver[] { NewReceiver(probe, "Heard") };
		return sender;
	}

	static void Glows(bool on, GameObject go) {
		GravitySurface surface = go.GetComponent<GravitySurface>();
		// Assert.Same compares references, so the renderer must hold the surface's own glow or
		// default material instance, not a copy with equal settings.
		Assert.Same(on ? surface.glowMaterial : surface.defaultMaterial, go.renderer.material);
	}

	[Fact]
	public void KeypadTurnsGravityAlongEachAxisAndTranslateFollowsIt() {
		Translate translate = null;
		Gravity listener = null;
		Engine.Build(() => {
			listener = new GameObject("GravityTest", typeof(GravityTest), typeof(Gravity)).GetComponent<Gravity>();
			translate = new GameObject("Block", typeof(Translate)).GetComponent<Translate>();
			// With speed 2 and x limits of -1 to 1, the block can move at most one unit to the
			// right.
			translate.speed = 2;
			translate.LimitMin = new Vector3(-1, 0, -1);
			translate.LimitMax = new Vector3(1, 1, 1);
		});
		Engine.Tap(KeyCode.Keypad6);
		Engine.Run(0.2f);
		Near(new Vector3(1, 0, 0), Physics.gravity);
		// After 0.2 s at speed 2 the block should have moved about 0.4 along +x, hence the range
		// 0.35 to 0.45.
		Assert.InRange(translate.transform.position.x, 0.35f, 0.45f);
		Engine.Run(1);
		// Left unclamped, the block would reach x = 2.4 after another second. LimitMax.x = 1 holds
		// it at x = 1.
		Near(new Vector3(1, 0, 0), translate.transform.position);

		// These are parallel arrays: keys[i] must turn gravity to the unit vector directions[i].
		// For example, Keypad5 maps to forward and Keypad3 maps to back.
		KeyCode[] keys = { KeyCode.Keypad2, KeyCode.Keypad8, KeyCode.Keypad4, KeyCode.Keypad5, KeyCode.Keypad3 };
		Vector3[] directions = { Vector3.down, Vector3.up, Vector3.left, Vector3.forward, Vector3.back };
		for (int i = 0; i < keys.Length; i++) {
			Engine.Tap(keys[i]);
			// One frame lets the tap take effect, and then both Physics.gravity and the Gravity
			// listener's stored vector are checked.
			Engine.Frame();
			Near(directions[i], Physics.gravity);
			Near(directions[i], listener.vector);
		}
	}

	[Fact]
	public void GravityGunShotTurnsGravityTowardTheHitSurfaceOnlyWhenShownAndHeldPastTheDelay() {
		GameObject floor = null, wall = null, pillar = null;
		Engine.Build(() => {
			GameObject prefab = Level.Player();
			// A child named Flare is placed under the prefab's Muzzle transform; later the test
			// expects it to exist while the gun fires.
			new GameObject("Flare").transform.parent = Weapon.FindTransform(prefab.transform, "Muzzle");
			Level.Spawn(prefab, Vector3.zero);
			floor = Level.Surface("Floor_down", new Vector3(0, -0.5f, 0), new Vector3(20, 1, 20));
			wall = Level.Surface("Wall_left", new Vector3(-5.5f, 5, 0), new Vector3(1, 10, 20));
			pillar = Level.Surface("Pillar_left", new Vector3(5, 5, 5), new Vector3(1, 10, 1));
		});
		Engine.Frame();
		GameObject player = GameObject.FindWithTag("Player");
		Transform camera = player.transform.FindChild("Main Camera");
		GravityGunPrimary primary = player.GetComponent<PlayerInputController>().weaponObject.GetComponent<GravityGunPrimary>();
		LaserRayController laser = camera.GetComponent<LaserRayController>();
		// Running 2.1 s takes the spawned player past its two-second spawn lock, which PlayerTests
		// checks.
		Level.Run(player, floor, 2.1f);
		// A yaw of -90 degrees turns the camera to face -x, toward Wall_left at x = -5.5.
		camera.localRotation = Quaternion.Euler(0, -90, 0);

		Engine.Press("Fire1");
		Level.Run(player, floor, 0.5f);
		// Straight after spawning, the weapon is hidden, so Fire1 does not enable the primary fire
		// and gravity stays at its default.
		Assert.False(primary.enabled);
		Engine.Release("Fire1");
		Near(new Vector3(0, -9.8f, 0), Physics.gravity);

		player.SendMessage("OnWeaponPickup");
		Level.Run(player, floor, 1);
		// With a 0.1 s delay and the button held for only 0.05 s, the shot never happens and
		// gravity stays down.
		primary.delay.time = 0.1f;
		Engine.Press("Fire1");
		Level.Run(player, floor, 0.05f);
		Engine.Release("Fire1");
		Level.Run(player, floor, 0.4f);
		Near(new Vector3(0, -9.8f, 0), Physics.gravity);
		// With no delay, holding Fire1 for 0.06 s is enough. The laser turns on and gravity turns
		// toward the wall, which gives (-9.8, 0, 0).
		primary.delay.time = 0;
		Engine.Press("Fire1");
		Level.Run(player, floor, 0.06f);
		Assert.True(laser.enabled && GameObject.Find("Flare") != null);
		Near(new Vector3(-9.8f, 0, 0), Physics.gravity);
		// Both surfaces whose names end in _left are expected to glow under the new gravity.
		// Floor_down is not.
		Glows(true, wall);
		Glows(true, pillar);
		Glows(false, floor);

		Engine.Release("Fire1");
		Level.Run(player, floor, 0.1f);
		Assert.False(primary.enabled);
		Assert.False(laser.enabled);
		// ResetGravity, followed by a second of running, brings gravity back to (0, -9.8, 0).
		Game.ResetGravity();
		Level.Run(player, floor, 1);
		Near(new Vector3(0, -9.8f, 0), Physics.gravity);
	}

	[Fact]
	public void GravityChangeReachesEveryListener() {
		GameObject player = null, floor = null;
		HammerScript hammer = null;
		Rigidbody registered = null, pushed = null;
		GravityChangedTrigger trigger = null;
		Gravity gravity = null;
		Probe probe = null;
		Engine.Build(() => {
			player = Level.Player();
			floor = Level.Box("Floor", new Vector3(0, -1.5f, 0), new Vector3(10, 1, 10));
			hammer = new GameObject("Hammer", typeof(HammerScript)).GetComponent<HammerScript>();
			hammer.limit = new Vector3(0, 2, 0);
			hammer.speed = 1;
			registered = new GameObject("Crate", typeof(Rigidbody), typeof(RegisterRigidbody)).rigidbody;
			// With its own gravity turned off, this body can only gain velocity from
			// RigidbodyHammer, which uses initialForce 2 as a velocity change.
			pushed = new GameObject("Weight", typeof(Rigidbody), typeof(RigidbodyHammer)).rigidbody;
			pushed.useGravity = false;
			pushed.GetComponent<RigidbodyHammer>().initialForce = 2;
			pushed.GetComponent<RigidbodyHammer>().mode = ForceMode.VelocityChange;
			probe = NewProbe("Probe");
			trigger = new GameObject("OnChange", typeof(GravityChangedTrigger)).GetComponent<GravityChangedTrigger>();
			// The probe is reached twice, once through the listener entry and once through the
			// onTrigger sender. A single gravity change should therefore record two "Heard"
			// entries.
			trigger.listeners = new Listener[] { new Listener() };
			trigger.listeners[0].target = probe.gameObject;
			trigger.listeners[0].method = "Heard";
			trigger.onTrigger = SendTo(probe);
			gravity = new GameObject("Gravity", typeof(Gravity)).GetComponent<Gravity>();
		});
		Level.Run(player, floor, 0.1f);
		Assert.True(player.GetComponent<PhysicalWalker>().isGrounded);
		// Under normal downward gravity the hammer stays at y = 0; its limit points upward.
		Assert.Equal(0, hammer.transform.position.y);
		// Both bodies are put to sleep first so that the assertions below show the gravity change
		// waking them.
		registered.Sleep();
		pushed.Sleep();

		Physics.gravity = new Vector3(0, 0, 9.8f);
		// Setting Physics.gravity does not notify anything by itself; the message is sent by hand,
		// and the assertions that follow show each listener's reaction.
		Messenger.Invoke("OnGravityChanged");
		Assert.False(player.GetComponent<PhysicalWalker>().isGrounded);
		// The walker keeps gravity as a unit direction, so a pull of 9.8 along +z becomes
		// Vector3.forward.
		Near(Vector3.forward, player.GetComponent<PhysicalWalker>().gravityVector);
		Assert.False(registered.IsSleeping());
		Assert.False(pushed.IsSleeping());
		// initialForce 2 times the new gravity (0, 0, 9.8) gives (0, 0, 19.6).
		Near(new Vector3(0, 0, 19.6f), pushed.velocity);
		Assert.Equal(2, probe.heard.Count);
		Near(Physics.gravity, gravity.vector);

		Physics.gravity = Vector3.up;
		Messenger.Invoke("OnGravityChanged");
		// The message is sent twice. The hammer moves at speed 1 for 0.5 s, so it should be about
		// 0.5 up toward its limit of 2. The 0.55 upper bound checks that the duplicate message
		// does not move it further.
		Messenger.Invoke("OnGravityChanged");
		Engine.Run(0.5f);
		Assert.InRange(hammer.transform.position.y, 0.5f, 0.55f);
	}

	[Fact]
	public void DefaultGravityMessageResetsGravityAndTheDownSurfacesGlow() {
		GameObject floor = null, roof = null, wall = null, game = null;
		Gravity listener = null;
		GravitySurface glow = null;
		Engine.Build(() => {
			game = new GameObject("SystemObject", typeof(Game));
			listener = new GameObject("Gravity", typeof(Gravity)).GetComponent<Gravity>();
			floor = Level.Surface("Floor_down", new Vector3(0, -0.5f, 0), new Vector3(20, 1, 20));
			roof = Level.Surface("Roof_down", new Vector3(0, 10.5f, 0), new Vector3(20, 1, 20));
			wall = Level.Surface("Wall_left", new Vector3(-5.5f, 5, 0), new Vector3(1, 10, 20));
			glow = wall.GetComponent<GravitySurface>();
			glow.glowProjector = new GameObject("Projector");
			glow.lightSource = new GameObject("Light");
		});
		Engine.Frame();
		// Turning the roof off and back on runs its disable and enable path before the reset. The
		// roof must still glow afterwards.
		roof.active = false;
		roof.active = true;
		// The hit point lies on the wall's right face at x = -5, and its normal points right, as a
		// shot from the room would strike it.
		wall.SendMessage("OnHit", new HitInfo(null, new Vector3(-5, 1, 0), Vector3.right));
		Glows(true, wall);
		Assert.True(glow.glowProjector.active && glow.lightSource.active);

		// DefaultGravity restores downward gravity. Both _down surfaces then glow, and the wall
		// loses its glow, projector and light.
		game.SendMessage("DefaultGravity");
		Near(new Vector3(0, -9.8f, 0), Physics.gravity);
		Near(Physics.gravity, listener.vector);
		Glows(true, floor);
		Glows(true, roof);
		Glows(false, wall);
		Assert.False(glow.glowProjector.active || glow.lightSource.active);
	}

	[Fact]
	public void MoversFollowGravityInsideTheirBoxesAndStopWhilePaused() {
		Transform[] movers = new Transform[4];
		Engine.Build(() => {
			new GameObject("GravityTest", typeof(GravityTest));
			TranslateEx ex = new GameObject("TranslateEx", typeof(TranslateEx)).GetComponent<TranslateEx>();
			ex.speed = 1;
			ex.limit = new Vector3(0, 2, 0);
			Mover mover = new GameObject("Mover", typeof(Mover)).GetComponent<Mover>();
			mover.speed = 1;
			mover.transform.position = new Vector3(2, 0, 0);
			// This mover's bounds are given by two transforms, from (2, 0, 0) to (2, 2, 0),
			// instead of by a limit vector.
			mover.LimitMin = new GameObject("Min").transform;
			mover.LimitMin.position = new Vector3(2, 0, 0);
			mover.LimitMax = new GameObject("Max").transform;
			mover.LimitMax.position = new Vector3(2, 2, 0);
			GravityAffectedObject affected = new GameObject("Affected", typeof(GravityAffectedObject)).GetComponent<GravityAffectedObject>();
			affected.speed = 1;
			affected.limit = new Vector3(-1, 2, 0);
			affected.transform.position = new Vector3(4, 0, 0);
			FloatingPlatform platform = new GameObject("Platform", typeof(FloatingPlatform)).GetComponent<FloatingPlatform>();
			platform.speed = 1;
			platform.transform.position = new Vector3(6, 0, 0);
			// The platform has no limit of its own. The Ceiling box, whose underside is at y = 3,
			// is what it is expected to stop against, hence its looser range below.
			Level.Box("Ceiling", new Vector3(6, 3.5f, 0), new Vector3(2, 1, 2));
			movers = new Transform[] { ex.transform, mover.transform, affected.transform, platform.transform };
		});
		Engine.Tap(KeyCode.Keypad8);
		// Keypad8 turns gravity up. After 0.5 s at speed 1 each mover should be about 0.5 high,
		// and it should stay there for the full second of pause.
		Engine.Run(0.5f);
		Game.pause = true;
		Engine.Run(1);
		foreach (Transform t in movers) Assert.InRange(t.position.y, 0.4f, 0.51f);

		Game.pause = false;
		Engine.Run(3);
		// Three more seconds is more than enough to cover the remaining 1.5 units, so the three
		// limited movers end at y = 2 to three decimal places.
		Assert.Equal(2, movers[0].position.y, 3);
		Assert.Equal(2, movers[1].position.y, 3);
		Assert.Equal(2, movers[2].position.y, 3);
		Assert.InRange(movers[3].position.y, 1.97f, 2.03f);
	}

	[Fact]
	public void HammerFallsToItsBoxEdgeOrStopsAtAColliderAndTellsOnceAFall() {
		HammerScript[] hammers = new HammerScript[2];
		Probe listener = null, anvil = null;
		Engine.Build(() => {
			listener = NewProbe("Listener");
			anvil = NewProbe("Anvil");
			// A BoxCollider on an object with no mesh is a unit cube, so with the anvil centred at
			// y = 0.5 its top is at y = 1.
			anvil.gameObject.AddComponent<BoxCollider>().transform.position = new Vector3(0, 0.5f, 0);
			for (int i = 0; i < 2; i++) {
				hammers[i] = new GameObject("Hammer", typeof(BoxCollider), typeof(HammerScript)).GetComponent<HammerScript>();
				hammers[i].transform.position = new Vector3(0, 3, 0);
				hammers[i].limit = new Vector3(0, -2, 0);
				hammers[i].speed = 2;
				// The two hammers differ only in useUpdate: it is true for hammer 0 and false for
				// hammer 1.
				hammers[i].useUpdate = i == 0;
				hammers[i].collidersToTrack = new Collider[] { anvil.collider };
				hammers[i].hammerListeners = SendTo(listener);
			}
		});
		Engine.Run(2);
		// Hammer 0 ends exactly at its limit: 3 + (-2) = 1.
		Assert.Equal(1, hammers[0].transform.position.y, 4);
		// Hammer 1 stops between 1.45 and 1.5, which is where its unit box would rest on the
		// anvil's top at 1.
		Assert.InRange(hammers[1].transform.position.y, 1.45f, 1.5f);
		// The listener should hear exactly one message per hammer, two in total.
		Assert.Equal(2, listener.heard.Count);
		// The list holds objects, so the anvil's first entry, a collision distance, is cast back
		// to float.
		Assert.InRange((float)anvil.heard[0], 1.4f, 1.6f);
	}

	[Fact]
	public void RigidbodyHammerCollisionShakesTheCameraAndPlaysItsClip() {
		GameObject camera = null, weight = null, floor = null;
		Engine.Build(() => {
			camera = new GameObject("Main Camera", typeof(Camera), typeof(ShakeObject));
			camera.tag = "MainCamera";
			camera.GetComponent<ShakeObject>().ShakeLimit = Vector3.one;
			camera.GetComponent<ShakeObject>().UpdateFrame = 1000;
			weight = new GameObject("Weight", typeof(Rigidbody), typeof(BoxCollider), typeof(RigidbodyHammer));
			weight.GetComponent<RigidbodyHammer>().collisionSound = Engine.Sound("thud", 1);
			floor = Level.Box("Floor", new Vector3(0, -1, 0), new Vector3(10, 1, 10));
		});
		Engine.Frame();
		Near(Vector3.zero, camera.transform.localPosition);
		// Simulates a collision with a contact point under the weight and an upward normal. The
		// camera should be knocked off zero, and the thud clip should start playing.
		Engine.Collide("OnCollisionEnter", weight, floor.collider, new Vector3(0, -0.5f, 0), Vector3.up);
		Assert.False(Vector3.zero == camera.transform.localPosition);
		Assert.True(weight.audio.isPlaying);
		Assert.Equal("thud", weight.audio.clip.name);
	}
}
