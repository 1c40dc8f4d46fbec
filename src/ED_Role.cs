/// <summary>
/// Single-member enum whose only member, Roles, has the value 0.
/// </summary>
public enum ED_Role
{
	Roles
}
