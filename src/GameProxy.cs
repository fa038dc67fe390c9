/*
 * Forwards Save and Load messages received by this object to the static Game methods.
 */
using UnityEngine;

public class GameProxy : MonoBehaviour 
{
	void Save()
	{
		Game.Save();
	}

	void Load()
	{
		Game.Load();
	}
}
