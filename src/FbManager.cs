/*
 * Runs Facebook SDK tasks as a small state machine. Each Call method stores the target step in
 * dest, resets curr and calls CheckProcess. CheckProcess first initializes the SDK, logs in when
 * the step needs it, then starts the requested call. Each SDK callback writes lastResponse and
 * reenters CheckProcess, which sends a named result message to retObj once curr equals dest. Login
 * status is kept in PlayerPrefs, and score and photo results stay in static fields. Because curr,
 * dest and the parameters are static, a new Call replaces any task still in progress.
 */
using Facebook;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum FB_STAT
{
	/// <summary>
	/// Code compares these steps with &gt;= and &gt;, so the order of the members matters.
	/// </summary>
	NONE0, INIT1, LOGOUT2, LOGIN3, FEED4, APPREQ5, POSTSCORE6, GETSCORES7, GETPHOTO8,
}

public class FbManager : MonoBehaviour
{
	public static string lastResponse = string.Empty;

	/// <summary>
	/// OnGetScoresCalled replaces this with the parsed data list.
	/// </summary>
	public static List<object> fbFriends = new List<object>();
	private static FB_STAT curr = FB_STAT.NONE0;
	private static FB_STAT dest = FB_STAT.NONE0;
	
	/// <summary>
	/// These fields hold the first three entries of the scores response, filled in order. The
	/// photos for the same slots are set by UserImageRoutine.
	/// </summary>
	public static int score1 = 0;
	public static int score2 = 0;
	public static int score3 = 0;
	public static string user1;
	public static string user2;
	public static string user3;
	public static Sprite photo1;
	public static Sprite photo2;
	public static Sprite photo3;

	/// <summary>
	/// Receives the result messages, and each Call method replaces it.
	/// </summary>
	public static GameObject retObj;
	/// <summary>
	/// iParam1 carries a level, a score or a photo slot, and iParam2 carries the scores limit or
	/// the point of CallAppReq.
	/// </summary>
	private static int iParam1;
	private static int iParam2;
	
	void Awake()
	{
		retObj = gameObject;
		// A saved login makes the chain after FB.Init log in again, and if the SDK is already
		// initialized nothing is started here.
		if (GetFbStat() >= FB_STAT.LOGIN3)
			dest = FB_STAT.LOGIN3;
		else
			dest = FB_STAT.INIT1;
		
		// Check Js Bridge is Initialize
		if (! FB.IsInitialized) {
			curr = FB_STAT.INIT1;
			FB.Init(OnInitCalled, OnHideUnity, null);
		}
		Debug.Log("Facebook AppId: "+ FB.AppId);
	}
	
	// stat reading
	public static FB_STAT GetFbStat()
	{
		// Returns NONE0 when nothing has been stored yet.
		return (FB_STAT) PlayerPrefs.GetInt("StatFB",0);
	}
	private static void SetFbStat(FB_STAT stat)
	{
		// Only LOGIN3 or LOGOUT2 is ever stored: any step at or above LOGIN3 becomes LOGIN3, and
		// any lower one becomes LOGOUT2.
		if (stat >= FB_STAT.LOGIN3)
			stat = FB_STAT.LOGIN3;
		else
			stat = FB_STAT.LOGOUT2;
		
		PlayerPrefs.SetInt("StatFB",(int) stat);
	}

	private static void ReportResult(bool result)
	{
		if (lastResponse.Length > 0)
			Debug.Log ("<color=blue>FB Response: \n" + lastResponse + " </color>");
		// LOGOUT2, GETPHOTO8, INIT1 and NONE0 send nothing, so a failed init while dest is INIT1
		// reports to no receiver.
		switch(dest) {
		
		case FB_STAT.LOGOUT2:
			break;
		
		case FB_STAT.LOGIN3:
			retObj.SendMessage("OnFbLoginCB", result);
			break;
		
		case FB_STAT.FEED4:
			retObj.SendMessage("OnFbFeedCB", result);
			break;
		
		case FB_STAT.APPREQ5:
			retObj.SendMessage("OnFbReqAppCB", result);
			break;
		
		case FB_STAT.POSTSCORE6:
			retObj.SendMessage("OnFbPostScoreCB", result);
			break;
		
		case FB_STAT.GETSCORES7:
			retObj.SendMessage("OnFbGetScoresCB", result);
			break;
		
		case FB_STAT.GETPHOTO8: 
			break;
		}
	}
	
