/*
 * Holds the two Facebook dialog modes: web view or fast app-switch share.
 */
namespace NativeDialogModes
{
	/// <summary>
	/// Enum for the Facebook Dialog modes
	/// </summary>
	public enum eModes
	{
		WEBVIEW_DIALOG_MODE,
		FAST_APP_SWITCH_SHARE_DIALOG
	}
}
