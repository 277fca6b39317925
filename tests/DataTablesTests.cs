using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using data;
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

	[Fact]
	public void ReadScriptGivesOneLinePerCommandWithItsCondition()
	{
		// A talk, then money only when the money is at least 5000 (the condition line {6, ...}).
		int[][] script = EventData.ReadScript(" 1, 4 & 6,0,1,5000 && 0, 300, 3 &");
		Assert.Equal(new int[][] { new[] { 1, 4 }, new[] { 6, 0, 1, 5000 }, new[] { 0, 300, 3 } }, script);
		Assert.Empty(EventData.ReadScript(""));
	}
}
