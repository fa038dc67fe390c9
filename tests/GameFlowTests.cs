/*
 * Checks the game-wide services: pause, fades, level loading and progress prefs, player spawning,
 * messenger-driven scene changes, level selection, the fade helpers, sound playback, hashtables,
 * platform checks and object utilities. Scenes registers the build list and gives every scene the
 * same builder, an object with SceneManager and GameProxy, so each loaded level can handle the
 * next load message. Most tests start a load or fade and then check state just before and just
 * after the moment it should change.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class GameFlowTests : EngineTest {
	static void Scenes(params string[] names) {
		Engine.SetScenes(names);
		foreach (string name in names)
			Engine.SetBuilder(name, () => new GameObject("Scenes", typeof(SceneManager), typeof(GameProxy)));
	}

	[Fact]
	public void PauseFreezesWhatRunsAndUnpauseRestoresExactlyThatAFrameLater() {
		Animation door = null, lift = null;
		AudioSource music = null, quiet = null;
		Engine.Build(() => {
			door = Level.Clips(new GameObject("Door"), "open");
			lift = Level.Clips(new GameObject("Lift"), "up");
			lift.enabled = false;
			music = new GameObject("Music", typeof(AudioSource)).audio;
			music.clip = Engine.Sound("theme", 10);
			music.Play();
			quiet = new GameObject("Quiet", typeof(AudioSource)).audio;
			quiet.clip = Engine.Sound("hum", 10);
		});
		Engine.Frame();
		string heard = "";
		Callback listener = () => heard += Game.pause + " ";
		Messenger.AddListener("Pause", listener);
		Game.Pause();
		Engine.Frame();
		Assert.True(Game.pause);
		Assert.Equal(0, Time.timeScale);
		Assert.False(Screen.lockCursor);
		Assert.False(door.enabled || lift.enabled || music.isPlaying);
		Game.Unpause();
		Messenger.RemoveListener("Pause", listener);
		// The Pause listener fires on both Pause and Unpause and reads the new state each time,
		// which records True and then False.
		Assert.Equal("True False ", heard);
		Assert.Equal(1, Time.timeScale);
		Assert.True(Screen.lockCursor);
		// Unpause restores time scale and cursor lock at once, but the door and music are still
		// off until the next frame.
		Assert.False(door.enabled || music.isPlaying);
		Engine.Frame();
		Assert.True(door.enabled && music.isPlaying);
		// Only what was running when the game paused comes back. The lift was disabled and the
		// quiet source never played, so both stay off.
		Assert.False(lift.enabled || quiet.isPlaying);
		// A second Unpause while not paused changes nothing.
		Game.Unpause();
		Engine.Frame();
		Assert.True(door.enabled && music.isPlaying);
	}

	[Fact]
	public void LoadLevelFadesOutWaitsASecondResetsGravityAndLoads() {
		Scenes("Menus", "Intro", "Credits", "Level1");
		Engine.Build(() => new GameObject("Old"));
		Physics.gravity = Vector3.left;
		Game.LoadLevel(3);
		Engine.Run(0.5f);
		// Build index 3 is Level1. At 0.5 s the camera fade's alpha is 0.25.
		Assert.Equal(0.25f, GameObject.Find("iTween Camera Fade").guiTexture.color.a, 3);
		Engine.Run(0.48f);
		Assert.Equal(0, Application.loadedLevel);
		Near(Vector3.left, Physics.gravity);
		Engine.Frame();
		Assert.Equal("Level1", Application.loadedLevelName);
		// At 0.98 s the game is still on level 0, with gravity as set. The next frame, past the
		// one-second wait, loads Level1, resets gravity to (0,-9.8,0) and removes Old.
		Near(new Vector3(0, -9.8f, 0), Physics.gravity);
		Assert.Null(GameObject.Find("Old"));
	}

	[Fact]
	public void SaveLoadRestartNextMenusAndExitPickTheirLevels() {
		Scenes("Menus", "Intro", "Credits", "Level1", "Level2", "Level3");
		Engine.Build(() => new GameObject("Scenes", typeof(GameProxy)));
		// Starts a load, runs 1.02 s, just past the one-second wait, and checks which scene
		// arrived.
		System.Action<System.Action, string> loads = (start, scene) => {
			start();
			Engine.Run(1.02f);
			Assert.Equal(scene, Application.loadedLevelName);
		};
		loads(() => GameObject.Find("Scenes").SendMessage("Load"), "Level1");
		loads(Game.LoadNext, "Level2");
		GameObject.Find("Scenes").SendMessage("Save");
		loads(() => Game.LoadLevel("Level3"), "Level3");
		// RestartLastLevel returns to Level2, the level that was current when Save ran, not to the
		// Level3 now showing.
		loads(Game.RestartLastLevel, "Level2");
		loads(Game.GameOver, "Menus");
		Assert.Equal(2, PlayerPrefs.GetInt("Menu", -1));
		loads(Game.MainMenu, "Menus");
		// GameOver records 2 in the "Menu" pref, and MainMenu records 0.
		Assert.Equal(0, PlayerPrefs.GetInt("Menu", -1));
		PlayerPrefs.SetInt("Menu", 2);
		Game.Exit();
		Assert.Equal(0, PlayerPrefs.GetInt("Menu", -1));
		Engine.Run(0.98f);
		Assert.False(Engine.hasQuit);
		Engine.Frame();
		// Exit clears the "Menu" pref at once but quits only after about a second: not at 0.98 s,
		// but on the next frame.
		Assert.True(Engine.hasQuit);
	}

	[Fact]
	public void SpawnPlayerMakesThePlayerAtThePointAndLockPlayerLocksIt() {
		GameObject prefab = null;
		Transform point = null;
		Engine.Build(() => {
			prefab = Level.Player();
			Engine.MarkPrefab(prefab);
			point = new GameObject("Point").transform;
			point.position = new Vector3(1, 2, 3);
		});
		GameObject player = Game.SpawnPlayer(point, prefab);
		Near(point.position, player.transform.position);
		Assert.Same(player, Game.player);
		Game.LockPlayer(true);
		// SpawnPlayer places the player at the point's position and records it as Game.player.
		// LockPlayer(true) then locks its input.
		Assert.True(player.GetComponent<PlayerInputController>().locked);
	}

	[Fact]
	public void SceneManagerLoadsTheNamedSceneAndExitsOnMessage() {
		Scenes("GravitronMainMenu", "Gravitron_01", "GravitronGameOver");
		Engine.Build(() => new GameObject("Scenes", typeof(SceneManager)));
		Physics.gravity = Vector3.up;
		Messenger<string>.Invoke("LoadLevel", "Gravitron_01");
		Engine.Frame();
		Assert.Equal("Gravitron_01", Application.loadedLevelName);
		Near(Vector3.up, Physics.gravity);
		Messenger<string>.Invoke("LoadLevel", "GravitronGameOver");
		Engine.Frame();
		Assert.Equal("GravitronGameOver", Application.loadedLevelName);
		// Loading the first level leaves gravity as set, while loading the game-over scene resets
		// it to (0,-9.8,0).
		Near(new Vector3(0, -9.8f, 0), Physics.gravity);
		Messenger.Invoke("ExitGame");
		Engine.Frame();
		// The ExitGame message quits on the next frame.
		Assert.True(Engine.hasQuit);
	}

	[Fact]
	public void TempScriptShowsTheNextLevelAndLoadsIt() {
		Engine.SetScenes("Menu", "Gravitron_01", "Gravitron_02", "GravitronGameOver");
		foreach (string name in new[] { "Menu", "Gravitron_01", "Gravitron_02" })
			Engine.SetBuilder(name, () => new GameObject("Temp", typeof(TempScript), typeof(GameListener)));
		Engine.Build(() => new GameObject("Temp", typeof(TempScript), typeof(GameListener)));
		GameObject.Find("Temp").SendMessage("LoadFirst");
		Engine.Frame();
		Assert.Equal("Gravitron_01", Application.loadedLevelName);
		// After LoadFirst, nothing is drawn on the first level. After LoadSecond, the next level's
		// name is drawn.
		Assert.Empty(Engine.drawn);
		GameObject.Find("Temp").SendMessage("LoadSecond");
		Engine.Frame();
		Assert.Equal("Gravitron_02", Application.loadedLevelName);
		Assert.Equal("Next level: Gravitron_02", Engine.drawn[0].text);
		Messenger<string>.Invoke("SimpleEvent", "opened");
		// GameListener logs each SimpleEvent with its argument.
		Assert.Equal("Game Listener: opened", Engine.log[Engine.log.Count - 1]);
		Physics.gravity = Vector3.up;
		Messenger<string>.Invoke("LoadLevel", "Menu");
		Engine.Frame();
		Assert.Equal("Menu", Application.loadedLevelName);
		Near(Vector3.up, Physics.gravity);
		GameObject.Find("Temp").SendMessage("GameOver");
		Engine.Frame();
		Assert.Equal("GravitronGameOver", Application.loadedLevelName);
		// The game-over scene has no builder here. Reaching it by the GameOver message still
		// resets gravity, while the Menu load did not.
		Near(new Vector3(0, -9.8f, 0), Physics.gravity);
	}

	[Fact]
	public void LevelSelectionLocksButtonsAboveTheSavedProgressAndOpenOnesLoad() {
		PlayerPrefs.SetInt("SavedLevel", 4);
		Scenes("Select", "L0", "L1", "L2", "L3");
		Material open = Level.Material("open"), shut = Level.Material("shut");
		ButtonCube[] cubes = new ButtonCube[4];
		Engine.Build(() => {
			new GameObject("Scenes", typeof(SceneManager));
			LevelSelectionManager select = new GameObject("Select", typeof(LevelSelectionManager)).GetComponent<LevelSelectionManager>();
			select.unlockedMaterial = open;
			select.lockedMaterial = shut;
			select.buttons = new Transform[5];
			select.buttons[1] = new GameObject("Title").transform;
			for (int i = 0; i < 4; i++) {
				cubes[i] = Level.Box("Button" + i, Vector3.zero, Vector3.one).AddComponent<ButtonCube>();
				cubes[i].gameObject.AddComponent<MeshRenderer>();
				cubes[i].level = "L" + i;
				// Cube 0 fills slot 0 and cube i fills slot i + 1 otherwise, so the slots are
				// cube0, Title, cube1, cube2 and cube3.
				select.buttons[i < 1 ? 0 : i + 1] = cubes[i].transform;
			}
		});
		Engine.Run(0.2f);
		Assert.Same(open, cubes[2].renderer.material);
		// With SavedLevel 4, the cube in slot 3 shows the unlocked material and the cube in slot 4
		// shows the locked one.
		Assert.Same(shut, cubes[3].renderer.material);
		Engine.Click(cubes[3].gameObject);
		Engine.Frame();
		Assert.NotNull(GameObject.Find("Select"));
		Engine.Click(cubes[2].gameObject);
		Engine.Frame();
		// Clicking the locked cube keeps the selection scene, while clicking an unlocked one loads
		// its level.
		Assert.Equal("L2", Application.loadedLevelName);
	}

	[Fact]
	public void FaderFadesTheCameraAndTintsItFromColourToColour() {
		Fader.FadeIn();
		GUITexture fade = GameObject.Find("iTween Camera Fade").guiTexture;
		Engine.Run(0.5f);
		Near(new Color(0.5f, 0.5f, 0.5f, 0.5f), fade.color);
		Engine.Run(0.5f);
		Fader.FadeOut();
		Engine.Run(1);
		Near(new Color(0.5f, 0.5f, 0.5f, 0.5f), fade.color);
		Fader.FadeFromTo(Color.red, Color.blue, 0.4f);
		// FadeFromTo switches the fade to a white texture.
		Near(Color.white, ((Texture2D)fade.texture).GetPixel(1, 1));
		Engine.Run(0.2f);
		// Halfway through the 0.4 s tween, Color.Lerp gives the mix of red (1,0,0,1) and blue
		// (0,0,1,1) part by part: (0.5,0,0.5,1).
		Near(new Color(0.5f, 0, 0.5f, 1), fade.color);
		Engine.Run(0.2f);
		Near(Color.blue, fade.color);
		Fader.FadeIn();
		// FadeIn puts a black texture back.
		Near(Color.black, ((Texture2D)fade.texture).GetPixel(0, 1));
	}

	[Fact]
	public void FaderTweensTheAlphaOrColourOfATextureOrMaterial() {
		GameObject hud = null, wall = null;
		Engine.Build(() => {
			hud = new GameObject("Damage", typeof(GUITexture));
			hud.guiTexture.color = new Color(1, 0, 0, 0);
			wall = new GameObject("Wall", typeof(MeshRenderer));
			wall.renderer.material = Level.Material("wall");
		});
		Fader.FadeOut(hud, 0.5f);
		Fader.FadeIn(wall);
		Engine.Run(0.5f);
		Near(Color.red, hud.guiTexture.color);
		// FadeOut raises the HUD texture's alpha from 0 to 1 over 0.5 s. At 0.5 s the wall's
		// material is at alpha 0.5.
		Near(new Color(1, 1, 1, 0.5f), wall.renderer.material.color);
		Fader.FadeTo(wall, Color.green, 0.2f);
		Engine.Run(0.5f);
		Near(Color.green, wall.renderer.material.color);
	}

	[Fact]
	public void FadeScriptFadesToItsColourThenCallsItsListeners() {
		FadeScript fade = null, other = null;
		Engine.Build(() => {
			fade = new GameObject("Fade", typeof(GUITexture), typeof(FadeScript)).GetComponent<FadeScript>();
			fade.colorFinish = Color.red;
			other = new GameObject("Other", typeof(GUITexture), typeof(FadeScript)).GetComponent<FadeScript>();
			other.colorFinish = Color.blue;
			fade.fadeins = new Listener[] { new Listener { target = other.gameObject, method = "ToFinish" } };
		});
		fade.ToStart();
		fade.FadeIn(0.5f);
		Engine.Run(0.48f);
		Assert.NotEqual(Color.blue, other.guiTexture.color);
		Engine.Frame();
		Near(Color.red, fade.guiTexture.color);
		// The listener runs only when the fade-in ends. At 0.48 s the other fader is not yet blue,
		// and one frame later both have reached their finish colours.
		Near(Color.blue, other.guiTexture.color);

		other.ToStart();
		fade.FadeIn(0.5f);
		Engine.Run(0.1f);
		fade.FadeOut(0.2f);
		Engine.Run(0.5f);
		Near(fade.colorStart, fade.guiTexture.color);
		// A FadeOut started 0.1 s into a fade-in returns to the start colour. The other fader also
		// stays at its start colour, so the cut-short fade-in never called its listeners.
		Near(other.colorStart, other.guiTexture.color);
	}

	[Fact]
	public void ScreenFaderKeypad4And6FadeItsTexture() {
		GUITexture texture = null;
		Engine.Build(() => {
			texture = new GameObject("Screen", typeof(GUITexture), typeof(ScreenFader)).guiTexture;
			texture.color = Color.clear;
			texture.GetComponent<ScreenFader>().TimeToFade = 20;
		});
		Engine.Tap(KeyCode.Keypad4);
		Engine.Run(20.1f);
		// Keypad4 fades alpha up to 0.6 over TimeToFade, 20 s, and Keypad6 fades it back to 0.
		Assert.Equal(0.6f, texture.color.a, 3);
		Engine.Tap(KeyCode.Keypad6);
		Engine.Run(20.1f);
		Assert.Equal(0f, texture.color.a, 3);
	}

	[Fact]
	public void PlaySoundAddsASourceAndPlaysStopsAndMeasuresIt() {
		GameObject door = null;
		AudioClip hum = Engine.Sound("hum", 2), beep = Engine.Sound("beep", 0.5f);
		Engine.Build(() => door = new GameObject("Door"));
		Sound.PlaySound(door);
		// With no clip given, PlaySound leaves nothing playing.
		Assert.False(Sound.IsPlaying(door));
		Sound.PlaySound(door, hum, 0.5f, 1.5f, false);
		Assert.Equal(new[] { 0.5f, 1.5f }, new[] { door.audio.volume, door.audio.pitch });
		Assert.Equal(2, Sound.GetSoundLength(door));
		Sound.StopSound(door);
		// GetSoundLength reports the clip's 2 s while playing and 0 after StopSound.
		Assert.Equal(0, Sound.GetSoundLength(door));
		Sound.PlaySound(door, beep, true);
		Assert.True(Sound.IsPlaying(door));
		Assert.Same(hum, door.audio.clip);
		Engine.Run(0.5f);
		// Passing true plays beep without replacing the source's clip, and playback has ended
		// after beep's 0.5 s.
		Assert.False(Sound.IsPlaying(door));
	}

	[Fact]
	public void PlaySoundHashtableSkipsOrReplacesAndSetsItsOptions() {
		GameObject door = null;
		AudioClip hum = Engine.Sound("hum", 2), beep = Engine.Sound("beep", 0.5f);
		Engine.Build(() => door = new GameObject("Door"));
		Sound.PlaySound(Game.Hash("target", door, "clip", hum, "loop", true, "time", 1.5f, "pitch", 2f, "volume", 0.2f));
		Engine.Run(0.5f);
		Assert.True(Sound.IsPlaying(door));
		// Looping playback starts at 1.5 s at pitch 2, so 0.5 s later it is at 1.5 + 1.0 = 2.5,
		// which wraps in the 2 s clip to 0.5.
		Assert.Equal(0.5f, door.audio.time, 3);
		Sound.PlaySound(Game.Hash("target", door, "skip", true, "clip", beep));
		Assert.Same(hum, door.audio.clip);
		Sound.PlaySound(Game.Hash("target", door, "skip", false, "clip", beep, "oneshot", true, "volume", 0.5f));
		Assert.Same(hum, door.audio.clip);
		// skip true leaves a playing source alone. A oneshot keeps the clip and does not apply its
		// volume to the source.
		Assert.Equal(0.2f, door.audio.volume);
		Sound.PlaySound(Game.Hash("target", door, "skip", false, "clip", beep));
		// Without skip or oneshot, the new clip replaces the current one.
		Assert.Same(beep, door.audio.clip);
	}

	[Fact]
	public void FadeMusicOutLowersTheMusicToSilenceAndStopsIt() {
		AudioSource music = null;
		Engine.Build(() => {
			music = new GameObject("Music", typeof(AudioSource), typeof(AudioPlayer)).audio;
			music.clip = Engine.Sound("theme", 10);
			music.volume = 0.8f;
			music.Play();
		});
		Sound.FadeMusicOut();
		Engine.Run(0.5f);
		Assert.Equal(0.4f, music.volume, 2);
		Engine.Run(0.6f);
		// The volume falls from 0.8 to 0.4 by 0.5 s, and by 1.1 s it is 0 and the music has
		// stopped.
		Assert.Equal(0, music.volume);
		Assert.False(music.isPlaying);
	}

	[Fact]
	public void HashPairsItsArgumentsAndDropsAnOddLast() {
		Hashtable hash = Game.Hash("a", 1, "b", 2f, "c");
		Assert.Equal(2, hash.Count);
		Assert.Equal(2f, hash["b"]);
		// Arguments pair up as key and value, so the lone trailing "c" has no value and is
		// dropped, leaving two entries.
		Assert.False(hash.ContainsKey("c"));
	}

	[Fact]
	public void PlatformChecksNameTheirPlatformFamily() {
		RuntimePlatform[] platforms = { RuntimePlatform.Android, RuntimePlatform.NaCl, RuntimePlatform.PS3, RuntimePlatform.OSXEditor, RuntimePlatform.LinuxPlayer };
		for (int i = 0; i < platforms.Length; i++) {
			Application.platform = platforms[i];
			// Each platform answers true to exactly one check: Android is mobile, NaCl web, PS3
			// console, OSXEditor editor and LinuxPlayer desktop.
			Assert.Equal(new[] { i == 0, i == 1, i == 2, i == 3, i == 4 },
				new[] { Game.IsMobilePlayer(), Game.IsWebPlayer(), Game.IsConsolePlayer(), Game.IsEditorPlayer(), Game.IsDesktopPlayer() });
		}
	}

	[Fact]
	public void UtilityShowsHidesActivatesAndResetsObjects() {
		GameObject parent = null, child = null;
		Engine.Build(() => {
			parent = new GameObject("Parent");
			parent.transform.position = Vector3.one;
			child = new GameObject("Child");
			child.transform.parent = parent.transform;
			child.transform.localPosition = Vector3.up;
			child.transform.localRotation = Quaternion.Euler(0, 90, 0);
			child.transform.localScale = new Vector3(2, 2, 2);
		});
		Utility.Hide(parent);
		Assert.True(child.active);
		Utility.SetInactive(parent);
		Assert.False(child.active);
		Utility.Show(parent);
		// Hide leaves children active, and SetInactive deactivates them. Show reactivates only the
		// parent, while SetActive reaches the children too.
		Assert.True(parent.active && !child.active);
		Utility.SetActive(parent);
		Assert.True(child.active);
		Utility.ResetTransform(child);
		Near(Vector3.one, child.transform.position);
		Assert.True(Quaternion.identity == child.transform.rotation);
		// ResetTransform zeroes the child's local position and rotation, so it sits at the
		// parent's (1,1,1) with identity rotation, but it keeps its scale of 2.
		Near(new Vector3(2, 2, 2), child.transform.localScale);
	}
}
