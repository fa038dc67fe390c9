/// <summary>
/// Something that reacts when the gravity direction changes.
/// </summary>
public interface IGravityListener {
	void OnGravityChanged();
}
