/// <summary>
/// Skill contract with a usability check, a use action and a per-delta tick.
/// </summary>
public interface IHeroSkill
{
	void Use();

	void Tick(float delta);

	bool CanUse();
}
