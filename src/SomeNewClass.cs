/// <summary>
/// A pausable behaviour: pausing disables it, unpausing enables it again.
/// </summary>
public class SomeNewClass : UnityBehaviour, IPausable {
	public void Pause(bool pause) {
		enabled = !pause;
	}
}
