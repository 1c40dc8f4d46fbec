/// <summary>
/// Contract for an ad that reports readiness through IsReady and displays through Show.
/// </summary>
public interface Ad_Base_Interface
{
    void Show();
    bool IsReady();
}
