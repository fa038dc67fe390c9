/// <summary>
/// Helpers for plain arrays. Add and Remove build a new array, so a loop over the old one goes on safely.
/// </summary>
public static class ArrayOps {
	public static int IndexOf<T>(T[] array, T item) {
		return System.Array.IndexOf(array, item);
	}

	public static bool Contains<T>(T[] array, T item) {
		return IndexOf(array, item) >= 0;
	}

	public static void Add<T>(ref T[] array, T item) {
		T[] result = new T[array.Length + 1];
		array.CopyTo(result, 0);
		result[array.Length] = item;
		array = result;
	}

	/// <summary>
	/// Removes the first occurrence only; an absent item leaves the array as it is.
	/// </summary>
	public static void Remove<T>(ref T[] array, T item) {
		int index = IndexOf(array, item);
		if (index < 0)
			return;
		T[] result = new T[array.Length - 1];
		System.Array.Copy(array, 0, result, 0, index);
		System.Array.Copy(array, index + 1, result, index, array.Length - index - 1);
		array = result;
	}
}
