using System;
using UnityEngine;

/// <summary>
/// The start: does the engine's part. It builds one small level from the game's own components, the
/// way a scene would hold them, runs a few seconds of it with scripted input, and prints what the
/// game's code computed.
/// </summary>
public static class Program {
	public static void Main() {
		Engine.Reset();
		Engine.SetScenes("Example");
		GameObject floor = null, wall = null, pickup = null;
		Engine.Build(() => {
			Level.Spawn(Level.Player(), Vector3.zero);
			new GameObject("Damage", typeof(GUITexture));
			floor = Level.Surface("Floor_down", new Vector3(0, -0.5f, 0), new Vector3(20, 1, 20));
			wall = Level.Surface("Wall_left", new Vector3(-5.5f, 5, 0), new Vector3(1, 10, 20));
			pickup = Level.Box("WeaponPickup", new Vector3(0, 1, 3), new Vector3(2, 2, 2));
			pickup.collider.isTrigger = true;
			pickup.AddComponent<WeaponPickup>().item = new GameObject("GravityGunItem");
		});

		Engine.Frame();
		GameObject player = GameObject.FindWithTag("Player");
		Weapon weapon = player.GetComponent<PlayerInputController>().weaponObject.GetComponent<Weapon>();
		Console.WriteLine("Spawned " + player.name + " at " + player.transform.position + "; locked: "
			+ player.GetComponent<PlayerInputController>().locked + ", weapon shown: " + weapon.weaponAnimator.graphics.enabled);

		Level.Run(player, floor, 2.1f);
		Console.WriteLine("After 2 s the player is released; locked: " + player.GetComponent<PlayerInputController>().locked);

		Engine.SetAxis("Vertical", 1);
		bool inside = false;
		for (int i = 0; i < 150 && !inside; i++) {
			Level.Run(player, floor, 0.02f);
			inside = pickup.collider.bounds.Intersects(player.collider.bounds);
		}
		Engine.SetAxis("Vertical", 0);
		Engine.Trigger("OnTriggerEnter", pickup, player.collider);
		Level.Run(player, floor, 1);
		Console.WriteLine("Walked onto the pickup at " + player.transform.position + "; weapon shown: " + weapon.weaponAnimator.graphics.enabled);

		player.transform.FindChild("Main Camera").localRotation = Quaternion.Euler(0, -90, 0);
		Engine.Press("Fire1");
		Level.Run(player, floor, 0.5f);
		Engine.Release("Fire1");
		Engine.Frame();
		Console.WriteLine("Turned to the wall and fired: the shot hit " + weapon.hitInfo.transform.name + " at " + weapon.hitInfo.point);
		Console.WriteLine("Physics.gravity is now " + Physics.gravity);
		foreach (GravitySurface surface in GravitySurface.surfaces)
			Console.WriteLine(surface.name + (surface.renderer.material == surface.glowMaterial ? " glows" : " is dark"));
	}
}

/// <summary>
/// Builds the level's parts as a scene holds them; the tests build their levels with it too.
/// </summary>
public static class Level {
	public static Material Material(string name) {
		Material m = new Material("");
		m.name = name;
		return m;
	}

	public static GameObject Box(string name, Vector3 position, Vector3 size) {
		GameObject go = new GameObject(name, typeof(BoxCollider));
		go.transform.position = position;
		go.transform.localScale = size;
		return go;
	}

	public static GameObject Surface(string name, Vector3 position, Vector3 size) {
		GameObject go = new GameObject(name, typeof(MeshRenderer), typeof(GravitySurface));
		go.transform.position = position;
		go.transform.localScale = size;
		GravitySurface surface = go.GetComponent<GravitySurface>();
		surface.defaultMaterial = Material(name + " default");
		surface.glowMaterial = Material(name + " glow");
		return go;
	}

	public static Animation Clips(GameObject go, params string[] names) {
		Animation animation = go.AddComponent<Animation>();
		foreach (string name in names) animation.AddClip(Engine.Clip(name, 0.5f), name);
		return animation;
	}

	/// <summary>
	/// The player prefab: walker, input, logic and head bob, a "Main Camera" child with its control
	/// behaviour, and the gravity gun under the camera, shooting along it.
	/// </summary>
	public static GameObject Player() {
		GameObject player = new GameObject("Player", typeof(Rigidbody), typeof(CapsuleCollider), typeof(PhysicalWalker),
			typeof(PlayerInputController), typeof(PlayerLogic), typeof(HeadBob));
		player.tag = "Player";
		player.rigidbody.useGravity = false;
		player.GetComponent<PlayerLogic>().deathClip = Engine.Sound("death", 1);

		GameObject camera = new GameObject("Main Camera", typeof(Camera), typeof(ShakeObject));
		camera.tag = "MainCamera";
		camera.transform.parent = player.transform;
		camera.transform.localPosition = new Vector3(0, 0.65f, 0);
		camera.GetComponent<ShakeObject>().UpdateFrame = 0;

		GameObject gun = new GameObject("GravityGun", typeof(MeshRenderer));
		gun.transform.parent = camera.transform;
		GameObject muzzle = new GameObject("Muzzle", typeof(LineRenderer));
		muzzle.transform.parent = gun.transform;
		WeaponAnimation animator = gun.AddComponent<WeaponAnimation>();
		animator.target = Clips(gun, "idle", "show", "hide", "fire");
		animator.graphics = gun.renderer;
		animator.player = player.GetComponent<PhysicalWalker>();
		GravityGun weapon = gun.AddComponent<GravityGun>();
		weapon.weaponAnimator = animator;
		GravityGunPrimary primary = gun.AddComponent<GravityGunPrimary>();
		primary.enabled = false;
		primary.weapon = weapon;
		primary.forward = camera.transform;
		primary.positions = new Transform[] { muzzle.transform };
		primary.shot.time = 0.1f;
		primary.cooldown.time = 0.2f;
		weapon.primaryFireBehaviour = primary;
		player.GetComponent<PlayerInputController>().weaponObject = gun;
		return player;
	}

	/// <summary>
	/// A start point that spawns the player from its prefab and locks it for two seconds.
	/// </summary>
	public static SpawnPoint Spawn(GameObject playerPrefab, Vector3 position) {
		Engine.MarkPrefab(playerPrefab);
		SpawnPoint spawn = new GameObject("SpawnPoint", typeof(SpawnPoint)).GetComponent<SpawnPoint>();
		spawn.transform.position = position;
		spawn.startPoint = true;
		spawn.playerSpawn = true;
		spawn.spawn = playerPrefab;
		return spawn;
	}

	/// <summary>
	/// Runs frames, delivering the ground contact to the player as the engine's physics would.
	/// </summary>
	public static void Run(GameObject player, GameObject ground, float seconds) {
		for (float t = 0; t < seconds - 0.001f; t += 0.02f) {
			Engine.Collide("OnCollisionStay", player, ground.collider, player.transform.position - player.transform.up, player.transform.up);
			Engine.Frame();
		}
	}
}
