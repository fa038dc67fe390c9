/// <summary>
/// Something that can be switched on and off by message.
/// </summary>
public interface IEnable {
	void Enable();
	void Disable();
}
