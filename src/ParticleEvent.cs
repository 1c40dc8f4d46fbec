/// <summary>
/// Particle event kinds where None is 0 and so is the default value.
/// </summary>
public enum ParticleEvent
{
	None,
	Attack,
	UI
}
