using UnityEngine;

public class ScreenFader : MonoBehaviour
{
	public float TimeToFade = 1f;
	
	// Target  colour to fade into (black by default)
	private Color targetColor = Color.black;
	// Flag wether the fade in progress
	private bool fading;
	// Current time passed since the start of the fade action
	private float timeLeft;

	// Update is called once per frame
	void Update () 
	{
		// Keypad 4 starts FadeIn and Keypad 6 starts FadeOut.
		if(Input.GetKeyUp(KeyCode.Keypad4))
		{
			FadeIn();
		}
		else if(Input.GetKeyUp(KeyCode.Keypad6))
		{
			FadeOut();
		}
		
		// Lerp the colour of the texture between itself and the targetColour.
		if(timeLeft >= TimeToFade)
			fading = false;
		
		// The fade stops once timeLeft reaches TimeToFade. Each frame lerps from the current
		// colour, so the fade eases out.
		if(fading)
		{
			guiTexture.color = Color.Lerp(guiTexture.color, targetColor, timeLeft / TimeToFade);
			timeLeft += Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Keeps the current RGB and targets alpha 0.6. FadeOut targets alpha 0.
	/// </summary>
	void FadeIn()
	{
		timeLeft = 0f;
		targetColor = guiTexture.color;
		targetColor.a = 0.6f;
		
		fading = true;
	}
	
	void FadeOut()
	{
		timeLeft = 0f;
		targetColor = guiTexture.color;
		targetColor.a = 0f;
		
		fading = true;
	}
}
