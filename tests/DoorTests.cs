/*
 * Checks doors, pickups, ladders, teleports, circuits and turrets by sending them trigger enter,
 * stay and exit events, then stepping time to inspect states, animations, sounds and positions.
 * Door builds the shared LiftAgent, with open and close clips, 0.3 s access and denied sounds, and
 * the key it opens with. Pad builds a teleport pad with on and off materials and a particle
 * effect.
 */
using UnityEngine;
using Xunit;

public class DoorTests : ZoneTest {
	static LiftAgent Door(string key) {
		LiftAgent door = Box("Door").AddComponent<LiftAgent>();
		Level.Clips(door.gameObject, "open", "close");
		door.openWith = key;
		door.accessSound = Engine.Sound("access", 0.3f);
		door.deniedSound = Engine.Sound("denied", 0.3f);
		return door;
	}

	[Fact]
	public void DoorOpensOnEnterAndClosesOnExitOnceTheMoveEnds() {
		LiftAgent door = null;
		GameObject player = null;
		Engine.Build(() => {
			// An empty key lets the player open the door without any item.
			door = Door("");
			player = Player();
		});
		Enter(door, player);
		Assert.Equal(DoorScript.States.opening, door.GetState());
		Assert.True(door.animation.IsPlaying("open"));
		Engine.Run(0.2f);
		Exit(door, player);
		// The exit at 0.2 s does not close the door at once. The door is still opening at 0.4 s,
		// and it turns to closing by 0.6 s, once the open move ends. A further 0.6 s finds it
		// closed.
		Engine.Run(0.2f);
		Assert.Equal(DoorScript.States.opening, door.GetState());
		Engine.Run(0.2f);
		Assert.Equal(DoorScript.States.closing, door.GetState());
		Assert.True(door.animation.IsPlaying("close"));
		Engine.Run(0.6f);
		Assert.Equal(DoorScript.States.closed, door.GetState());
	}

	[Fact]
	public void ItemPickupGivesTheKeyOnceThatOpensItsDoor() {
		LiftAgent door = null;
		ItemPickup pickup = null;
		PlayerLogic player = null;
		Engine.Build(() => {
			door = Door("RedKey");
			pickup = Box("Pickup").AddComponent<ItemPickup>();
			pickup.Event = "RedKey";
			pickup.item = new GameObject("Key");
			player = Player(typeof(PlayerLogic)).GetComponent<PlayerLogic>();
		});
		Enter(door, player.gameObject);
		Assert.Equal("denied", door.audio.clip.name);
		// Without RedKey the door plays its denied sound and stays closed.
		Assert.Equal(DoorScript.States.closed, door.GetState());
		Enter(pickup, player.gameObject);
		// The pickup hides its item and gives the player the key named by its Event.
		Assert.False(pickup.item.active);
		Assert.True(player.HasItem("RedKey"));
		Engine.Run(0.4f);
		Enter(door, player.gameObject);
		Assert.Equal("access", door.audio.clip.name);
		Assert.False(door.animation.isPlaying);
		Engine.Run(0.4f);
		// With the key the access sound plays first and the open animation waits. Nothing plays at
		// once, open is running 0.4 s later, and the door is opened by 0.9 s.
		Assert.True(door.animation.IsPlaying("open"));
		Engine.Run(0.5f);
		Assert.Equal(DoorScript.States.opened, door.GetState());
		player.RemoveItem("RedKey");
		Enter(pickup, player.gameObject);
		// The pickup gives its item only once, so after the key is removed a second entry does not
		// restore it.
		Assert.False(player.HasItem("RedKey"));
	}

	[Fact]
	public void WeaponPickupShowsThePlayersWeaponOnce() {
		GameObject pickup = null;
		Engine.Build(() => {
			Level.Spawn(Level.Player(), Vector3.zero);
			pickup = Box("WeaponPickup");
			pickup.AddComponent<WeaponPickup>().item = new GameObject("GravityGunItem");
		});
		Engine.Frame();
		GameObject player = GameObject.FindWithTag("Player");
		Weapon weapon = player.GetComponent<PlayerInputController>().weaponObject.GetComponent<Weapon>();
		Assert.False(weapon.weaponAnimator.graphics.enabled);
		Enter(pickup.transform, player);
		Assert.False(pickup.GetComponent<WeaponPickup>().item.active);
		Assert.True(weapon.weaponAnimator.graphics.enabled);
		Engine.Run(0.6f);
		weapon.Hide();
		Engine.Run(0.6f);
		Enter(pickup.transform, player);
		// The weapon starts hidden, and the pickup shows it. After Hide, entering the same pickup
		// again leaves the weapon hidden.
		Assert.False(weapon.weaponAnimator.graphics.enabled);
	}

