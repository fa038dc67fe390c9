/// <summary>
/// Something that stops and resumes with the game's pause.
/// </summary>
public interface IPausable {
	void Pause(bool pause);
}
