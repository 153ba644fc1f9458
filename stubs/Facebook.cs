// Stand-in for the Facebook SDK (a sign-in service, not rebuilt): plain and in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Facebook;

namespace Facebook
{
	public enum HttpMethod
	{
		GET,
		POST,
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

// One stand-in user logs in; the scores it posts are kept in memory and read back in the Graph
// API's JSON shape. Feed and AppRequest print what they send and are never cancelled.
public static class FB
{
	const string StandInUser = "10000000000002";
	static readonly Dictionary<string, int> scores = new Dictionary<string, int>();

	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }
	public static string AppId { get { return "100000000000001"; } }
	public static string UserId { get { return IsLoggedIn ? StandInUser : ""; } }

	internal static void Reset()
	{
		IsInitialized = false;
		IsLoggedIn = false;
		scores.Clear();
	}

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		UnityEngine.Host.Later(0.1f, () => {
			IsInitialized = true;
			onInitComplete();
		});
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		IsLoggedIn = true;
		Answer(callback, JsonSerializer.Serialize(new { is_logged_in = true, user_id = UserId }));
	}

	public static void Logout()
	{
		IsLoggedIn = false;
	}

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
		string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "",
		Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
	{
		Console.WriteLine("[fb feed] " + linkName);
		Answer(callback, JsonSerializer.Serialize(new { post_id = UserId + "_1", name = linkName, link }));
	}

	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null,
		int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		Console.WriteLine("[fb app request] " + message);
		Answer(callback, JsonSerializer.Serialize(new { request = "1", title, message }));
	}

	// POST /me/scores stores the user's score; GET /{app id}/scores?fields=score,user.limit(N) gives
	// the stored scores, highest first, at most N. Anything else is an error.
	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		Match get = Regex.Match(query, @"^/(\d+)/scores\?fields=score,user\.limit\((\d+)\)$");
		if (method == HttpMethod.POST && query == "/me/scores" && IsLoggedIn) {
			scores[UserId] = int.Parse(formData["score"]);
			Answer(callback, "true");
		} else if (method == HttpMethod.GET && get.Success && get.Groups[1].Value == AppId) {
			var data = scores.OrderByDescending(s => s.Value).Take(int.Parse(get.Groups[2].Value))
				.Select(s => new { score = s.Value, user = new { id = s.Key, name = "Stand-in Player" } });
			Answer(callback, JsonSerializer.Serialize(new { data }));
		} else if (callback != null) {
			callback(new FBResult { Error = "unsupported query: " + method + " " + query });
		}
	}

	static void Answer(FacebookDelegate callback, string text)
	{
		if (callback != null)
			callback(new FBResult { Text = text });
	}
}
