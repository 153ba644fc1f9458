// Stand-in for the Facebook SDK (a sign-in service, not rebuilt): plain and in memory.
using System.Collections.Generic;
using Facebook;

namespace Facebook
{
	public enum HttpMethod
	{
		GET,
		POST,
		DELETE,
	}

	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isGameShown);
	public delegate void FacebookDelegate(FBResult result);
}

public class FBResult
{
	public string Error { get; internal set; }
	public string Text { get; internal set; }
}

public static class FB
{
	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }
	public static string AppId { get { return "100000000000001"; } }

	internal static void Reset()
	{
		IsInitialized = false;
		IsLoggedIn = false;
	}

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		IsInitialized = true;
		onInitComplete();
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
	}

	public static void Logout()
	{
	}

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
		string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "",
		Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
	{
	}

	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null,
		int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
	}
}
