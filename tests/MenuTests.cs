using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void StartSignsInAndLoadsTheMainMenu()
	{
		var output = Play.Start("wait 0.2", "screen");
		Assert.Contains("UID:76561190000000001", output);
		Assert.Contains("menu: MainMenu", output);
		Assert.Equal("english", Localization.language);
		Assert.Contains("Play audio: Track1", output);
	}
}
