/// <summary>
/// Placeholder for the pool type of GravityGun.particles; nothing uses it.
/// </summary>
public class ObjectPoolClass {
}