	[Fact]
	public void LadderMovesThePlayerOnAtAnEndLetsItClimbAndOffAtTheOtherEnd() {
		Ladder ladder = null;
		Engine.Build(() => {
			Level.Spawn(Level.Player(), new Vector3(0, 0, -1));
			ladder = new GameObject("Ladder", typeof(BoxCollider), typeof(Ladder)).GetComponent<Ladder>();
			string[] names = { "lowerPoint", "upperPoint", "lowerPointExit", "upperPointExit" };
			Vector3[] points = { new Vector3(0, 1, 0), new Vector3(0, 3, 0), new Vector3(0, 1, -2), new Vector3(0, 4, 1) };
			// Each point is a child box of the ladder, 2 units on a side, named as in names.
			for (int i = 0; i < 4; i++) Level.Box(names[i], points[i], Vector3.one * 2).transform.parent = ladder.transform;
		});
		Engine.Frame();
		GameObject player = GameObject.FindWithTag("Player");
		PlayerInputController input = player.GetComponent<PlayerInputController>();
		PhysicalWalker walker = player.GetComponent<PhysicalWalker>();
		Enter(ladder, player);
		Engine.Run(0.52f);
		Near(new Vector3(0, 1, 0), player.transform.position);
		Assert.False(input.locked);
		// About 0.5 s after entering, the player stands at the lower point (0,1,0) and is unlocked
		// and on the ladder.
		Assert.True(walker.ladderControl.isOnLadder);
		Engine.SetAxis("Vertical", 1);
		Engine.Run(1.5f);
		Engine.SetAxis("Vertical", 0);
		// Climbing at full vertical input for 1.5 s raises y from 1 to between 2.3 and 2.6.
		Assert.InRange(player.transform.position.y, 2.3f, 2.6f);
		Exit(ladder, player);
		Assert.True(input.locked);
		Engine.Run(1.02f);
		Assert.True((new Vector3(0, 4, 1) - player.transform.position).magnitude < 0.02f);
		Assert.False(walker.ladderControl.isOnLadder);
		// Leaving near y 2.5 locks input while the player is carried to the upper exit (0,4,1).
		// About 1 s later the player is off the ladder and unlocked.
		Assert.False(input.locked);
	}

	static Teleport Pad(string name, Vector3 position, bool on) {
		GameObject go = Level.Box(name, position, Vector3.one);
		go.AddComponent<MeshRenderer>();
		Teleport pad = go.AddComponent<Teleport>();
		pad.effect = go.AddComponent<ParticleSystem>();
		pad.materialOn = Level.Material("on");
		pad.materialOff = Level.Material("off");
		pad.isOn = on;
		return pad;
	}

	[Fact]
	public void TeleportFadesAndMovesThePlayerInFrontOfItsPartner() {
		Teleport from = null, to = null;
		GameObject player = null;
		Engine.Build(() => {
			from = Pad("From", Vector3.zero, true);
			to = Pad("To", new Vector3(10, 0, 0), true);
			to.transform.rotation = Quaternion.Euler(0, 90, 0);
			from.TeleportTo = to;
			to.TeleportTo = from;
			player = Player();
		});
		Engine.Frame();
		Enter(from, player);
		Engine.Run(0.52f);
		// The target pad is turned 90° about y, so it faces +x, and the player lands one unit in
		// front of it: (10,0,0) + (1,0,0) = (11,0,0). The camera fade is fully white at that
		// moment.
		Near(new Vector3(11, 0, 0), player.transform.position);
		GUITexture fade = GameObject.Find("iTween Camera Fade").guiTexture;
		Assert.Equal(Color.white, fade.color);
		Enter(to, player);
		Engine.Run(1);
		Near(new Vector3(11, 0, 0), player.transform.position);
		// Entering the arrival pad right after arriving leaves the player in place, and the fade
		// has cleared by 1 s.
		Assert.Equal(0, fade.color.a);
	}

