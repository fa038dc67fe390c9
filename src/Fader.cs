using UnityEngine;

/// <summary>
/// The static calls share one iTween camera-fade object and two solid textures, all created on
/// demand.
/// </summary>
public class Fader : MonoBehaviour 
{
	static GameObject fader;
	
	static Texture black;
	static Texture white;
	
	// Fade camera from black->transparent
	public static void FadeIn() 
	{
		GetFader();
		
		// Resets the tint and the black texture so that a colour or texture left by FadeFromTo
		// does not carry into this fade.
		fader.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.0f);
		fader.guiTexture.texture = black;
		
		// Starts at full fade amount 1 and clears over one second.
		iTween.CameraFadeFrom(1.0f, 1.0f);
	}
	
	// Fade camera from transparent->black
	public static void FadeOut()
	{
		GetFader();
		
		fader.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.0f);
		fader.guiTexture.texture = black;
		
		// Fades to amount 0.5 over one second, not to full opacity.
		iTween.CameraFadeTo(0.5f, 1.0f);
	}
	
	// Fade camera from one colour to another
	public static void FadeFromTo(Color from, Color to, float time) 
	{
		GetFader();

		// The white texture lets the from and to tint colours show unchanged.
		fader.guiTexture.color = from;
		fader.guiTexture.texture  = white;
		
		iTween.ColorTo(fader, to, time);		
	}
	
	
	/// <summary>
	/// Unity's null check is also true for a destroyed object, so the fade object is recreated
	/// after a scene destroys it. It goes on the Gui layer.
	/// </summary>
	static void GetFader()
	{
		if(fader == null)
		{
			fader = iTween.CameraFadeAdd();
			fader.layer = Layers.Gui;
		}
		
		if(black == null)
			black = CameraTexture(Color.black);
		
		if(white == null)
			white = CameraTexture(Color.white);
	}
	
	
	public static void FadeIn(GameObject target) 
	{
		FadeIn(target, 1.0f);
	}
	
	/// <summary>
	/// Tweens the target's alpha to 0 while keeping its RGB. The FadeOut overloads tween alpha to 1
	/// instead.
	/// </summary>
	public static void FadeIn(GameObject target, float time) 
	{
		Color color = GetColor(target);
		color.a = 0.0f;
		
		iTween.ColorTo(target, color, time);
	}
	
	public void FadeIn(float time) 
	{
		FadeIn(gameObject, time);
	}
	

	public static void FadeOut(GameObject target)
	{
		FadeOut(target, 1.0f);
	}
	
	public static void FadeOut(GameObject target, float time)
	{
		Color color = GetColor(target);
		color.a = 1.0f;
		
		iTween.ColorTo(target, color, time);
	}
	
	public void FadeOut(float time) 
	{
		FadeOut(gameObject, time);
	}
	
	
	public static void FadeTo(GameObject target, Color color, float time) 
	{
		// Stops every running tween on the target first so the new colour tween is the only one
		// acting.
		if(iTween.Count(target) != 0)
		{
			iTween.Stop(target);
		}
		
		iTween.ColorTo(target, color, time);
	}
	
	static Color GetColor(GameObject target) 
	{
		Color color;
		
		// A GUITexture's colour takes priority over the renderer material's. With neither, the
		// colour is all zeros.
		if(target.guiTexture != null) 
			color = target.guiTexture.color;
		else if(target.renderer != null) 
			color = target.renderer.material.color;
		else 
			color = new Color();
		
		return color;
	}
	
	/// <summary>	
	/// Creates a texture with a certain colour, usefull when you need to provide a texture for iTween.CameraFadeAdd()
	/// as you can't provide a texture that is not null.
	/// </summary>
	/// <param name='color'>
	/// The Color for the texture to be.
	/// </param>
	public static Texture2D CameraTexture(Color color)
	{
		// SetPixels needs width times height colours, so this 2x2 texture takes exactly 4. Apply
		// uploads them.
		Texture2D temp = new Texture2D(2, 2, TextureFormat.ARGB32, false);
		Color[] colors = new Color[4];
		
		for(int i = 0; i < colors.Length; i++)
		{
			colors[i] = color;
		}
		
		temp.SetPixels(colors);
		temp.Apply();
		
		return temp;
	}
}
