/// <summary>
/// Role dialog contract whose single method PlayDialog takes a float time.
/// </summary>
public interface IRoleDialog
{
	void PlayDialog(float time);
}
