// Stands in for the GREE SDK's achievements (Gree.Achievement): returns the achievements a test or the host adds; reports always succeed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Gree
{
	public class Achievement : IAchievement
	{
		// The achievements the service holds (none unless a test or the host adds some).
		public static readonly List<Achievement> held = new List<Achievement>();

		public string id { get; private set; }
		public double percentCompleted { get; set; }
		public Achievement(string id, double percentCompleted) { this.id = id; this.percentCompleted = percentCompleted; }

		public static void LoadAchievements(int startIndex, int count, Action<IAchievement[]> callback)
		{
			callback(held.Skip(startIndex - 1).Take(count).ToArray());
		}

		public void ReportProgress(Action<bool> callback)
		{
			Debug.Log("Gree achievement " + id + ": " + percentCompleted + "%");
			callback(true);
		}
	}
}