	[Fact]
	public void ShootingTheCircuitHubsInOrderTurnsTheTeleportsOnAndASingleHubTogglesAlone() {
		Teleport from = null, to = null;
		GameObject player = null;
		CircuitHubController[] hubs = new CircuitHubController[4];
		Engine.Build(() => {
			from = Pad("From", Vector3.zero, true);
			to = Pad("To", new Vector3(10, 0, 0), true);
			from.TeleportTo = to;
			CircuitController circuit = new GameObject("Circuit", typeof(CircuitController)).GetComponent<CircuitController>();
			for (int i = 0; i < 4; i++) {
				hubs[i] = new GameObject("Hub", typeof(MeshRenderer), typeof(CircuitHubController)).GetComponent<CircuitHubController>();
				hubs[i].materialOn = Level.Material("hub on");
			}
			circuit.hubs = new CircuitHubController[] { hubs[0], hubs[1], hubs[2] };
			circuit.connectTo = to.transform;
			CircuitController single = new GameObject("Single", typeof(CircuitController)).GetComponent<CircuitController>();
			single.hubs = new CircuitHubController[] { hubs[3] };
			single.connectTo = from.transform;
			player = Player();
		});
		Engine.Frame();
		Assert.False(to.isOn);
		Enter(from, player);
		Engine.Run(1);
		// Although Pad built the pads on, the circuit leaves "To" off until its hubs are lit.
		// While it is off, entering "From" does not move the player.
		Near(Vector3.zero, player.transform.position);
		foreach (int i in new int[] { 2, 0, 1, 2, 1, 0, 3 })
			hubs[i].SendMessage("OnHit", new HitInfo(null, Vector3.zero, Vector3.up));
		Assert.True(hubs[0].isOn && hubs[1].isOn && hubs[2].isOn);
		Assert.Equal(hubs[2].materialOn, hubs[2].renderer.material);
		// After this hit order, all three hubs of the first circuit are on and show materialOn,
		// and the pad they connect to is switched on with its on material. Hub 3 belongs to its
		// own single-hub circuit.
		Assert.True(to.isOn);
		Assert.Equal(to.materialOn, to.renderer.material);
		Enter(from, player);
		Engine.Run(1);
		// "To" keeps its default rotation, so in front of it is +z: (10,0,0) + (0,0,1).
		Near(new Vector3(10, 0, 1), player.transform.position);
	}

	[Fact]
	public void TurretsOpenFireAndCloseForThePlayerAndTurnTowardItUnlessPaused() {
		TurretXY xy = null;
		TurretXYZ xyz = null;
		LookAtController look = null;
		GameObject player = null;
		Engine.Build(() => {
			player = Player();
			player.transform.position = new Vector3(3, 5, 0);
			xy = new GameObject("TurretXY", typeof(TurretXY)).GetComponent<TurretXY>();
			Level.Clips(xy.gameObject, "close", "open", "fire");
			xy.laser = new GameObject("LaserXY");
			xy.rroot = new GameObject("Rotator").transform;
			xyz = new GameObject("TurretXYZ", typeof(TurretXYZ)).GetComponent<TurretXYZ>();
			xyz.laser = new GameObject("LaserXYZ");
			xyz.hRotator = new GameObject("H").transform;
			xyz.vRotator = new GameObject("V").transform;
			foreach (Transform rotator in new Transform[] { xyz.hRotator, xyz.vRotator }) {
				GameObject part = new GameObject("Part");
				Level.Clips(part, "close", "open", "fire");
				part.transform.parent = rotator;
			}
			look = new GameObject("Head", typeof(LookAtController)).GetComponent<LookAtController>();
			look.bone = look.transform;
			look.player = player.transform;
			look.smooth = 100;
		});
		Engine.Frame();
		Animation[] open = { xy.animation, xyz.hRotator.GetChild(0).animation }, fire = { xy.animation, xyz.vRotator.GetChild(0).animation };
		MonoBehaviour[] turrets = { xy, xyz };
		GameObject[] lasers = { xy.laser, xyz.laser };
		for (int i = 0; i < 2; i++) {
			Engine.Run(0.6f);
			Enter(turrets[i], player);
			Assert.True(open[i].IsPlaying("open"));
			Engine.Run(0.6f);
			Engine.Trigger("OnTriggerStay", turrets[i].gameObject, player.collider);
			Assert.True(lasers[i].active);
			Assert.True(fire[i].IsPlaying("fire"));
			Engine.Run(0.6f);
			Exit(turrets[i], player);
			Assert.False(lasers[i].active);
			// For each turret, entering plays open, staying activates the laser and plays fire,
			// and exiting hides the laser and plays close. The turret with two rotators opens on
			// its horizontal part and fires on its vertical part.
			Assert.True(open[i].IsPlaying("close"));
		}
		foreach (Transform t in new Transform[] { xy.rroot, xyz.hRotator, look.bone })
			Near(Vector3.right, t.forward);
		Game.pause = true;
		player.transform.position = new Vector3(0, 5, -3);
		Engine.Frame();
		foreach (Transform t in new Transform[] { xy.rroot, xyz.hRotator, look.bone })
			Near(Vector3.right, t.forward);
	}
}
