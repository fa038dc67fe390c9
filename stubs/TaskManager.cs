// Small working replacement for the community TaskManager script, written from this project's callers.
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines on one shared "TaskManager" object so they can be paused, resumed and stopped
/// from outside.
/// </summary>
public class TaskManager : MonoBehaviour {
	static TaskManager singleton;

	public class TaskState {
		public bool Running { get { return running; } }
		public bool Paused { get { return paused; } }

		public delegate void FinishedHandler(bool manual);
		public event FinishedHandler Finished;

		IEnumerator coroutine;
		bool running;
		bool paused;
		bool stopped;

		public TaskState(IEnumerator c) {
			coroutine = c;
		}

		public void Start() {
			running = true;
			GetManager().StartCoroutine(CallWrapper());
		}

		public void Stop() {
			stopped = true;
			running = false;
		}

		public void Pause() {
			paused = true;
		}

		public void Unpause() {
			paused = false;
		}

		/// <summary>
		/// Steps the coroutine by hand, passing on whatever it yields, and raises Finished once at the end.
		/// </summary>
		IEnumerator CallWrapper() {
			while (running) {
				if (paused)
					yield return null;
				else if (coroutine.MoveNext())
					yield return coroutine.Current;
				else
					running = false;
			}

			FinishedHandler handler = Finished;
			if (handler != null)
				handler(stopped);
		}
	}

	public static TaskState CreateTask(IEnumerator coroutine) {
		GetManager();
		return new TaskState(coroutine);
	}

	/// <summary>
	/// Unity's null check is also true for a destroyed object, so a destroyed manager is replaced.
	/// </summary>
	static TaskManager GetManager() {
		if (singleton == null) {
			GameObject go = new GameObject("TaskManager");
			singleton = go.AddComponent<TaskManager>();
		}
		return singleton;
	}
}
