// Small working replacement for the community Messenger script, written from this project's callers.
using System.Collections.Generic;

public delegate void Callback();
public delegate void Callback<T>(T arg1);

/// <summary>
/// Named events without an argument: Invoke calls every listener added under that name.
/// </summary>
public static class Messenger {
	static Dictionary<string, List<Callback>> listeners = new Dictionary<string, List<Callback>>();

	public static void AddListener(string eventType, Callback handler) {
		List<Callback> list;
		if (!listeners.TryGetValue(eventType, out list)) {
			list = new List<Callback>();
			listeners[eventType] = list;
		}
		list.Add(handler);
	}

	public static void RemoveListener(string eventType, Callback handler) {
		List<Callback> list;
		if (listeners.TryGetValue(eventType, out list))
			list.Remove(handler);
	}

	/// <summary>
	/// Calls a copy of the list, so a listener may remove itself; an event nobody listens to is no error.
	/// </summary>
	public static void Invoke(string eventType) {
		List<Callback> list;
		if (!listeners.TryGetValue(eventType, out list))
			return;
		foreach (Callback handler in list.ToArray())
			handler();
	}
}

/// <summary>
/// Named events with one argument of type T, kept apart from the events of other types.
/// </summary>
public static class Messenger<T> {
	static Dictionary<string, List<Callback<T>>> listeners = new Dictionary<string, List<Callback<T>>>();

	public static void AddListener(string eventType, Callback<T> handler) {
		List<Callback<T>> list;
		if (!listeners.TryGetValue(eventType, out list)) {
			list = new List<Callback<T>>();
			listeners[eventType] = list;
		}
		list.Add(handler);
	}

	public static void RemoveListener(string eventType, Callback<T> handler) {
		List<Callback<T>> list;
		if (listeners.TryGetValue(eventType, out list))
			list.Remove(handler);
	}

	public static void Invoke(string eventType, T arg1) {
		List<Callback<T>> list;
		if (!listeners.TryGetValue(eventType, out list))
			return;
		foreach (Callback<T> handler in list.ToArray())
			handler(arg1);
	}
}
