/*
 * Global game services on one singleton component: a cached player lookup, pausing, level loading
 * behind a one second fade, saved progress in PlayerPrefs and platform checks. Static members
 * start their coroutines through Singleton.Instance, which finds or creates the component. Setting
 * pause freezes time, sends a Pause message and records which animations and playing audio sources
 * it stopped, so that unpausing restores just those. Layers holds layer indices and Utility wraps
 * activation and transform resets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game : Singleton<Game> 
{
	private static GameObject _player;
	private static bool _pause;
	private List<Animation> animationComponents = new List<Animation>();
	private List<AudioSource> audioSourceComponents = new List<AudioSource>();
	
	public static bool gui;
	public static int level = -1;
	
	public static GameObject player 
	{
		get
		{
			// The tag lookup runs again whenever the cache is null, which in Unity includes a
			// cached object that has been destroyed.
			if(_player == null)
			{
				_player = GameObject.FindWithTag("Player");
			}
			
			return _player;
		}
		set
		{
			_player = value;
		}
	} 
	
	public static bool pause 
	{
		get 
		{
			return _pause;
		}
		set 
		{
			_pause = value;
			// The setter only stores the flag and starts the Pause coroutine by name; the time
			// scale change and component bookkeeping happen there.
			Instance.StartCoroutine("Pause", value);
		}
	}
	
	public static void Pause()
	{
		pause = true;
	}

	public static void Unpause()
	{
		pause = false;
	}
	
	IEnumerator Pause(bool pause) 
	{
		Time.timeScale = (pause ? 0 : 1);
		// The cursor is unlocked while paused and locked again on resume.
		Screen.lockCursor = !pause;
		Messenger.Invoke("Pause");
		
		if(pause)
		{
			Object[] objects = FindObjectsOfType(typeof(Animation));
			// Pausing twice in a row replaces the lists, and components the first call already
			// disabled or paused are skipped, so the first call's records are lost.
			animationComponents = new List<Animation>();
			foreach(Object obj in objects)
			{
				Animation anim = obj as Animation;
				if(anim != null && anim.enabled)
				{	
					animationComponents.Add(anim);
					anim.enabled = false;
				}
			}
			
			objects = FindObjectsOfType(typeof(AudioSource));
			audioSourceComponents = new List<AudioSource>();
			foreach(Object obj in objects)
			{
				AudioSource source = obj as AudioSource;
				if(source != null && source.enabled && source.isPlaying)
				{
					audioSourceComponents.Add(source);
					source.Pause();
				}
			}
		}
		else
		{
			// Resuming waits one frame after the time scale is set back to 1 before re-enabling
			// the recorded components.
			yield return 0;

			foreach(Animation anim in animationComponents)
			{
				anim.enabled = true;
			}
			
			foreach(AudioSource source in audioSourceComponents)
			{
				source.Play();
			}
			
			// The lists are emptied once restored, so a second unpause restores nothing.
			animationComponents.Clear();
			audioSourceComponents.Clear();
		}
	}
	
	
	public static GameObject SpawnPlayer(Transform spawnPoint, GameObject playerPrefab)
	{
		_player = Instantiate(playerPrefab, spawnPoint.position, spawnPoint.rotation) as GameObject;
		return _player;
	}

	public static void LockPlayer(bool doLock)
	{
		// Needs a player carrying a PlayerInputController; a missing player or component throws.
		player.GetComponent<PlayerInputController>().PlayerLock(doLock);
	} 
	
	#region Loading procedures

	public static void LoadLevel(int mylevel)
	{
		Instance.StartCoroutine(LoadLevelCoroutine(mylevel));
	}
	
	public static void LoadLevel(string mylevel)
	{
		Instance.StartCoroutine(LoadLevelCoroutine(mylevel));
	}
	
	public static void Save()
	{
		// Stores the loaded scene index; Load, RestartLastLevel and GetLastLevelId read it back
		// with 3 as the default when nothing has been saved.
		PlayerPrefs.SetInt("SavedLevel", Application.loadedLevel);
	}
	
	public static void Load()
	{
		LoadLevel(PlayerPrefs.GetInt("SavedLevel", 3));
	}
	
	public static void RestartLastLevel()
	{
		LoadLevel(PlayerPrefs.GetInt("SavedLevel", 3));
	}
	
	public static void RestartLevel()
	{
		LoadLevel(Application.loadedLevel);
	}
	
	public static void LoadNext()
	{
		LoadLevel(Application.loadedLevel + 1);
	}
	
	public static int GetLastLevelId()
	{
		return PlayerPrefs.GetInt("SavedLevel", 3);
	}
	
	public static void MainMenu()
	{
		// The Menu key is written before loading the Menus scene: 0 here and in Exit, 2 in
		// GameOver.
		PlayerPrefs.SetInt("Menu", 0);
		LoadLevel("Menus");
	}
	
	public static void GameOver()
	{
		PlayerPrefs.SetInt("Menu", 2);
		LoadLevel("Menus");
	}
	
	#endregion

	public static void Exit()
	{
		PlayerPrefs.SetInt("Menu", 0);
		Instance.StartCoroutine(ExitGameCoroutine());
	}
	
	public static void ResetGravity()
	{
		GravitySurface.ResetGravity();
	}
	
	public void DefaultGravity() 
	{
		ResetGravity();
	}
	
	#region Utility functions

	/// <summary>
	/// Pairs alternating key and value arguments; an odd trailing argument is dropped, so 5
	/// arguments give (5 - 1) / 2 = 2 entries. A repeated key makes Hashtable.Add throw.
	/// </summary>
	public static Hashtable Hash(params object[] args) 
	{
		int i = (args.Length - args.Length%2)/2;
		Hashtable hash = new Hashtable(i);

		for(int j = 0; j < i; j++)
		{
			hash.Add(args[j*2], args[j*2+1]);
		}
		
		return hash;
	}
	#endregion
	
	/// <summary>
	/// Both overloads fade out, wait one second, reset gravity, then load. WaitForSeconds uses
	/// scaled time, so while paused at time scale 0 the load waits until unpause.
	/// </summary>
	private static IEnumerator LoadLevelCoroutine(int mylevel)
	{
		// iTween fade
		Fader.FadeOut();
		
		yield return new WaitForSeconds(1.0f);
		
		ResetGravity();
		
		Application.LoadLevel(mylevel);
	}
	
	private static IEnumerator LoadLevelCoroutine(string mylevel)
	{
		// iTween fade
		Fader.FadeOut();
		
		yield return new WaitForSeconds(1.0f);
		
		ResetGravity();
		
		Application.LoadLevel(mylevel);
	}
	
	private static IEnumerator ExitGameCoroutine()
	{
		// iTween fade
		Fader.FadeOut();

		yield return new WaitForSeconds(1.0f);
		
		Application.Quit();
	}
	
	
	#region Player platform checks
	
	public static bool IsMobilePlayer()
	{
		return (Application.platform == RuntimePlatform.IPhonePlayer ||
				Application.platform == RuntimePlatform.Android);
	}

	public static bool IsDesktopPlayer()
	{
		return (Application.platform == RuntimePlatform.OSXPlayer ||
				Application.platform == RuntimePlatform.WindowsPlayer ||
				Application.platform == RuntimePlatform.LinuxPlayer);
	}
	
	public static bool IsWebPlayer()
	{
		return (Application.platform == RuntimePlatform.FlashPlayer ||
			Application.platform == RuntimePlatform.WindowsWebPlayer ||
			Application.platform == RuntimePlatform.NaCl ||
			Application.platform == RuntimePlatform.OSXWebPlayer);
	}
	
	public static bool IsConsolePlayer()
	{
		return (Application.platform == RuntimePlatform.PS3 ||
				Application.platform == RuntimePlatform.WiiPlayer ||
				Application.platform == RuntimePlatform.XBOX360);
	}
	
	public static bool IsEditorPlayer()
	{
		return (Application.platform == RuntimePlatform.WindowsEditor ||
				Application.platform == RuntimePlatform.OSXEditor);
	}
	#endregion
	
}

/// <summary>
/// Fader puts its fade object on the Gui layer.
/// </summary>
static class Layers
{
	public static int Weapon = 8;
	public static int Gui = 9;
}

public static class Utility
{
	/// <summary>
	/// Convenience method for making visible using the active property, as this requires two calls its more effiecient to have a method for once call.
	/// </summary>
	/// <param name='obj'>
	/// The game object to make visible.
	/// </param>
	public static void Show(GameObject obj)
	{
		obj.active = true;
	}

	/// <summary>
	/// Convenience method for hiding using the active property, as this requires two calls its more effiecient to have a method for once call.
	/// </summary>
	/// <param name='obj'>
	/// The game object to hide.
	/// </param>
	public static void Hide(GameObject obj)
	{
		obj.active = false;
	}
	
	/// <summary>
	/// SetActiveRecursively changes the whole hierarchy, while Show and Hide set the flag on the
	/// object alone.
	/// </summary>
	public static void SetActive(GameObject obj)
	{
		obj.SetActiveRecursively(true);
	}
	
	public static void SetInactive(GameObject obj)
	{
		obj.SetActiveRecursively(false);
	}
	
	public static void ResetTransform(GameObject obj)
	{
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;	
	}
}
