using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using data;
using kairo.unity.media;
using main;
using Xunit;

public class DataTablesTests
{
	/// <summary>The rows of a table in res/data: its lines but the '#' column line.</summary>
	private static int Rows(string table, [CallerFilePath] string self = "")
	{
		string file = Path.Combine(Path.GetDirectoryName(self), "..", "res", "data", table);
		return File.ReadAllLines(file).Count(l => l.Length > 0 && l[0] != '#');
	}

	[Fact]
	public void TheBootLoadsEveryTableAndOpensTheTitleMenu()
	{
		string output = Play.Run("wait 30\n");
		Assert.Contains("続きから\n最初から\n削除する\n", output.Replace("\r", ""));

		AppData apdat = AppData.GetInstance();
		Assert.Equal(Rows("character.txt"), apdat.characters_.Count(c => c != null));
		Assert.Equal(Rows("character.txt"), apdat.characterSource_.Length);
		Assert.Equal(Rows("chipmodel.txt"), apdat.chipModels_.Count(m => m != null));
		Assert.Equal(Rows("event.txt"), apdat.eventData_.Count(e => e != null));
		Assert.Equal(Rows("cooktype.txt"), apdat.cookTypeData_.Length);
		Assert.Equal(Rows("ingredient.txt"), apdat.ingredientData_.Length);
		Assert.Equal(Rows("item.txt"), apdat.itemData_.Length);
		Assert.Equal(Rows("contest.txt"), apdat.contestData_.Length);
		Assert.Equal(Rows("plan.txt"), apdat.planData_.Length);
		Assert.Equal(Rows("regularrecipe.txt"), apdat.regularRecipeData_.Length);
		Assert.Equal(Rows("ranking.txt"), apdat.rankingData_.Length);
		Assert.Equal(Rows("talk.txt"), AppData.talks_.Length);
		Assert.Equal(Rows("news.txt"), apdat.newsTexts_.Length);
		Assert.Equal(Rows("manual.txt"), apdat.manualTexts_.Length);
		Assert.Equal(apdat.planData_.Length, apdat.checkScriptData_.Sum(t => t.Length));
		Assert.NotEmpty(apdat.customers_);
		Assert.NotEmpty(apdat.startMap_);
	}

	/// <summary>From a new game: 最初から, the opening read, the main menu open.</summary>
	private const string OPENING = "wait 30\ndown\nselect\nwait 5\n" + "select\nwait 1\nselect\nwait 1\nselect\nwait 1\n"
		+ "select\nwait 1\nselect\nwait 1\nselect\nwait 1\nwait 10\nsoft2\nwait 2\n";

	/// <summary>The frames the host printed, each starting with its command.</summary>
	private static string[] Frames(string output)
	{
		return output.Replace("\r", "").Split("\n> ");
	}

	[Fact]
	public void BackingOutOfTheTitleMenuEndsTheProgram()
	{
		string[] frames = Frames(Play.Run("wait 30\nsoft2\nwait 5\n"));
		Assert.True(kairo.unity.form.IApplication.GetCurrentApp().terminated_);
		Assert.StartsWith("soft2", frames[frames.Length - 1]);
	}

	[Fact]
	public void TheSavedVolumesReachTheSoundPlayerAtTheStart()
	{
		Environment.SetEnvironmentVariable("GAME_SAVE_DIR", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
		SoundPlayer player = SoundPlayer.GetInstance();
		main.Main app = new main.Main();
		app.Create();
		Host.Command(app, "wait 3");
		AppData apdat = AppData.GetInstance();
		// A new system save starts audible, at settings the config window has.
		Assert.InRange(apdat.sysSave_.ints[3], 1, 5);
		Assert.InRange(apdat.sysSave_.ints[4], 1, 5);
		Assert.Equal(apdat.sysSave_.ints[3] * 51, player.GetVolume(0));
		Assert.Equal(apdat.sysSave_.ints[4] * 51, player.GetVolume(1));

		apdat.sysSave_.ints[3] = 1;
		apdat.sysSave_.ints[4] = 5;
		apdat.SaveSystem();
		player.SetVolume(0, 0);
		player.SetVolume(1, 0);
		app = new main.Main();
		app.Create();
		Host.Command(app, "wait 3");
		Assert.Equal(51, player.GetVolume(0));
		Assert.Equal(255, player.GetVolume(1));
	}

	[Fact]
	public void ARecipesWindowDrawsItsDishAndWhatFollowsIt()
	{
		// 料理 → the first recipe: the dish is drawn from its ingredients' paints, then the rest.
		string[] frames = Frames(Play.Run(OPENING + "down\nwait 1\nselect\nwait 3\nselect\nwait 3\n"));
		Assert.Contains("料理の選択", frames[frames.Length - 1]);
		Assert.Contains("決定ｷｰでｱｲﾃﾑを使う", frames[frames.Length - 1]);
	}

	[Fact]
	public void TheFirstOpeningOfTheBuildListTalksAboutBuilding()
	{
		// 建築: the build list opens with its talk.
		string[] frames = Frames(Play.Run(OPENING + "select\nwait 10\n"));
		Assert.Contains("会話ウィンドウ\n建てたい施設を選んで", frames[frames.Length - 1]);
	}

	[Fact]
	public void ReadScriptGivesOneLinePerCommandWithItsCondition()
	{
		// A talk, then money only when the money is at least 5000 (the condition line {6, ...}).
		int[][] script = EventData.ReadScript(" 1, 4 & 6,0,1,5000 && 0, 300, 3 &");
		Assert.Equal(new int[][] { new[] { 1, 4 }, new[] { 6, 0, 1, 5000 }, new[] { 0, 300, 3 } }, script);
		Assert.Empty(EventData.ReadScript(""));
	}
}
