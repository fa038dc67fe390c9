/*
 * Keyboard and mouse test harness for the WeaponAnimation on the same object. Start fetches that
 * component and sets it idle, then each frame maps key presses and releases to its show, hide and
 * fire calls and adjusts a speed multiplier.
 */
using UnityEngine;

public class AnimationTest : MonoBehaviour 
{
	public WeaponAnimation target;
	
	private bool isRunning = false;
	private bool isCrouching = false;
	private bool hidden = false;
	
	public float fireWeight = 0.9f;
	public float fireBlend = 0.1f;
	public float runWeight = 0.5f;
	public float runBlend = 0.25f;
	
	[SerializeField]
	private float currentSpeed = 0.1f;
	private float speedModifier = 1f;
	private float movementModifier = 0.1f;
	
	// Use this for initialization
	void Start () 
	{
		target = GetComponent<WeaponAnimation>();
		target.Idle();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Left Shift and Left Control both write speedModifier, so releasing either one sets it
		// back to 1 even while the other key is still held.
		if (Input.GetKeyDown(KeyCode.LeftShift))
		{
			isRunning = true;
			speedModifier = 2f;
		}
		
		if (Input.GetKeyUp(KeyCode.LeftShift))
		{
			isRunning = false;
			speedModifier = 1f;
		}
		
		
		if (Input.GetKeyDown(KeyCode.LeftControl)) 
		{
			speedModifier = 0.5f;
		}
		
		if (Input.GetKeyUp(KeyCode.LeftControl))
		{
			speedModifier = 1f;
		}
		
		if(Input.GetKeyDown(KeyCode.UpArrow)) 
		{
			target.ShowNow();
		}
		
		if(Input.GetKeyUp(KeyCode.UpArrow)) 
		{
			target.HideNow();
		}
		
		if(Input.GetKeyDown(KeyCode.J)) 
		{
			target.ShowNow();
		}
		
		if(Input.GetKeyDown(KeyCode.K)) 
		{
			target.HideNow();
		}
		
		if(Input.GetKeyDown(KeyCode.H)) 
		{
			// H toggles the hidden flag, which also blocks the mouse fire check below; the up
			// arrow and J/K paths call ShowNow and HideNow without touching this flag.
			hidden = !hidden;
			
			if(hidden)
			{
				target.Hide();
			}
			else
			{
				target.Show();
			}
		}
		
		if(Input.GetMouseButtonDown(0) && !hidden)
		{
			target.Fire();
		}
	}
	
	void UpdateAnimation()
	{
	}
}
