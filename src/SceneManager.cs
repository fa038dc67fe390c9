/*
 * While enabled, listens for the LoadLevel and ExitGame messages and handles them by loading the
 * named scene or quitting.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour
{
	#region Monobehaviour functions
	void OnEnable()
	{
		Messenger<string>.AddListener("LoadLevel", LoadLevel);
		Messenger.AddListener("ExitGame", ExitGame);
	}
	
	void OnDisable()
	{
		Messenger<string>.RemoveListener("LoadLevel", LoadLevel);
		Messenger.RemoveListener("ExitGame", ExitGame);
	}
	#endregion 
	
	#region Scene Manager functions
	void ExitGame() 
	{
		Application.Quit();
	}
	
	void LoadLevel(string name) 
	{
		// Only these two scene names get default gravity before loading; any other name keeps the
		// current gravity.
		if(name == "GravitronMainMenu" || name == "GravitronGameOver")
			Physics.gravity = Gravity.defaultGravity;
		
		Application.LoadLevel(name);
	}
	
	void LoadLevel(int index) 
	{
		// Index 1 or 2 resets gravity through Game; other indexes keep it.
		if(index == 1 || index == 2)
			Game.ResetGravity();
		
		Application.LoadLevel(index);
	}
	
	void LoadMainMenu() 
	{
		Debug.Log("main menu loading...");
		LoadLevel("GravitronMainMenu");
	}
	
	void RestartLevel() 
	{
		Game.RestartLevel();	
	}
	#endregion
}
