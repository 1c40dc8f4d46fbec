/*
 * Notification outcomes numbered Success 0, Warning 1 and Error 2.
 */
namespace TapticPlugin
{
	public enum NotificationFeedback
	{
		Success,
		Warning,
		Error
	}
}