	// process facebook tasks
	private static void CheckProcess(bool result)
	{
		// Each branch below sets curr to the step it starts, and that step's callback reenters
		// here. For example, CallPostScore while logged out goes from NONE0 to LOGIN3 and then to
		// POSTSCORE6, and the post callback then finds curr equal to dest and reports.
		if (curr == dest) {
			ReportResult(result);
		} else if (FB.IsInitialized == false) {
			curr = FB_STAT.INIT1;
			FB.Init(OnInitCalled, OnHideUnity, null);
		} else if (FB.IsLoggedIn == false && dest > FB_STAT.FEED4) {
			curr = FB_STAT.LOGIN3;
			FB.Login("email,user_friends,publish_actions", OnLoginCalled);
		} else
		switch(dest) {
		case FB_STAT.LOGOUT2:
			curr = FB_STAT.LOGOUT2;
			SetFbStat(FB_STAT.LOGOUT2);
			// No callback is passed to Logout, so this step never reenters CheckProcess or
			// reports.
			FB.Logout();
			break;
		
		case FB_STAT.LOGIN3:
			curr = FB_STAT.LOGIN3;
			FB.Login("email,user_friends,publish_actions", OnLoginCalled);
			break;
		
		case FB_STAT.FEED4:
			curr = FB_STAT.FEED4;
			FB.Feed(
				toId: string.Empty,
				link: "https://www.facebook.com/examplegames",
				linkName: "I just jump over ["+iParam1+"] water falls. Can you beat it?",
				linkCaption: "Check this out.",
				linkDescription: "I've been playing the game \"Return of the Salmon\" these days. join me?", 
				picture: "https://files.example/share/salmon.png",
	      		mediaSource: string.Empty,
				actionName: string.Empty, actionLink: string.Empty,
	      		reference: string.Empty, properties: null,
	      		callback: OnFeedCalled);
			break;
		
		case FB_STAT.APPREQ5:
			curr = FB_STAT.APPREQ5;
     		FB.AppRequest(
		        message: "This game is so cool, Check this out!",
		        to: null,
		        filters: null,
		        excludeIds: null,
		        maxRecipients: null,
		        data: string.Empty,
		        title: "Play [Crank On] with me!",
		        callback: OnAppReqCalled
		        );
			break;
		
		case FB_STAT.POSTSCORE6:
			curr = FB_STAT.POSTSCORE6;
			Dictionary<string, string> score = new Dictionary<string, string>();
			score.Add("score",iParam1.ToString());
			FB.API ("/me/scores", Facebook.HttpMethod.POST, OnPostScoreCalled, score);
			break;
		
		case FB_STAT.GETSCORES7:
			curr = FB_STAT.GETSCORES7;
			// The user count is limited by iParam2, so a cnt of 3 ends the path in user.limit(3).
			FB.API (string.Format("/{0}/scores?fields=score,user.limit({1})", FB.AppId, iParam2), Facebook.HttpMethod.GET, OnGetScoresCalled);
			break;
		
		case FB_STAT.GETPHOTO8: 
			curr = FB_STAT.GETPHOTO8;
			// SendMessage reaches FbGetPhoto on a component of GameDirector, because starting a
			// coroutine needs an instance. The result comes back as OnFbGetPhotoCB rather than
			// through ReportResult.
			GameObject.Find ("GameDirector").SendMessage("FbGetPhoto", iParam1);
			break;
		}
	}

