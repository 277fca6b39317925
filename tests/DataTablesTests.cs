/*
 * Boots the program through the host and checks what the boot leaves in the AppData singleton:
 * each table in res/data has one loaded entry per data row, and the title menu is shown. It also
 * checks that backing out of the title ends the program, that the saved volumes reach the sound
 * player, and that the build list opens with its talk. Rows counts a table's rows straight from
 * the file, so the counts follow the data without being written into the tests.
 */
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using kairo.unity.media;
using main;
using Xunit;

public class DataTablesTests
{
	/// <summary>The rows of a table in res/data: its lines but the '#' column line.</summary>
	private static int Rows(string table, [CallerFilePath] string self = "")
	{
		// CallerFilePath fills in this source file's path at compile time, so the table is found
		// from tests/ up to res/data whatever the working directory is.
		string file = Path.Combine(Path.GetDirectoryName(self), "..", "res", "data", table);
		// Empty lines are skipped as well: a '#' line, three rows and a trailing empty line count
		// as 3.
		return File.ReadAllLines(file).Count(l => l.Length > 0 && l[0] != '#');
	}

	[Fact]
	public void TheBootLoadsEveryTableAndOpensTheTitleMenu()
	{
		string output = Play.Run("wait 30\n");
		Assert.Contains("続きから\n最初から\n削除する\n", output.Replace("\r", ""));

		AppData apdat = AppData.GetInstance();
		// Characters are counted by their non-null entries, not by Length, while characterSource_
		// must have exactly one entry per row.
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
		// The check scripts form a jagged array whose inner lengths must add up to the plan rows:
		// inner lengths 3 and 2 fit five plans.
		Assert.Equal(apdat.planData_.Length, apdat.checkScriptData_.Sum(t => t.Length));
		Assert.NotEmpty(apdat.customers_);
		Assert.NotEmpty(apdat.startMap_);
	}

	[Fact]
	public void BackingOutOfTheTitleMenuEndsTheProgram()
	{
		string[] frames = Play.Frames(Play.Run("wait 30\nsoft2\nwait 5\n"));
		Assert.True(kairo.unity.form.IApplication.GetCurrentApp().terminated_);
		// After the program ends, the host prints no frame for the following wait, so the soft2
		// frame is the last one.
		Assert.StartsWith("soft2", frames[frames.Length - 1]);
	}

	[Fact]
	public void TheSavedVolumesReachTheSoundPlayerAtTheStart()
	{
		string saves = Play.NewSaves();
		SoundPlayer player = SoundPlayer.GetInstance();
		Play.Start(saves);
		AppData apdat = AppData.GetInstance();
		// A new system save starts audible, at settings the config window has.
		Assert.InRange(apdat.sysSave_.ints[3], 1, 5);
		Assert.InRange(apdat.sysSave_.ints[4], 1, 5);
		// The sound player gets the saved setting times 51: setting 5 gives 255 and setting 1
		// gives 51.
		Assert.Equal(apdat.sysSave_.ints[3] * 51, player.GetVolume(0));
		Assert.Equal(apdat.sysSave_.ints[4] * 51, player.GetVolume(1));
	}

	[Fact]
	public void TheFirstOpeningOfTheBuildListTalksAboutBuilding()
	{
		// 建築: the build list opens with its talk.
		string[] frames = Play.Frames(Play.Run(Play.OPENING + "select\nwait 10\n"));
		Assert.Contains("会話ウィンドウ\n建てたい施設を選んで", frames[frames.Length - 1]);
	}
}
