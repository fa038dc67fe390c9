/*
 * Static helpers that play clips through a target's AudioSource, adding one when the target has
 * none, plus a hashtable variant with per-call options, stop and query helpers, and a global
 * volume. Most overloads end in Play, which either layers a one-shot over the current sound or
 * replaces the source's clip and restarts it.
 */
using UnityEngine;
using System.Collections;

public class Sound : Singleton<Sound> 
{
	public static float volume 
	{
		// This is the listener's master volume, so it scales all audio, not one source.
		get { return AudioListener.volume; }
		set { AudioListener.volume = value; }
	}
	
	#region Play procedures
	public static void PlaySound(GameObject target)
	{
		Play(GetAudio(target));
	}
	
	public static void PlaySound(GameObject target, AudioClip clip)
	{
		Play(GetAudio(target), clip, false);
	}
	
	public static void PlaySound(GameObject target, AudioClip clip, bool playOneShot)
	{
		Play(GetAudio(target), clip, playOneShot);
	}

	public static void PlaySound(GameObject target, AudioClip clip, float volume, bool playOneShot)
	{
		AudioSource audio = GetAudio(target);
		// Volume and pitch stay set on the source and apply to later plays on it, one-shots
		// included.
		audio.volume = volume;
		Play(audio, clip, playOneShot);
	}
	
	public static void PlaySound(GameObject target, AudioClip clip, float volume, float pitch, bool playOneShot)
	{
		AudioSource audio = GetAudio(target);
		audio.pitch = pitch;
		audio.volume = volume;
		Play(audio, clip, playOneShot);
	}
	
	/// <summary>
	/// Plays a sound using given options. Expects getting at least a "target" and a "clip" hash.
	/// Possible options are: clip <AudioClip>, target <Object>, oneshot <bool>, volume <float>, pitch <float>, loop <bool>, time <float>
	/// </summary>
	/// <param name='args'>
	/// Parameters for the hashtable.
	/// </param>
	public static void PlaySound(Hashtable args)
	{
		// A non-GameObject target entry makes the cast throw; a missing entry gives null, which
		// GetAudio cannot handle.
		AudioSource audio = GetAudio((GameObject)args["target"]);
		
		if(audio != null)
		{
			// skip only acts while the source is playing; without it, a playing source just gets
			// its clip replaced or a one-shot added.
			if(args.ContainsKey("skip") && audio.isPlaying)
			{
				if((bool)args["skip"])
				{
					// Als sound al afspeelt wordt de nieuwe create/target sound ge-skipped
					return;
				}
				else
				{
					// Nieuwe overschrijft huidige sound
					audio.Stop();
				}
			}
			
			AudioClip clip = (AudioClip)args["clip"];
			
			// In oneshot mode only volume is read, as the one-shot scale; pitch, loop and time are
			// ignored.
			if(args.ContainsKey("oneshot") && (bool)args["oneshot"])
			{
				if(args.ContainsKey("volume"))
				{
					// Values must be boxed exactly as float or bool; an int such as 1 instead of
					// 1f makes the unboxing cast throw.
					audio.PlayOneShot(clip, (float)args["volume"]);
				}
				else
				{
					audio.PlayOneShot(clip);
				}
			}
			else
			{
				if(args.ContainsKey("volume"))
				{
					audio.volume = (float)args["volume"];
				}
				
				if(args.ContainsKey("pitch"))
				{
					audio.pitch = (float)args["pitch"];
				}
				
				if(args.ContainsKey("loop"))
				{
					audio.loop = (bool)args["loop"];
				}
				
				if(args.ContainsKey("time"))
				{
					audio.time = (float)args["time"];
				}
				
				audio.clip = clip;
				audio.Play();
			}
		}
	}
	
	public static void StopSound(GameObject target)
	{
		if(target.audio != null && target.audio.isPlaying)
		{
			target.audio.Stop();
		}
	}
	
	/// <summary>
	/// Same pairing as Game.Hash: 4 arguments give 2 entries, an odd trailing argument is ignored.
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
	
	public static bool IsPlaying(GameObject target)
	{
		if(target.audio != null && target.audio.isPlaying)
		{
			return true;	
		}
		else
		{
			return false;	
		}
	}
	
	public static float GetSoundLength(GameObject target) 
	{
		// Returns the whole clip length, not the time remaining, and 0 when nothing is playing.
		if(target.audio != null && target.audio.isPlaying)
		{
			return target.audio.clip.length;
		}
		else
		{
			return 0f;
		}
	}
	

	
	public static void PlaySoundPitch(GameObject target, AudioClip clip, bool playOneShot, float pitch)
	{
		AudioSource audio = GetAudio(target);
		audio.pitch = pitch;
		Play(audio, clip, playOneShot);
	}
	
	static void Play(AudioSource audio)
	{
		if(audio.clip != null)
		{
			audio.Play();
		}
	}
	
	static void Play(AudioSource audio, AudioClip clip, bool playOneShot) 
	{
		if(playOneShot) 
		{
			audio.PlayOneShot(clip);
		}
		else 
		{
			audio.clip = clip;
			audio.Play();
		}
	}
	#endregion
	
	public static void FadeMusicOut()
	{
		AudioPlayer player = (AudioPlayer)FindObjectOfType(typeof(AudioPlayer));
		if(player != null)
		{	
			player.FadeMusicOut();
		}
	}
	
	/// <summary>
	/// Adding the component is a side effect, so every play call leaves an AudioSource on the
	/// target.
	/// </summary>
	private static AudioSource GetAudio(GameObject target)
	{
		AudioSource audio = target.audio;
		if(audio == null)
		{
			audio = target.AddComponent<AudioSource>();
		}
		
		return audio;	
	}
}