	private void FbGetPhoto(int number)
	{
		StartCoroutine("UserImageRoutine",number);
	}
	/// <summary>
	/// Slots 1 to 3 use the stored user id. An id shorter than two characters, any other slot, or a
	/// download error sends OnFbGetPhotoCB with no argument. A successful download stores a centred
	/// sprite at 50 pixels per unit and passes the slot number.
	/// </summary>
	IEnumerator UserImageRoutine(int number)
	{
		string userId;
		switch(number) {
		case 1:		userId = user1;	break;
		case 2:		userId = user2;	break;
		case 3:		userId = user3;	break;
		default: 	userId = string.Empty;		break;
		}
		if (userId.Length > 1) {
			WWW url = new WWW("https://graph.facebook.com/"+userId+"/picture?type=large");
			Debug.Log("User Image:"+userId);
		
			yield return url;
		    if (!string.IsNullOrEmpty(url.error)) {
		        Debug.Log(url.error);
		        
		        retObj.SendMessage("OnFbGetPhotoCB");
		    } else {
		        Sprite sprt = Sprite.Create(url.texture, new Rect(0,0,url.texture.width,url.texture.height), new Vector2(0.5f,0.5f), 50f);
				switch(number) {
			    case 1:	photo1 = sprt;	break;
			    case 2:	photo2 = sprt;	break;
				case 3:	photo3 = sprt;	break;
				}
		        retObj.SendMessage("OnFbGetPhotoCB",number);
		    }
		} else {
			retObj.SendMessage("OnFbGetPhotoCB");
		}
			
		yield return null;
	}

	public static void CallFBLogin(GameObject gmObj)
	{
		// curr is reset to NONE0 while dest is never NONE0, so CheckProcess always starts a step,
		// and the bool passed here is never reported.
		curr = FB_STAT.NONE0;
		dest = FB_STAT.LOGIN3;
		retObj = gmObj;
		iParam1 = 0;
		iParam2 = 0;
		CheckProcess(false);
	}
	
	public static void CallFBLogout(GameObject gmObj)
	{
		curr = FB_STAT.NONE0;
		dest = FB_STAT.LOGOUT2;
		retObj = gmObj;
		iParam1 = 0;
		iParam2 = 0;
		CheckProcess(true);
	}
	
	public static void CallFeed(GameObject gmObj, int level)
	{
		curr = FB_STAT.NONE0;
		dest = FB_STAT.FEED4;
		retObj = gmObj;
		iParam1 = level;
		iParam2 = 0;
		CheckProcess(false);
	}

	public static void CallAppReq(GameObject gmObj, int level, int point)
	{
		curr = FB_STAT.NONE0;
		dest = FB_STAT.APPREQ5;
		retObj = gmObj;
		iParam1 = level;
		iParam2 = point;
		CheckProcess(false);
	}
	
	public static void CallPostScore(GameObject gmObj, int point)
	{
		curr = FB_STAT.NONE0;
		dest = FB_STAT.POSTSCORE6;
		retObj = gmObj;
		iParam1 = point;
		iParam2 = 0;
		CheckProcess(false);
	}
	
	public static void CallGetScores(GameObject gmObj, int cnt)
	{
		curr = FB_STAT.NONE0;
		dest = FB_STAT.GETSCORES7;
		retObj = gmObj;
		iParam1 = 0;
		iParam2 = cnt;
		CheckProcess(false);
	}

	public static void CallUserPhoto(GameObject gmObj, int number)
	{
		curr = FB_STAT.NONE0;
		dest = FB_STAT.GETPHOTO8;
		retObj = gmObj;
		iParam1 = number;
		iParam2 = 0;
		CheckProcess(false);
	}
	
	
	// callbacks
	private static void OnInitCalled()
	{
		// A failed init reports false for the current dest, while success reenters CheckProcess to
		// go on to login or the task.
		if (FB.IsInitialized == false) {
			lastResponse = "Error Response:\nFB.Init failed.";
			ReportResult(false);
			return;
		}

		lastResponse = "Initialization was successful.";
		CheckProcess(true);
	}
	
