// Stand-in for the Play Games service: achievements and a leaderboard kept in memory, each call logged.
using System.Collections.Generic;
using UnityEngine;

public class PlayGamesService
{
	readonly HashSet<string> achievements = new HashSet<string>();
	readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();

	public void UnlockAchievement(string id)
	{
		achievements.Add(id);
		Debug.Log("Play Games: achievement unlocked " + id);
	}

	// Keeps each player's best score; the rank is 1 + the number of players with a higher best.
	public GPScore SubmitScore(string playerId, long score)
	{
		long best;
		if (!bestScores.TryGetValue(playerId, out best) || score > best) best = score;
		bestScores[playerId] = best;
		int rank = 1;
		foreach (long other in bestScores.Values) if (other > best) rank++;
		Debug.Log("Play Games: score " + score + " submitted for " + playerId + ", rank " + rank);
		return new GPScore { rank = rank };
	}

	public void Reset()
	{
		achievements.Clear();
		bestScores.Clear();
		Debug.Log("Play Games: achievements and leaderboard reset");
	}
}
