/// <summary>
/// Holds static string keys for a store link, an image, win and loss messages, and a description.
/// </summary>
public static class ZaltevikConstants {

	/// <summary>
	/// VARIABLES
	/// </summary>
	public static string URL_FACEBOOK_IMAGE = "facebook_image";
	public static string URL_LINK_STORE = "store_link";

	public static string MESSAGE_WIN = "message_win";
	public static string MESSAGE_LOST = "message_lost";

	public static string DESCRIPTION = "description";
}