	private static void OnHideUnity(bool isGameShown)
	{
		Debug.Log("Is game showing? " + isGameShown);
	}
	
	private static void OnLoginCalled(FBResult result)
	{
		if (result.Error != null) {
			lastResponse = "Error Response:\n" + result.Error;
			// Clearing the saved status makes the next Awake aim only at INIT1.
			SetFbStat(FB_STAT.LOGOUT2);
			ReportResult(false);
			return;
		}
		bool retStat = true;
		
		// Login
		if (! FB.IsLoggedIn) {
			lastResponse = "Login cancelled by Player.";
			SetFbStat(FB_STAT.LOGOUT2);
			retStat = false;
		} else {
			lastResponse = "Login was successful.";
			SetFbStat(FB_STAT.LOGIN3);
		}
		CheckProcess(retStat);
	}

	private static void OnFeedCalled(FBResult result)
	{
		if (result.Error != null) {
			lastResponse = "Error Response:\n" + result.Error;
			ReportResult(false);
			return;
		}
		
		bool retStat = true;
		lastResponse = "a Feed has been loaded.";
		// A cancelled dialog returns this exact text with no error and is reported as false.
		if (result.Text == "{\"cancelled\":true}") {
			retStat = false;
			lastResponse = "a Feed has been cancelled.";
		}
		CheckProcess(retStat);
	}

	private static void OnAppReqCalled(FBResult result)
	{
		if (result.Error != null) {
			lastResponse = "Error Response:\n" + result.Error;
			ReportResult(false);
			return;
		}
		
		lastResponse = "AppRequest has been loaded.";
		CheckProcess(true);
	}

	private static void OnPostScoreCalled(FBResult result)
	{
		if (result.Error != null) {
			lastResponse = "Error Response:\n" + result.Error;
			ReportResult(false);
			return;
		}
		
		lastResponse = "Posting score succeed.";
		CheckProcess(true);
	}
	
	private static void OnGetScoresCalled(FBResult result)
	{
		if (result.Error != null) {
			lastResponse = "Error Response:\n" + result.Error;
			ReportResult(false);
			return;
		}
		
		bool retStat = true;
		try {
	        Debug.Log(result.Text);
	        // Expects a data array whose entries hold an integer score, read as long, and a user
	        // object with an id. Any other shape throws and is reported as a failure.
	        Dictionary<string, object> ret = MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
	        object obj;
	        if (ret.TryGetValue("data", out obj))
	        {
				// The slots are cleared first, so with fewer than three entries the unused slots
				// keep an empty id and a zero score.
				user1 = string.Empty;
				user2 = string.Empty;
				user3 = string.Empty;
				score1 = 0;
				score2 = 0;
				score3 = 0;
				int cnt = 1;
	            fbFriends = (List<object>)obj;
	            foreach (object score in fbFriends)
	            {
	                Dictionary<string, object> data = score as Dictionary<string, object>;
	                int value = (int) (long)data["score"];
	                Dictionary<string, object> user = data["user"] as Dictionary<string, object>;
	                string id = user["id"] as string;
					switch(cnt) {
					// Each CallUserPhoto here sets dest to GETPHOTO8 and starts a download, so
					// three entries start three downloads in turn.
					case 1:	user1 = id;	score1 = value;	CallUserPhoto(retObj, 1);	break;
					case 2:	user2 = id;	score2 = value;	CallUserPhoto(retObj, 2);	break;
					case 3:	user3 = id;	score3 = value;	CallUserPhoto(retObj, 3);	break;
					}
					cnt++;
					if (cnt > 3)
						break;
	            }
	        }
	        lastResponse = "Getting sorees succeed.";
		} catch (System.Exception ex) {
			retStat = false;
			lastResponse = "Getting sorees failed." + ex.Message;
		}
		// The photo requests moved the state on; the scores are what is reported.
		curr = dest = FB_STAT.GETSCORES7;
		CheckProcess(retStat);
	}
}
