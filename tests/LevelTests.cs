using UnityEngine;
using Xunit;

public class LevelTests
{
	[Fact]
	public void LevelStartSpawnsTheRunnerAtTheFirstRespawn()
	{
		var output = Play.Level(1, "wait 1", "screen");
		Assert.Contains("scene: Test_1", output);
		Assert.True(Play.Runner.transform.position.z < 2);
		Assert.Contains("label Hint:", output);
	}
}
