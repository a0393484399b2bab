// Stands in for the GREE SDK's leaderboard (Gree.Leaderboard, Gree.Score): one board holding the scores a test or the host adds, and the local user's best that a signed-in report keeps (a report signed out is refused).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace Gree
{
	public class Score : IScore
	{
		public long value { get; private set; }
		public string userID { get; private set; }
		public int rank { get; internal set; }
		// The number followed by a 7-character unit, the form GREE.cs strips.
		public string formattedValue { get { return value + " points"; } }
		public Score(string userID, long value) { this.userID = userID; this.value = value; }
	}

	public class Leaderboard : ILeaderboard
	{
		// The scores the service holds (none unless a test or the host adds some); ranked by value when loaded.
		public static readonly List<Score> held = new List<Score>();

		public IScore localUserScore { get; private set; }

		static Score[] Ranked()
		{
			Score[] all = held.OrderByDescending(s => s.value).ToArray();
			for (int i = 0; i < all.Length; i++) all[i].rank = i + 1;
			return all;
		}

		public static void LoadLeaderboards(int startIndex, int count, Action<ILeaderboard[]> callback)
		{
			callback(new ILeaderboard[] { new Leaderboard() }.Skip(startIndex - 1).Take(count).ToArray());
		}

		public void LoadScores(Action<bool> callback)
		{
			localUserScore = Authorizer.IsAuthorized() ? Ranked().FirstOrDefault(s => s.userID == User.LocalName) : null;
			callback(true);
		}

		/// <summary>Signed in: keeps the local user's best on the board and answers true; signed out: answers false.</summary>
		public static void ReportScore(string leaderboardId, long score, Action<bool> callback) {
			if (!Authorizer.IsAuthorized()) {
				callback(false);
				return;
			}
			Score mine = held.FirstOrDefault(s => s.userID == User.LocalName);
			if (mine == null || mine.value < score) {
				held.Remove(mine);
				held.Add(new Score(User.LocalName, score));
			}
			callback(true);
		}

		public static void LoadScores(string leaderboardId, UserScope userScope, TimeScope timeScope, int startIndex, int count, Action<IScore[]> callback)
		{
			callback(Ranked().Skip(startIndex - 1).Take(count).ToArray());
		}
	}
}
