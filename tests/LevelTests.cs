using UnityEngine;
using Xunit;

public class LevelTests
{
	[Fact]
	public void LevelStartSpawnsTheRunnerAtTheFirstRespawn()
	{
		var output = Play.Level(1, "wait 1", "screen");
		Assert.Contains("scene: Test_1", output);
		Assert.InRange(Play.Runner.transform.position.z, 0, 10);
		Assert.Equal(Play.Runner.transform, GameController.gameController.cam.target);
		Assert.Contains("label Hint:", output);
	}
}
