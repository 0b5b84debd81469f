using UnityEngine;
using System.Runtime.InteropServices;  // needed for DLLImport functions
#if !UNITY_EDITOR && UNITY_IPHONE
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
#else
using UnityEngine.SocialPlatforms;
#endif

/// <summary>
/// server object to handle and maintain leaderboards and achievements
/// </summary>
public class GameCenter : MonoBehaviour
{
	#region Constants
	public const string kLBEndlessGood = @"com.melrotia.endlessgood";
	public const string kLBEndlessBad = @"com.melrotia.endlessbad";
	public const string kLBAdventureGood = @"com.melrotia.adventuregood";
	public const string kLBAdventureBad = @"com.melrotia.adventurebad";
	#endregion	
	
	#region Static Interface
	//call first
	public static void init()
	{
	#if !UNITY_EDITOR && UNITY_IPHONE
		if(!isGameCenterAPIAvailable())
			return;
		
		_initGameCenter();
	#endif
	}
	
	public static void uploadScore(int score, string type)
	{
	#if !UNITY_EDITOR && UNITY_IPHONE
		if(!isGameCenterAPIAvailable())
			return;
		
		_uploadScore(score, type);
	#endif
	}
	
	public static void showGCLeaderBoard(string type)
	{
	#if !UNITY_EDITOR && UNITY_IPHONE
		if(!isGameCenterAPIAvailable())
			return;
		
		_showGCLeaderBoard(type);
	#endif
	}
	
	public static void showAchievements()
	{
	#if !UNITY_EDITOR && UNITY_IPHONE
		if(!isGameCenterAPIAvailable())
			return;
		
		_showAchievements();
	#endif
	}
	
	public static void submitAchievement(string a_id, int percent, bool show)
	{
	#if !UNITY_EDITOR && UNITY_IPHONE
		if(!isGameCenterAPIAvailable())
			return;
		
		_submitAchievement(a_id, percent, (show ? 1 : 0));
	#endif
	}
	#endregion
	
	#region accessor functions
	//should be checked first
	public static string getLocalUserAlias()
	{
	#if !UNITY_EDITOR && UNITY_IPHONE
		if(!isGameCenterAPIAvailable())
			return string.Empty;
		
		return _getLocalUserAlias();
	#else
		return string.Empty;
	#endif
	}
	
	public static bool hasUserAuthenticated()
	{
	#if !UNITY_EDITOR && UNITY_IPHONE
		if(!isGameCenterAPIAvailable())
			return false;
		
		return _hasUserAuthenticated() != 0;
	#else
		return false;
	#endif
	}
	
	public static void submitAchievementsArray(string[] a_ids, int size, bool show)
	{
	#if !UNITY_EDITOR && UNITY_IPHONE
		if(!isGameCenterAPIAvailable())
			return;
		
		_submitAchievementsArray(a_ids, size, (show ? 1 : 0));
	#endif
	}
	
	public static void loadLeaderboard(string type)
	{
	#if !UNITY_EDITOR && UNITY_IPHONE
		if(!isGameCenterAPIAvailable())
			return;
		
		_loadLeaderboard(type);
	#endif
	}
	public static void getScores(byte[][] buffer, int size)
	{
	#if !UNITY_EDITOR && UNITY_IPHONE
		if(!isGameCenterAPIAvailable())
			return;	
		
		_getScores(buffer, size);
	#endif
	}
	public static void getAlias(byte[][] buffer, int size)
	{
	#if !UNITY_EDITOR && UNITY_IPHONE
		if(!isGameCenterAPIAvailable())
			return;
		
		_getAlias(buffer, size);
	#endif
	}
	public static bool hasLeaderBoardLoadedOK()
	{
	#if !UNITY_EDITOR && UNITY_IPHONE
		if(!isGameCenterAPIAvailable())
			return false;
		
		return _hasLeaderBoardLoadedOK() != 0;
	#else
		return false;
	#endif
	}
	public static void freeArray(byte[][] array)
	{
	#if !UNITY_EDITOR && UNITY_IPHONE
		if(!isGameCenterAPIAvailable())
			return;
		
		_freeArray(array);
	#endif		
	}
	#endregion
	

	#region Exposed Functions
#if !UNITY_EDITOR && UNITY_IPHONE
	
	
	[DllImport ("__Internal")]
	private static extern int _isGameCenterAPIAvailable();
	public static bool isGameCenterAPIAvailable()
	{
	    // Call plugin only when running on real device
	    if (Application.platform == RuntimePlatform.IPhonePlayer)
	    {
	        return (_isGameCenterAPIAvailable() != 0);   // plugin returns non zero value if true
	    }
		return false;
	}
	
	[DllImport ("__Internal")]
	private static extern void _initGameCenter();
	
	
	[DllImport ("__Internal")]
	private static extern void _uploadScore(int score, string type);
	
	
	[DllImport ("__Internal")]
	private static extern void _showGCLeaderBoard(string type);
	
	
	[DllImport ("__Internal")]
	private static extern void _showAchievements();
	
	
	//percent is of achievement, show determines whether gc alert should appear
	[DllImport ("__Internal")]
	private static extern void _submitAchievement(string a_id, int percent, int show);
	
	
	[DllImport ("__Internal")]
	private static extern string _getLocalUserAlias();
	
	
	[DllImport ("__Internal")]
	private static extern int _hasUserAuthenticated();
	
	
	[DllImport ("__Internal")]
	private static extern void _submitAchievementsArray(string[] a_ids, int size, int show);
	
	
	[DllImport ("__Internal")]
	private static extern void _loadLeaderboard(string type);
	
	
	[DllImport ("__Internal")]
	private static extern void _getScores(byte[][] buffer, int size);
	
	//get's alias of all leaderboard entries including self alias
	[DllImport ("__Internal")]
	private static extern void _getAlias(byte[][] buffer, int size);
	
	
	//used for testing if the leaderboard finished downloading okay or not
	[DllImport ("__Internal")]
	private static extern int _hasLeaderBoardLoadedOK();
	
	
	[DllImport ("__Internal")]
	private static extern void _freeArray(byte[][] array);
	
	
#endif
	#endregion
}
