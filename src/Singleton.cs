/*
 * Generic accessor that returns a scene component of type T, adding one to an object named
 * SystemObject when none exists and creating that object if needed.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T instance;
	public static T Instance
	{
		get
		{
			// The scene is searched on every get; the static field only holds the last result and
			// is never read back as a cache.
			instance = (T)FindObjectOfType(typeof(T));
			if (instance == null)
			{
				GameObject findObj = GameObject.Find("SystemObject");
				if(findObj == null)
				{
					findObj = new GameObject("SystemObject");
				}
				instance = findObj.AddComponent<T>();
			}
			return instance;
		}
	}
	
	void OnApplicationQuit() 
	{ 
		instance = null;
	}
}
