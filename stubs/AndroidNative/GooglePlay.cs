// Stands in for the Android Native plugin's Google Play sign-in and leaderboards: local state only.
using System.Collections.Generic;
using UnityEngine;

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	public static GPConnectionState state { get; private set; }

	public void connect()
	{
		state = GPConnectionState.STATE_CONNECTED;
		Debug.Log("GooglePlay: sign in");
	}

	public void disconnect()
	{
		state = GPConnectionState.STATE_DISCONNECTED;
		Debug.Log("GooglePlay: sign out");
	}
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	// Best score per leaderboard, as the service keeps it.
	readonly Dictionary<string, long> scores_ = new Dictionary<string, long>();

	public void SubmitScore(string leaderboardName, long score)
	{
		if (!scores_.TryGetValue(leaderboardName, out long best) || score > best)
			scores_[leaderboardName] = score;
		Debug.Log("GooglePlay: submit " + score + " to " + leaderboardName);
	}

	public void ShowLeaderBoardById(string leaderboardId)
	{
		Debug.Log("GooglePlay: leaderboard " + leaderboardId + ": " + (scores_.TryGetValue(leaderboardId, out long best) ? "best " + best : "no scores"));
	}
}
