/*
 * Drives the menus from a fresh start through Play's command runner and checks the PlayerPrefs
 * values, OH state and printed screen each click leaves. Small helpers find named components in
 * the live scene, read a LockButton's lock and lit stars, and pull the track numbers out of
 * printed audio lines. Tests set PlayerPrefs after Play.Start but before the first wait, so the
 * values are in place when the loaded scene reads them. The slider, shop, bank and lock tests pin
 * down numeric mappings with worked values.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Gives the first component of type T whose GameObject has that name, or null. A null result
	/// is how the tests check that a button is not shown.
	/// </summary>
	static T Get<T>(string name) where T : Component { return Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name); }
	static bool Locked(string name) { return Get<LockButton>(name).locked; }
	/// <summary>
	/// Counts the stars showing star_1, which are the lit ones.
	/// </summary>
	static int Stars(string name) { return Get<LockButton>(name).starts.Count(s => s.spriteName == "star_1"); }
	static int[] Tracks(string output)
	{
		// "Play audio: Track" is 17 characters long, so the rest of each such line is the track
		// number.
		return output.Split('\n').Where(l => l.StartsWith("Play audio: Track")).Select(l => int.Parse(l.Substring(17).Trim())).ToArray();
	}

	[Fact]
	public void StartSignsInLoadsTheSavedValuesAndTheMainMenu()
	{
		// brazilian must map to the portuguese localization. The variable is cleared in finally.
		System.Environment.SetEnvironmentVariable("STEAM_LANGUAGE", "brazilian");
		try
		{
			Play.Start();
			PlayerPrefs.SetInt("_money", 42);
			PlayerPrefs.SetInt("_live", 3);
			PlayerPrefs.SetFloat("mouseSens", 2);
			var output = Play.Run("wait 0.2", "screen");
			// The UID is printed on sign-in.
			Assert.Contains("UID:76561190000000001", output);
			Assert.Contains("scene: MainMenu", output);
			Assert.Contains("label Gold: 42", output);
			Assert.Contains("label Lives: 3", output);
			Assert.Equal(2, OH.oh.mouseSens);
			Assert.Equal("portuguese", Localization.language);
			// Only track 1 starts in the first 0.2 s.
			Assert.Equal(new[] { 1 }, Tracks(output));
		}
		finally { System.Environment.SetEnvironmentVariable("STEAM_LANGUAGE", null); }
	}

	[Fact]
	public void MusicPlaysTheTracksInOrderWithSkipsUntilSwitchedOff()
	{
		// Track 1 lasts 3 s: no other track starts within 2.9 s, and exactly one starts in the
		// next 0.2 s.
		Assert.Equal(new[] { 1 }, Tracks(Play.Start("wait 2.9")));
		var second = Tracks(Play.Run("wait 0.2"));
		Assert.Single(second);
		var played = new[] { 1 }.Concat(second).Concat(Tracks(Play.Run("wait 200"))).ToArray();
		// Steps are taken mod 3 over tracks 1 to 3. Going from 3 to 1 gives (1 - 3 + 3) % 3 = 1,
		// from 1 to 3 gives 2, and a repeat gives 0. Every change must move one or two tracks on,
		// and both kinds occur in 200 s.
		var steps = played.Zip(played.Skip(1), (a, b) => (b - a + 3) % 3).ToArray();
		Assert.All(steps, s => Assert.InRange(s, 1, 2));
		Assert.Contains(1, steps);
		Assert.Contains(2, steps);
		// Each next track starts when the one before (3, 4 or 5 s long) ends.
		float before = played.Take(played.Length - 1).Sum(t => t + 2f) + 0.02f;
		Assert.InRange(Time.time, before, before + played.Last() + 2 + 0.02f * played.Length);

		Play.Run("click Options", "click Music");
		// Music off stops the source, plays nothing for 10 s and stores 0.
		Assert.False(OH.oh.GetComponent<AudioSource>().isPlaying);
		Assert.Empty(Tracks(Play.Run("wait 10")));
		Assert.Equal(0, PlayerPrefs.GetInt("music.value", 1));
	}

	[Fact]
	public void MainMenuShowsTheChosenCharacterOpensItsMenusAndQuits()
	{
		Play.Start();
		PlayerPrefs.SetInt("_model", 1);
		// A _model of 1 puts the NinjaAvatar on the stand.
		Assert.Contains("stand: NinjaAvatar(Clone)", Play.Run("wait 0.2", "screen"));
		foreach (var menu in new[] { "Play", "Options", "Shop" })
		{
			// Back from each of the three submenus returns to MainMenu.
			Assert.Contains("menu: " + menu + "Menu", Play.Run("click " + menu, "screen"));
			Assert.Contains("menu: MainMenu", Play.Run("click Back", "screen"));
		}
		Play.Run("click Quit");
		Assert.True(Host.quit);
	}

	[Fact]
	public void ShopBuysAndEquipsACharacterThatTheLevelSpawns()
	{
		Play.Start();
		PlayerPrefs.SetInt("_money", 150);
		// Right moves to the Ninja at 150, so Buy leaves 0 gold. Use equips it, and the next level
		// spawns a Ninja runner.
		var output = Play.Run("wait 0.2", "click Shop", "click Right", "click Buy", "click Use", "click Back", "screen");
		Assert.Contains("stand: NinjaAvatar(Clone)", output);
		Assert.Contains("label Gold: 0", output);
		Play.Run("click Play", "click Episode1", "click Round0", "wait 0.5");
		Assert.StartsWith("Ninja", Play.Runner.name);
	}

	[Fact]
	public void OptionsApplySaveLoadAndTurnTheCamera()
	{
		Play.Start();
		PlayerPrefs.SetFloat("mouseSens", 3);
		PlayerPrefs.SetInt("quality", 1);
		PlayerPrefs.SetInt("sound.value", 0);
		PlayerPrefs.SetInt("gfx.value", 0);
		var output = Play.Run("wait 0.2", "click Options", "screen");
		Assert.Equal(3, OH.oh.mouseSens);
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		Assert.Equal(0, AudioListener.volume);
		Assert.False(OH.oh.gfx);
		Assert.Contains("Graphics[off]", output);
		Assert.Contains("Sound[off]", output);
		// The slider fits sens = 1 + value × 5: a sensitivity of 3 shows at 0.4, and 0.6 sets 4.
		Assert.Equal(0.4, Get<UIScrollBar>("MouseSlider").value, 3);

		// Each click flips its setting and saves it.
		Play.Run("slide MouseSlider 0.6", "slide QualitySlider 0.8", "click FullScreen", "click Sound", "click Graphics");
		Assert.Equal(4, PlayerPrefs.GetFloat("mouseSens"), 3);
		Assert.Equal(4, QualitySettings.GetQualityLevel());
		Assert.Equal(4, PlayerPrefs.GetInt("quality"));
		Assert.True(Screen.fullScreen);
		Assert.Equal(1, PlayerPrefs.GetInt("fullscreen.value"));
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal(1, PlayerPrefs.GetInt("sound.value"));
		Assert.True(OH.oh.gfx);
		Assert.Equal(1, PlayerPrefs.GetInt("gfx.value"));

		Play.Run("click Back", "click Play", "click Episode1", "click Round0", "wait 0.5");
		var cam = GameController.gameController.cam;
		float y0 = cam.ScreenSpace().eulerAngles.y;
		Play.Run("axis Mouse X 1", "wait 0.2");
		// Wraps the yaw change into 0 to 360, so a turn across 0 degrees does not come out
		// negative.
		float turned = ((cam.ScreenSpace().eulerAngles.y - y0) % 360 + 360) % 360;
		// 0.2 s of axis 1 must turn mouseSens × 10 degrees, for example 40 at a sensitivity of 4.
		Assert.Equal(OH.oh.mouseSens, turned / 10, 2);
	}

	[Fact]
	public void PlayMenuOpensTheEpisodesReachedAndTheirLevelList()
	{
		Play.Start();
		// A levelDone of 20 opens Episode2, whose Round0 starts level 21, while Episode3 stays
		// locked.
		PlayerPrefs.SetInt("levelDone", 20);
		Play.Run("wait 0.2", "click Play");
		Assert.False(Locked("Episode2"));
		Assert.True(Locked("Episode3"));
		var output = Play.Run("click Episode2", "screen", "click Round0");
		Assert.Contains("menu: PlayLevelMenu", output);
		Assert.True(Locked("Round1"));
		Assert.Contains("startLevel level=21", output);
	}

	[Fact]
	public void LevelListShowsNumbersStarsAndLocksAndPlaysALevel()
	{
		Play.Start();
		PlayerPrefs.SetInt("levelDone", 1);
		PlayerPrefs.SetFloat("levelScore1", 1);
		var output = Play.Run("wait 0.2", "click Play", "click Episode1", "screen");
		// Each episode lists 20 Round buttons.
		Assert.Equal(20, Object.FindObjectsOfType<LockButton>().Count(l => l.name.StartsWith("Round")));
		Assert.Contains("label Number: 2", output);
		// A levelScore1 of 1 lights three stars. A levelDone of 1 opens Round1 (level 2) and
		// leaves Round2 locked.
		Assert.Equal(3, Stars("Round0"));
		Assert.False(Locked("Round1"));
		Assert.True(Locked("Round2"));
		Play.Run("click Round1", "wait 0.1");
		Assert.Equal("Test_2", Application.loadedLevelName);
	}

	[Fact]
	public void BankGivesPacksOnlyWhenPaid()
	{
		// Play.Start set Billing.paid to false, so these packs add nothing.
		Play.Start("wait 0.2", "click Bank", "click Gold500", "click Lives3");
		Assert.Equal(0, OH.oh.money);
		Assert.Equal(0, OH.oh.live);
		// Once paid, each pack adds its amount, and money is saved.
		Billing.paid = true;
		var output = Play.Run("click Gold500", "click Lives10", "screen");
		Assert.Equal(500, OH.oh.money);
		Assert.Equal(10, OH.oh.live);
		Assert.Equal(500, PlayerPrefs.GetInt("_money"));
		Assert.Contains("label Lives: 10", output);
	}

	[Fact]
	public void ShopWrapsBothWaysAndRefusesShortGold()
	{
		Play.Start();
		PlayerPrefs.SetInt("_money", 149);
		// Left from the first character wraps to the Ninja at 150, and Right wraps back.
		var output = Play.Run("wait 0.2", "click Shop", "click Left", "screen");
		Assert.Contains("stand: NinjaAvatar(Clone)", output);
		Assert.Contains("label Price: 150", output);
		Assert.Contains("stand: RunnerAvatar(Clone)", Play.Run("click Right", "screen"));

		// 149 is one short, so Buy changes nothing and Use stays hidden.
		Play.Run("click Left", "click Buy");
		Assert.Equal(149, OH.oh.money);
		Assert.False(OH.oh.HaveModel(1));
		Assert.Null(Get<UIButton>("Use"));

		// 200 - 150 = 50. Once the character is owned Buy is hidden, and once it is equipped Use
		// is hidden too.
		OH.oh.money = 200;
		Play.Run("click Buy");
		Assert.Equal(50, OH.oh.money);
		Assert.True(OH.oh.HaveModel(1));
		Assert.Null(Get<UIButton>("Buy"));
		Play.Run("click Use");
		Assert.Equal(1, OH.oh.playerModel);
		Assert.Null(Get<UIButton>("Use"));
	}

	[Fact]
	public void LevelAndEpisodeLocksFollowProgressAndScores()
	{
		Play.Start();
		PlayerPrefs.SetInt("levelDone", 19);
		Play.Run("wait 0.2", "click Play");
		// A levelDone of 19 keeps Episode2 locked.
		Assert.True(Locked("Episode2"));

		PlayerPrefs.SetInt("levelDone", 3);
		PlayerPrefs.SetFloat("levelScore1", 0.61f);
		PlayerPrefs.SetFloat("levelScore2", 0.6f);
		PlayerPrefs.SetFloat("levelScore3", 0.3f);
		Play.Run("click Episode1");
		// 0.61 and 1 give three stars, 0.6 gives two and 0.3 gives one.
		Assert.Equal(new[] { 3, 2, 1 }, new[] { Stars("Round0"), Stars("Round1"), Stars("Round2") });
		Assert.False(Locked("Round2"));
		// Round3 (level 4) is reached by a levelDone of 3 but stays locked while level 3 scores
		// 0.3, and clicking it starts nothing.
		Assert.True(Locked("Round3"));
		Assert.DoesNotContain("startLevel", Play.Run("click Round3"));

		PlayerPrefs.SetFloat("levelScore3", 0.7f);
		// Back and reopen rebuild the list from the new scores, so 0.7 opens Round3.
		Play.Run("click Back", "click Episode1");
		Assert.False(Locked("Round3"));
		// Round3 shows no stars because levelScore4 is unset.
		Assert.Equal(0, Stars("Round3"));
		PlayerPrefs.SetFloat("levelScore4", 1);
		Play.Run("click Back", "click Episode1");
		// Round4 stays locked despite its own score of 1, since levelDone is 3.
		Assert.True(Locked("Round4"));

		PlayerPrefs.SetInt("levelDone", 0);
		// playLevel itself refuses a level not yet reached. With a levelDone of 0, level 2 leaves
		// MainMenu loaded; with 1, it loads Test_2.
		OH.oh.playLevel(2);
		Play.Run("wait 0.1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		PlayerPrefs.SetInt("levelDone", 1);
		OH.oh.playLevel(2);
		Play.Run("wait 0.1");
		Assert.Equal("Test_2", Application.loadedLevelName);
	}

	[Fact]
	public void OptionsSlidersMapToSensitivityAndQualitySteps()
	{
		Play.Start("wait 0.2", "click Options");
		// Defaults: the mouse slider is at 0 (a sensitivity of 1) and the quality slider at 0.6.
		Assert.Equal(0, Get<UIScrollBar>("MouseSlider").value, 3);
		Assert.Equal(0.6, Get<UIScrollBar>("QualitySlider").value, 3);
		Play.Run("slide MouseSlider 1");
		Assert.Equal(1 + OH.oh.mouseSensMax, OH.oh.mouseSens, 3);
		Play.Run("slide MouseSlider 0");
		Assert.Equal(1, OH.oh.mouseSens, 3);
		// Slider 1 picks quality 5, printed as Fantastic. 0.19 still gives level 1 rather than 0,
		// and that level is saved.
		Assert.Contains("Fantastic", Play.Run("slide QualitySlider 1"));
		Assert.Equal(5, QualitySettings.GetQualityLevel());
		Play.Run("slide QualitySlider 0.19");
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		Assert.Equal(1, PlayerPrefs.GetInt("quality"));
	}

	[Fact]
	public void MenuStackGoesBackOneAtATimeAndQuitsOnlyAtTheRoot()
	{
		var output = Play.Start("wait 0.2", "click Play", "click Episode1", "click Quit", "screen");
		// Quit exists only on MainMenu. Clicking it deeper prints a miss and does not quit.
		Assert.Contains("Nothing to click named Quit", output);
		Assert.False(Host.quit);
		Assert.Contains("menu: PlayLevelMenu", output);
		// Each Back pops one menu. At the root, Back is gone and Quit is back.
		Assert.Contains("menu: PlayMenu", Play.Run("click Back", "screen"));
		Assert.Null(Get<UIButton>("Quit"));
		Assert.Contains("menu: MainMenu", Play.Run("click Back", "screen"));
		Assert.Null(Get<UIButton>("Back"));
		Assert.NotNull(Get<UIButton>("Quit"));
	}
}
