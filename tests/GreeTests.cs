using UnityEngine;
using Xunit;

public class GreeTests : GameTest {
	[Fact]
	public void AchievementCompletesOnceAndIsKeptInPrefs() {
		GREE gree = new GameObject("GREE").AddComponent<GREE>();
		Host.Step();
		Assert.False(gree.reportAchievementComplete(GREE.Achievements.FirstRun));
		Assert.True(gree.reportAchievementComplete(GREE.Achievements.FirstRun));
		Assert.Equal(100f, PlayerPrefs.GetFloat("10002526"));
	}
}
