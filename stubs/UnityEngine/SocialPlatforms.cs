// Stands in for the engine's UnityEngine.SocialPlatforms interfaces and enums (only the members GREE.cs uses).
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface IScore
	{
		string formattedValue { get; }
		int rank { get; }
		string userID { get; }
	}

	public interface IAchievement
	{
		string id { get; }
		double percentCompleted { get; set; }
		void ReportProgress(Action<bool> callback);
	}

	public interface ILeaderboard
	{
	}

	public enum UserScope { Global = 0, FriendsOnly = 1 }

	public enum TimeScope { Week = 1, AllTime = 2 }
}
