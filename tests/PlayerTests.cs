/*
 * Tests the player prefab from Level.Player by driving it with simulated axes, buttons and keys,
 * then checks movement, camera, health, spawning and weapon behaviour. Tests start from one of two
 * setups. Spawn places the player through a start point onto a floor and runs past the spawn lock.
 * Build creates the player directly, makes it kinematic so it holds still with no floor, and then
 * runs one frame. Both helpers set the shared fields that the facts read afterwards, and the facts
 * that build their own scenes do not use those fields. Probe counts the walker's jump and step
 * messages.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : EngineTest {
	/// <summary>
	/// player is set by both helpers, floor only by Spawn, and gun and weapon only by Build.
	/// </summary>
	GameObject player, floor, gun;
	Weapon weapon;

	/// <summary>Receives the walker's messages, as a sound or camera script on the player would.</summary>
	class Probe : MonoBehaviour {
		public int jumps, steps;
		void OnJump() { jumps++; }
		void OnStep() { steps++; }
	}

	/// <summary>A level whose start point spawns the player onto a floor; runs until the player is released.</summary>
	void Spawn() {
		Engine.Build(() => {
			Level.Spawn(Level.Player(), Vector3.zero);
			floor = Level.Surface("Floor_down", new Vector3(0, -0.5f, 0), new Vector3(20, 1, 20));
		});
		// One frame lets the start point create the player before FindWithTag looks it up, and 2.1
		// s takes it past the two-second lock.
		Engine.Frame();
		player = GameObject.FindWithTag("Player");
		Level.Run(player, floor, 2.1f);
	}

	/// <summary>A level holding the player itself, kept in place with no floor: unlocked, its weapon shown.</summary>
	void Build(System.Action more = null) {
		Engine.Build(() => {
			player = Level.Player();
			// Being kinematic keeps the player from falling, since this setup has no floor.
			player.rigidbody.isKinematic = true;
			gun = player.GetComponent<PlayerInputController>().weaponObject;
			weapon = gun.GetComponent<Weapon>();
			// The extra setup runs inside the same Build after gun and weapon have been assigned,
			// so it can use them.
			if (more != null) more();
		});
		Engine.Frame();
	}

	/// <summary>
	/// Reads the input controller's lock flag, which the lock tests check before and after spawning
	/// or locking.
	/// </summary>
	bool Locked() { return player.GetComponent<PlayerInputController>().locked; }

	[Fact]
	public void AxesWalkThePlayerAlongTheCameraAndALockStopsIt() {
		Spawn();
		// A yaw of 90 degrees points the camera along +x, so Vertical walks along +x and
		// Horizontal -1 walks along +z.
		player.transform.FindChild("Main Camera").localRotation = Quaternion.Euler(0, 90, 0);
		Engine.SetAxis("Vertical", 1);
		Level.Run(player, floor, 1);
		Assert.InRange(player.transform.position.x, 0.8f, 1);
		Assert.InRange(player.transform.position.z, -0.01f, 0.01f);
		Engine.SetAxis("Vertical", 0);
		Engine.SetAxis("Horizontal", -1);
		Level.Run(player, floor, 1);
		Assert.InRange(player.transform.position.z, 0.8f, 1);
		player.GetComponent<PlayerInputController>().PlayerLock(true);
		// The extra 0.1 s lets the player come to rest before its position is recorded and
		// compared one second later.
		Level.Run(player, floor, 0.1f);
		Vector3 stopped = player.transform.position;
		Level.Run(player, floor, 1);
		Near(stopped, player.transform.position);
	}

	[Fact]
	public void RunLowersTheFovAndRaisesTheSpeedAndCrouchLowersTheCapsuleAndSpeed() {
		Spawn();
		Camera camera = player.transform.FindChild("Main Camera").camera;
		Engine.Press("Run");
		// Running sideways in either direction leaves the field of view at 60. It drops only once
		// the player moves forward.
		foreach (float strafe in new[] { -1f, 1f }) {
			Engine.SetAxis("Horizontal", strafe);
			Level.Run(player, floor, 0.5f);
			Assert.Equal(60, camera.fov);
		}
		Engine.SetAxis("Horizontal", 0);
		Engine.SetAxis("Vertical", 1);
		Level.Run(player, floor, 2);
		// After 2 s of running forward, the expected values are a field of view near 55, a speed
		// modifier near 2 and a velocity near 2 along +z.
		Assert.InRange(camera.fov, 55, 55.1f);
		Assert.InRange(player.GetComponent<PhysicalWalker>().movementControl.movementModifier, 1.99f, 2);
		Assert.InRange(player.rigidbody.velocity.z, 1.99f, 2);
		Engine.Release("Run");
		Engine.Press("Crouch");
		Level.Run(player, floor, 4);
		// After 4 s crouched, the capsule height should be between 1.2 and 1.21 and the forward
		// speed about 0.5.
		Assert.InRange(((CapsuleCollider)player.collider).height, 1.2f, 1.21f);
		Assert.InRange(player.rigidbody.velocity.z, 0.5f, 0.51f);
	}

	[Fact]
	public void JumpInTheOpenOrBesideAWallLeavesTheGroundToItsBaseHeightAndSendsOnJump() {
		foreach (bool besideWall in new[] { false, true }) {
			// Each pass starts a fresh scene, because Spawn builds a new level.
			Engine.Reset();
			Spawn();
			// With perpAmount set to 0, both passes are expected to reach the same height band.
			player.GetComponent<PhysicalWalker>().jumpingControl.perpAmount = 0;
			GameObject wall = Level.Box("Wall", new Vector3(-1, 1, 0), new Vector3(1, 4, 4));
			Probe probe = player.AddComponent<Probe>();
			Engine.Press("Jump");
			for (int i = 0; i < 2; i++) {
				// For two frames, fake floor contact (one unit below, normal up) and, in the
				// second pass, wall contact (half a unit to the left, normal right) while Jump is
				// held.
				Engine.Collide("OnCollisionStay", player, floor.collider, player.transform.position - Vector3.up, Vector3.up);
				if (besideWall) Engine.Collide("OnCollisionStay", player, wall.collider, player.transform.position + Vector3.left * 0.5f, Vector3.right);
				Engine.Frame();
			}
			Engine.Release("Jump");
			float top = 0;
			for (int i = 0; i < 40; i++) {
				Engine.Frame();
				top = Mathf.Max(top, player.transform.position.y);
			}
			// A held jump over two grounded frames must still produce exactly one OnJump, and the
			// peak over 40 frames must be between 1.9 and 2.1.
			Assert.Equal(1, probe.jumps);
			Assert.False(player.GetComponent<PhysicalWalker>().isGrounded);
			Assert.InRange(top, 1.9f, 2.1f);
		}
	}

	[Fact]
	public void WalkingBobsTheCameraAndEachStepOrLandingPlaysTheGroundsFootstep() {
		Spawn();
		Probe probe = player.AddComponent<Probe>();
		PhysicMaterial stone = new PhysicMaterial(), wood = new PhysicMaterial();
		floor.collider.sharedMaterial = stone;
		GameObject wall = Level.Box("Wall", new Vector3(-3, 5, 0), new Vector3(1, 10, 20));
		wall.collider.sharedMaterial = wood;
		player.AddComponent<AudioSource>();
		player.AddComponent<StepHandler>().materials = new MaterialImpact[] {
			new MaterialImpact { physicMaterial = wood, playerFootstepSounds = Engine.Sound("wood", 5) },
			new MaterialImpact { physicMaterial = stone, playerFootstepSounds = Engine.Sound("stone", 0.03f) } };
		Transform camera = player.transform.FindChild("Main Camera");
		Engine.SetAxis("Vertical", 1);
		float low = 1, high = 0;
		// There are 300 slices of 0.02 s, six seconds in total. In each slice the audio source
		// must be playing exactly when an OnStep arrived during that slice.
		for (int i = 0; i < 300; i++) {
			int steps = probe.steps;
			Level.Run(player, floor, 0.02f);
			low = Mathf.Min(low, camera.localPosition.y);
			high = Mathf.Max(high, camera.localPosition.y);
			Assert.Equal(probe.steps > steps, player.audio.isPlaying);
		}
		Assert.True(high - low > 1.5f, "bob " + low + ".." + high);
		// Over six seconds the camera should bob by more than 1.5 and exactly three steps should
		// occur.
		Assert.Equal(3, probe.steps);

		Engine.SetAxis("Vertical", 0);
		// Gravity is pointed at the wood wall, and a landing contact on it is faked; the wood clip
		// should then be playing.
		Physics.gravity = new Vector3(-9.8f, 0, 0);
		Messenger.Invoke("OnGravityChanged");
		Engine.Run(0.47f);
		Engine.Collide("OnCollisionEnter", player, wall.collider, player.transform.position + Vector3.left, Vector3.right);
		Engine.Run(0.1f);
		Assert.True(player.audio.isPlaying);
	}

	[Fact]
	public void HitsTakeHealthAndFlashAndTheLastOneKillsThePlayerOnce() {
		AudioSource music = null;
		GUITexture damage = null;
		Build(() => {
			damage = new GameObject("Damage", typeof(GUITexture)).guiTexture;
			music = new GameObject("Music", typeof(AudioSource), typeof(AudioPlayer)).audio;
			music.clip = Engine.Sound("music", 60);
		});
		Engine.SetScenes("Level", "Menus");
		music.Play();
		PlayerLogic logic = player.GetComponent<PlayerLogic>();
		// Checks the inventory round trip on its own: a key that is added is found, and a key that
		// is removed is gone.
		logic.AddItem("Key");
		Assert.True(logic.HasItem("Key"));
		logic.RemoveItem("Key");
		Assert.False(logic.HasItem("Key"));

		player.SendMessage("OnHealthPickup");
		// A 60-point hit fades in the Damage overlay, to an alpha of 0.4 to 0.5 at 0.24 s, and the
		// overlay clears within another second.
		player.SendMessage("OnHit", new HitInfo(60));
		Engine.Run(0.24f);
		Assert.InRange(damage.color.a, 0.4f, 0.5f);
		Engine.Run(1);
		Assert.Equal(0, damage.color.a);
		player.SendMessage("OnHealthPickup");
		player.SendMessage("OnHit", new HitInfo(89.9f));
		// After a fresh pickup, an 89.9-point hit leaves the player alive and unlocked. The two
		// 1-point hits that follow kill it.
		Assert.False(Locked());
		player.SendMessage("OnHit", new HitInfo(1));
		player.SendMessage("OnHit", new HitInfo(1));
		Engine.Run(0.6f);
		// On death the player is locked, the death clip plays, the music volume drops to about 0.4
		// and the gun is hidden. About half a second later the Menus scene loads and the Menu
		// preference is set to 2.
		Assert.True(Locked());
		Assert.Same(logic.deathClip, player.audio.clip);
		Assert.True(player.audio.isPlaying);
		Assert.InRange(music.volume, 0.35f, 0.45f);
		Assert.False(gun.renderer.enabled);
		Engine.Run(0.5f);
		Assert.Equal("Menus", Application.loadedLevelName);
		Assert.Equal(2, PlayerPrefs.GetInt("Menu", 0));
	}

	[Fact]
	public void StartPointSpawnsThePlayerAboveItHiddenAndLockedForTwoSeconds() {
		// Preset values that the spawn is expected to reset: the saved level goes to 0 and gravity
		// goes back to (0, -9.8, 0).
		PlayerPrefs.SetInt("SavedLevel", 5);
		Physics.gravity = Vector3.left;
		Engine.Build(() => Level.Spawn(Level.Player(), new Vector3(3, 0, 4)));
		Engine.Frame();
		player = GameObject.FindWithTag("Player");
		GUITexture fade = GameObject.Find("iTween Camera Fade").guiTexture;
		Near(new Vector3(0, -9.8f, 0), Physics.gravity);
		Assert.Equal(0, PlayerPrefs.GetInt("SavedLevel", 5));
		Assert.True(fade.color.a > 0.9f);
		// The player appears one unit above the start point at (3, 0, 4), with the fade nearly
		// opaque and the weapon hidden.
		Assert.True(Vector3.Distance(new Vector3(3, 1, 4), player.transform.position) < 0.01f);
		Assert.False(player.GetComponent<PlayerInputController>().weaponObject.renderer.enabled);
		Engine.Run(1.9f);
		// The player is still locked at 1.9 s and free at 2.0 s, by which time the fade has
		// cleared.
		Assert.True(Locked());
		Engine.Run(0.1f);
		Assert.False(Locked());
		Assert.Equal(0, fade.color.a);
	}

	[Fact]
	public void StartPointMovesTheExistingPlayerOntoItself() {
		Build(() => {
			SpawnPoint spawn = new GameObject("SpawnPoint", typeof(SpawnPoint)).GetComponent<SpawnPoint>();
			spawn.transform.position = new Vector3(3, 0, 4);
			spawn.startPoint = true;
		});
		// An existing player is moved exactly onto the point, with no height offset. No second
		// PlayerLogic is created, and the player is left unlocked.
		Near(new Vector3(3, 0, 4), player.transform.position);
		Assert.Single(Object.FindObjectsOfType(typeof(PlayerLogic)));
		Assert.False(Locked());
		Game.LockPlayer(true);
		Assert.True(Locked());
	}

	[Fact]
	public void HHidesAndShowsTheWeaponThroughItsClipsAndOnlyAShownWeaponFires() {
		Build();
		Assert.NotNull(GameObject.Find("Crosshair"));
		Engine.Tap(KeyCode.H);
		Engine.Run(0.2f);
		// The hide clip plays with the gun still visible at 0.2 s, and by 0.6 s the renderer is
		// off and the crosshair alpha is 0.
		Assert.True(gun.animation.IsPlaying("hide"));
		Assert.True(gun.renderer.enabled);
		Engine.Run(0.4f);
		Assert.False(gun.renderer.enabled);
		Assert.Equal(0, weapon.crosshair.crosshair.guiTexture.color.a);
		Engine.Tap(KeyCode.H);
		Engine.Run(0.2f);
		Assert.True(gun.animation.IsPlaying("show"));
		Assert.True(gun.renderer.enabled);
		Engine.Press("Fire1");
		Engine.Frame();
		// Firing during the show clip does not enable the primary fire. Once the clip has had 0.4
		// s more, firing does enable it.
		Assert.False(weapon.primaryFireBehaviour.enabled);
		Engine.Release("Fire1");
		Engine.Run(0.4f);
		Engine.Press("Fire1");
		Engine.Frame();
		Assert.True(weapon.primaryFireBehaviour.enabled);
		Assert.True(gun.animation["fire"].enabled);
	}

	[Fact]
	public void HideAndShowNowActAtOnceEvenMidHideAndPauseTurnsTheCrosshairOff() {
		Build();
		weapon.Hide();
		Engine.Run(0.1f);
		// Showing in the middle of a hide must leave the gun visible a second later. The hide
		// started earlier must not finish afterwards.
		weapon.Show(true);
		Engine.Run(1);
		Assert.True(gun.renderer.enabled);
		weapon.Hide(true);
		Assert.False(gun.renderer.enabled);
		Assert.Equal(0, weapon.crosshair.crosshair.guiTexture.color.a);
		weapon.Show(true);
		Assert.True(gun.renderer.enabled);
		// Immediate show and hide switch the renderer at once, and the crosshair alpha moves
		// between 0 and 0.5.
		Assert.Equal(0.5f, weapon.crosshair.crosshair.guiTexture.color.a);
		Game.pause = true;
		Engine.Frame();
		Assert.False(weapon.crosshair.crosshair.active);
		Game.pause = false;
		Engine.Frame();
		Assert.True(weapon.crosshair.crosshair.active);
	}

	[Fact]
	public void Fire2ZoomsTheWeaponCameraOntoTheZoomCameraAndReleasingZoomsBack() {
		Camera main = null, weaponCamera = null, zoomCamera = null;
		GameObject scope = null;
		Build(() => {
			main = player.transform.FindChild("Main Camera").camera;
			weaponCamera = new GameObject("Weapon Camera", typeof(Camera)).camera;
			weaponCamera.transform.parent = main.transform;
			weaponCamera.transform.localPosition = Vector3.zero;
			zoomCamera = new GameObject("Zoom Camera", typeof(Camera)).camera;
			zoomCamera.transform.parent = main.transform;
			zoomCamera.transform.localPosition = new Vector3(0, 0, 0.4f);
			zoomCamera.fov = 20;
			zoomCamera.enabled = false;
			scope = new GameObject("Scope");
			// The zoom controller starts disabled and is installed as the weapon's secondary fire,
			// so Fire2 is what drives it.
			ZoomController zoom = gun.AddComponent<ZoomController>();
			zoom.enabled = false;
			zoom.PlayerCamera = main;
			zoom.WeaponCamera = weaponCamera;
			zoom.ZoomCamera = zoomCamera;
			zoom.scopeObject = scope;
			zoom.gunRenderer = gun.renderer;
			zoom.animationTarget = gun;
			zoom.mainScript = weapon;
			weapon.secondaryFireBehaviour = zoom;
		});
		Engine.Press("Fire2");
		Engine.Run(0.52f);
		// At about 0.52 s the zoom is halfway. The weapon camera is at z = 0.2, half of the zoom
		// camera's 0.4 offset, and the main camera's field of view is 40, halfway from 60 to 20.
		Near(new Vector3(0, 0.65f, 0.2f), weaponCamera.transform.position);
		Assert.Equal(40, main.fov, 1);
		Assert.False(scope.active);
		Engine.Run(0.6f);
		Near(new Vector3(0, 0.65f, 0.4f), weaponCamera.transform.position);
		Assert.Equal(20, weaponCamera.fov, 3);
		// Once the zoom completes, the scope and the zoom camera take over, and the main camera
		// and the gun renderer turn off.
		Assert.True(scope.active && zoomCamera.enabled);
		Assert.False(main.enabled || gun.renderer.enabled);
		Engine.Release("Fire2");
		Engine.Run(1.1f);
		Near(new Vector3(0, 0.65f, 0), weaponCamera.transform.position);
		Assert.Equal(60, weaponCamera.fov, 3);
		Assert.False(scope.active || zoomCamera.enabled);
		Assert.True(main.enabled && gun.renderer.enabled);
	}

	[Fact]
	public void HudMovesTheCrosshairToTheScreenPointOfTheShot() {
		HUD hud = null;
		Build(() => {
			player.transform.position = new Vector3(2, 0, -5);
			// The wall's front face is at z = 5.5 - 0.5 = 5, straight ahead of the player at x =
			// 2.
			Level.Box("Wall", new Vector3(0, 0, 5.5f), new Vector3(20, 20, 1));
			hud = new GameObject("HUD", typeof(HUD)).GetComponent<HUD>();
			hud.crosshair = new GameObject("Cursor", typeof(GUITexture)).guiTexture;
			hud.gun = (GravityGun)weapon;
		});
		Assert.True(hud.crosshair.transform.position.x < 0.4f);
		Engine.Press("Fire1");
		Engine.Run(0.1f);
		// The shot hits at the camera's height, 0.65, and the crosshair moves to the viewport
		// centre (0.5, 0.5).
		Near(new Vector3(2, 0.65f, 5), weapon.hitInfo.point);
		Near(new Vector3(0.5f, 0.5f, 1), hud.crosshair.transform.position);
	}

	[Fact]
	public void MouseAndStrafeSwayTheGunThatEasesBackToRest() {
		Transform gunTransform = null;
		Engine.Build(() => {
			gunTransform = new GameObject("Gun", typeof(GunSmoothPosition)).transform;
			gunTransform.localPosition = new Vector3(0.3f, -0.2f, 0.5f);
			gunTransform.GetComponent<GunSmoothPosition>().moveDelay = 10;
		});
		Engine.SetAxis("Mouse X", 0.1f);
		Engine.SetAxis("Mouse Y", 0.05f);
		Engine.SetAxis("Horizontal", 0.1f);
		Engine.Frame();
		// One frame of input moves the gun by +0.16 in x and +0.04 in y from its rest position,
		// and z is unchanged.
		Near(new Vector3(0.46f, -0.16f, 0.5f), gunTransform.localPosition);
		Engine.SetAxis("Mouse X", 0);
		Engine.SetAxis("Mouse Y", 0);
		Engine.SetAxis("Horizontal", 0);
		Engine.Run(1);
		// With the input cleared, the gun eases back to its starting local position within one
		// second.
		Near(new Vector3(0.3f, -0.2f, 0.5f), gunTransform.localPosition);
	}

	[Fact]
	public void AnimationTestKeysDriveTheWeaponAnimation() {
		GameObject model = null;
		Engine.Build(() => {
			model = new GameObject("Gun", typeof(MeshRenderer));
			WeaponAnimation animator = model.AddComponent<WeaponAnimation>();
			animator.target = Level.Clips(model, "idle", "show", "hide", "fire");
			animator.graphics = model.renderer;
			model.AddComponent<AnimationTest>();
		});
		Engine.Frame();
		// In order, the test checks that K hides the model, J shows it, and an UpArrow press and
		// release hides it again. H plays hide, during which Mouse0 does not fire. H then shows
		// the model, after which Mouse0 fires.
		Assert.True(model.animation.IsPlaying("idle"));
		Engine.Tap(KeyCode.K);
		Engine.Frame();
		Assert.False(model.renderer.enabled);
		Engine.Tap(KeyCode.J);
		Engine.Frame();
		Assert.True(model.renderer.enabled);
		Engine.Press(KeyCode.UpArrow);
		Engine.Frame();
		Engine.Release(KeyCode.UpArrow);
		Engine.Frame();
		Assert.False(model.renderer.enabled);
		Engine.Tap(KeyCode.H);
		Engine.Run(0.2f);
		Assert.True(model.animation.IsPlaying("hide"));
		Engine.Tap(KeyCode.Mouse0);
		Engine.Frame();
		Assert.False(model.animation["fire"].enabled);
		Engine.Tap(KeyCode.H);
		Engine.Frame();
		Assert.True(model.renderer.enabled && model.animation.IsPlaying("show"));
		Engine.Tap(KeyCode.Mouse0);
		Engine.Frame();
		Assert.True(model.animation["fire"].enabled);
	}

	[Fact]
	public void FindTransformFindsAGrandchildBelowRoot() {
		Transform root = new GameObject("Root").transform, child = new GameObject("Child").transform, tip = new GameObject("Tip").transform;
		child.parent = root;
		tip.parent = child;
		// The search reaches a grandchild two levels down. Asking for the root's own name returns
		// null, so the root itself is never matched.
		Assert.Same(tip, Weapon.FindTransform(root, "Tip"));
		Assert.Null(Weapon.FindTransform(root, "Root"));
	}
}
