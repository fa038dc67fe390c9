/*
 * Loads scenes by name, from direct calls or from the LoadLevel message it listens for while
 * enabled. Once a next-level label has been set, it draws that label in a box along the bottom of
 * the screen.
 */
using UnityEngine;

public class TempScript : MonoBehaviour 
{
	private bool show;
	private string level = string.Empty;
	
	#region Monobehaviour functions
	void OnEnable()
	{
		Messenger<string>.AddListener("LoadLevel", LoadLevel);
	}
	
	void OnDisable()
	{
		Messenger<string>.RemoveListener("LoadLevel", LoadLevel);
	}
	
	void OnGUI()
	{
		if(show)
		{
			GUI.Box(new Rect(10, Screen.height - 30, Screen.width-20, 20), level);
		}
	}
	#endregion
	
	#region Temp functions
	
	public void Print()
	{
		Debug.Log("Are you sure you want to exit?!");
	}
	
	public void LoadFirst()
	{
		Application.LoadLevel("Gravitron_01");
	}
	
	public void LoadSecond()
	{
		level = "Next level: Gravitron_02";
		// show is never cleared here, so once set the box is drawn for as long as this component
		// exists.
		show = true;
		Application.LoadLevel("Gravitron_02");
	}
	
	public void LoadThird()
	{
		level = "Next level: Gravitron_03";
		show = true;
		Application.LoadLevel("Gravitron_03");
	}
	
	public void GameOver()
	{
		// Gravity is set back to default before the game over scene loads.
		Physics.gravity = Gravity.defaultGravity;
		Application.LoadLevel("GravitronGameOver");
	}
	
	#endregion
	
	#region Communicator functions
	
	void LoadLevel(string name) 
	{
		Application.LoadLevel(name);
	}
	#endregion
}
