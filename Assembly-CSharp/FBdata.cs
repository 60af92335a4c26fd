/// <summary>
/// The signed-in Facebook user; empty until ClickToLogInNOut has read them.
/// </summary>
public class FBdata {
	public static string accessToken = string.Empty;
	public static string userId = string.Empty;
	public static string userName = string.Empty;
}
