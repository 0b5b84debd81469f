// Stand-in for the mobileIntegration phone plug-in (ads, analytics, Google Play Games, billing): keeps state and logs.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public static class mobileIntegration
{
	public static readonly string LEADERBOARD_ID_WARRIOR_ENDLESS = "leaderboard_warrior_endless";
	public static readonly string LEADERBOARD_ID_WIZARD_ENDLESS = "leaderboard_wizard_endless";
	public static readonly string LEADERBOARD_ID_WARRIOR_ADVENTURE = "leaderboard_warrior_adventure";
	public static readonly string LEADERBOARD_ID_WIZARD_ADVENTURE = "leaderboard_wizard_adventure";

	// settings of the stand-in: the local player
	public static string playerName;
	public static string avatarUrl;
	// only a test sets this: the store then completes purchases
	public static bool storePays;

	static bool lite;
	static string page;
	static bool signedIn;
	static Dictionary<string, int> best;
	static HashSet<string> images;
	static int responseState;
	static string sku;
	static bool paid;

	static mobileIntegration()
	{
		Reset();
	}

	public static void Reset()
	{
		playerName = "Local Player";
		avatarUrl = "http://games.example/avatar/local.png";
		storePays = false;
		lite = false;
		page = null;
		signedIn = false;
		best = new Dictionary<string, int>();
		images = new HashSet<string>();
		responseState = 1;
		sku = "";
		paid = false;
	}

	static void Log(string message)
	{
		Debug.Log("mobileIntegration: " + message);
	}

	public static void inicializar(bool isLite)
	{
		lite = isLite;
		Log("inicializar " + (lite ? "lite" : "full"));
	}

	public static void showAd()
	{
		Log("showAd");
	}

	public static void hideAd()
	{
		Log("hideAd");
	}

	public static void trackPageView(string name)
	{
		page = name;
		Log("trackPageView " + name);
	}

	public static void trackStop()
	{
		Log("trackStop " + page);
		page = null;
	}

	public static bool isLoggedGames()
	{
		return signedIn;
	}

	public static void signInGames()
	{
		signedIn = true;
		Log("signInGames " + playerName);
	}

	public static void signOutGames()
	{
		signedIn = false;
		Log("signOutGames");
	}

	public static void showAchievementsGames()
	{
		Log("showAchievementsGames");
	}

	public static void showLeaderboardsGames(string id)
	{
		int score;
		if (best.TryGetValue(id, out score))
			Log("showLeaderboardsGames " + id + ": " + playerName + " " + score);
		else
			Log("showLeaderboardsGames " + id + ": no scores");
	}

	public static string getLeaderboardMetaDataFriendsGame()
	{
		List<object> boards = new List<object>();
		foreach (string id in new string[] { LEADERBOARD_ID_WARRIOR_ENDLESS, LEADERBOARD_ID_WIZARD_ENDLESS, LEADERBOARD_ID_WARRIOR_ADVENTURE, LEADERBOARD_ID_WIZARD_ADVENTURE }) {
			int score;
			if (best.TryGetValue(id, out score))
				boards.Add(new { id = id, scores = new object[] { new { score = score, rank = 1, name = playerName, icon = avatarUrl } } });
		}
		return JsonSerializer.Serialize(boards);
	}

	public static void setRecordMobile(int campaign, int mode, int score)
	{
		string id = null;
		if (campaign == 1 && mode == 1) id = LEADERBOARD_ID_WARRIOR_ENDLESS;
		if (campaign == 2 && mode == 1) id = LEADERBOARD_ID_WIZARD_ENDLESS;
		if (campaign == 1 && mode == 2) id = LEADERBOARD_ID_WARRIOR_ADVENTURE;
		if (campaign == 2 && mode == 2) id = LEADERBOARD_ID_WIZARD_ADVENTURE;
		Log("setRecordMobile " + campaign + " " + mode + " " + score);
		if (id == null)
			return;
		bool lowest = id == LEADERBOARD_ID_WIZARD_ENDLESS;
		int old;
		if (!best.TryGetValue(id, out old) || (lowest ? score < old : score > old))
			best[id] = score;
	}

	public static void saveCloudDataGames()
	{
		Log("saveCloudDataGames");
	}

	public static string getShowNameGame()
	{
		return signedIn ? playerName : "";
	}

	public static string getAvatarUrlGame(bool hiRes)
	{
		return signedIn ? avatarUrl : "";
	}

	public static void fetchNewImageGame(string url)
	{
		if (url != null)
			images.Add(url);
	}

	public static bool isLoadedImageGame(string url)
	{
		return url != null && images.Contains(url);
	}

	public static Texture2D getLoadedImageGame(string url)
	{
		if (!isLoadedImageGame(url))
			return null;
		Texture2D texture = new Texture2D(64, 64);
		texture.name = url;
		return texture;
	}

	public static void startPurchaseInApp(string name)
	{
		sku = name;
		responseState = storePays ? 0 : 2;
		Log("startPurchaseInApp " + name + (storePays ? ": complete" : ": cancelled"));
	}

	public static int getResponseState()
	{
		return responseState;
	}

	public static void unityMessageRead()
	{
		responseState = 1;
	}

	public static string getSKU()
	{
		return sku;
	}

	public static void restorePurchases()
	{
		Log("restorePurchases: nothing to restore");
	}

	public static string initInapps(string products, string permanent)
	{
		Log("initInapps " + products + ": no prices");
		return "";
	}

	public static void SavePayStateOK()
	{
		paid = true;
		Log("SavePayStateOK");
	}

	public static bool getPayState()
	{
		return paid;
	}
}
