/*
 * Tests that drive the shared game state from AppData.GetInstance(), either directly through its
 * methods or through Play's scripted host commands. They check a save and load round trip, script
 * conditions and money, event bookkeeping and ordering, a cook's training, the shop information
 * screen and hiring a cook. The private helpers turn parts of the state into strings, so state
 * before a save and after a load can be compared with Assert.Equal. Tests that replace event 3's
 * script put it back in a finally block, because the event object stays reachable through the
 * singleton after the test ends.
 */
using System;
using System.Linq;
using data;
using form;
using game;
using main;
using Xunit;

public class AppDataTests
{
	/// <summary>The date and money of the game in play, as the top bar shows them.</summary>
	private static string DateAndMoney(AppData apdat)
	{
		// lngs[0] is the money (a new game starts it at START_MONEY). The four ints are joined
		// with slashes, so a change in any of them changes the string.
		return apdat.save_.ints[1] + "/" + apdat.save_.ints[2] + "/" + apdat.save_.ints[3] + "/" + apdat.save_.ints[4] + " " + apdat.save_.lngs[0];
	}

	private static string Map(AppData apdat)
	{
		// Reads the FastVector's storage directly but takes only the first elementCount slots,
		// since slots past the count may still hold old elements. Each building is written as
		// model id @ x:y, so both order and position count.
		return string.Join(",", Enumerable.Range(0, apdat.map_.buildings_.elementCount)
			.Select(i => (Building)apdat.map_.buildings_.elementData[i])
			.Select(b => b.model_.id_ + "@" + b.mapchip_.xi_ + ":" + b.mapchip_.yi_));
	}

	private static string Staff(AppData apdat)
	{
		return string.Join(",", Enumerable.Range(0, apdat.staves_.elementCount).Select(i => ((Character)apdat.staves_.elementData[i]).id_));
	}

	private static string Recipes(AppData apdat)
	{
		// recipes_ holds several FastVectors, and SelectMany walks them in order. Id, name and
		// price are run together because the string is only compared for equality.
		return string.Join(",", apdat.recipes_.SelectMany(list => Enumerable.Range(0, list.elementCount)
			.Select(i => (Recipe)list.elementData[i]).Select(r => r.id_ + r.name_ + r.GetPrice())));
	}

	[Fact]
	public void ANewGameSavedAndLoadedComesBackTheSame()
	{
		// Runs the host for a few frames before the shared AppData is used; the other NewGame
		// tests start the same way.
		Play.Run("wait 3\n");
		AppData apdat = AppData.GetInstance();
		apdat.NewGame();
		Assert.Equal(AppData.START_MONEY, apdat.save_.lngs[0]);
		Assert.Same(apdat.frmGame_, form.FormManager.GetInstance().GetForm(0));
		// Moving ints[4] and the money away from a fresh game's values lets the NotEqual after the
		// second NewGame show a reset, and the Equal after LoadGame show that the load restored
		// them.
		apdat.save_.ints[4] += 5000;
		apdat.AddMoney(1234);
		string date = DateAndMoney(apdat), map = Map(apdat), staff = Staff(apdat), recipes = Recipes(apdat);
		Assert.NotEmpty(map);
		Assert.NotEmpty(staff);
		Assert.NotEmpty(recipes);
		// SaveGame writes to currentSaveSlot_, so it is set to 0 to match the LoadGame(0, ...)
		// below.
		apdat.currentSaveSlot_ = 0;
		apdat.SaveGame(false);

		apdat.NewGame();
		Assert.NotEqual(date, DateAndMoney(apdat));
		apdat.LoadGame(0, false);
		Assert.Equal(date, DateAndMoney(apdat));
		Assert.Equal(map, Map(apdat));
		Assert.Equal(staff, Staff(apdat));
		Assert.Equal(recipes, Recipes(apdat));
		// The load keeps frmGame_ as the first form of the form manager, the same object as
		// before.
		Assert.Same(apdat.frmGame_, form.FormManager.GetInstance().GetForm(0));
	}

	[Fact]
	public void ANewGamesSeatsHaveTheLevelTheirSurroundingsGive()
	{
		Play.Run("wait 3\n");
		AppData apdat = AppData.GetInstance();
		apdat.NewGame();
		Building[] seats = apdat.map_.modelTypeTable_[3].elementData.Take(apdat.map_.modelTypeTable_[3].elementCount).Cast<Building>().ToArray();

		// Without this check, seats that all had level 0 would pass the All check below whenever
		// GetChairLevel also gave 0.
		Assert.Contains(seats, seat => seat.chairLevel_ > 0);
		Assert.All(seats, seat => Assert.Equal(apdat.GetChairLevel(seat), seat.chairLevel_));
	}

	[Fact]
	public void ALineUnderAFailingConditionIsSkippedAndMoneyIsAdded()
	{
		Play.Run("wait 3\n");
		AppData apdat = AppData.GetInstance();
		apdat.NewGame();
		long money = apdat.save_.lngs[0];
		// Kind 0 never holds; {1, 0} is its negation, which always does.
		apdat.ExecuteScript(new int[][] { new[] { AppData.SCRIPT_IF, 0, 0 }, new[] { AppData.SCRIPT_MONEY, 500 }, new[] { AppData.SCRIPT_COIN, 3 } }, true);
		// The failing IF skips only the MONEY line under it. The COIN line still runs and sets
		// ints[45] to 3.
		Assert.Equal(money, apdat.save_.lngs[0]);
		Assert.Equal(3, apdat.save_.ints[45]);
		apdat.ExecuteScript(new int[][] { new[] { AppData.SCRIPT_IF, 1, 0 }, new[] { AppData.SCRIPT_MONEY, 500 } }, true);
		Assert.Equal(money + 500, apdat.save_.lngs[0]);
		// The one-line overload adds 300 here, taking the total from money + 500 to money + 800.
		apdat.ExecuteScript(new[] { AppData.SCRIPT_MONEYS, 200, 3, 100, 4 }, false, null, null);
		Assert.Equal(money + 800, apdat.save_.lngs[0]);
	}

	[Fact]
	public void AnEventCountsAsRunAndItsTalkWaitsForTheRestOfTheScript()
	{
		Play.Run("wait 3\n");
		AppData apdat = AppData.GetInstance();
		apdat.NewGame();
		// Event 3 made to talk, then pay: the money comes once the talk is closed.
		EventData ev = apdat.eventData_[3];
		int[][] script = ev.execsScript_;
		ev.execsScript_ = new int[][] { new[] { AppData.SCRIPT_TALK, 0 }, new[] { AppData.SCRIPT_MONEY, 700 } };
		try
		{
			// The opening's windows closed first.
			form.FormManager forms = form.FormManager.GetInstance();
			// Pops at most 50 forms, so the loop ends even if frmGame_ never reaches the top.
			for (int i = 0; i < 50 && forms.GetTopForm() != apdat.frmGame_; i++)
			{
				forms.Pop(forms.GetTopForm());
			}
			long money = apdat.save_.lngs[0];
			Assert.False(apdat.CheckAlreadyEvent(3));
			apdat.ExecEvent(3);
			Assert.True(apdat.CheckAlreadyEvent(3));
			// The event is marked as run at once, but the MONEY line waits: the money changes only
			// when the talk form is popped.
			Assert.Equal(money, apdat.save_.lngs[0]);
			forms.Pop(forms.GetTopForm());
			Assert.Equal(money + 700, apdat.save_.lngs[0]);
		}
		finally
		{
			ev.execsScript_ = script;
		}
	}

	[Fact]
	public void TheWindowsOfEventsRunTogetherShowInTheOrderTheyRan()
	{
		main.Main app = Play.NewShop();
		AppData apdat = AppData.GetInstance();
		// A contest won: the win and its prize, then the talk of the bonus.
		apdat.ExecEvent(160, "町内すし大会\t" + form.MyFormBase.YEN(30000), new int[] { 30000, 6 });
		apdat.ExecEvent(248);

		Assert.Contains("町内すし大会で優勝だ", Play.Run(app, "wait 60"));
		string next = "";
		// Presses select up to 10 times until the second event's talk shows.
		for (int i = 0; i < 10 && !next.Contains("優勝の副賞"); i++)
		{
			next = Play.Run(app, "select", "wait 60");
		}
		Assert.Contains("優勝の副賞", next);
	}

	[Fact]
	public void ACookSentToTrainingComesBackAFinishedPlanLaterALevelUp()
	{
		main.Main app = Play.NewShop();
		AppData apdat = AppData.GetInstance();
		// 100 coins, so the 20 that the training costs can be checked at the end.
		apdat.save_.ints[45] = 100;
		// ｺﾝｻﾙ, 人事, 職人修業 (the third), its talk, the first cook, yes.
		string shown = Play.Run(app, "soft2", "down", "down", "down", "select", "wait 2", "select", "wait 3");
		for (int i = 0; i < 10 && !shown.Contains("提案書"); i++)
		{
			shown = Play.Run(app, "select", "wait 3");
		}
		shown = Play.Run(app, "down", "wait 2", "down", "wait 2", "select", "wait 3");
		for (int i = 0; i < 5 && !shown.Contains("修業に出す"); i++)
		{
			shown = Play.Run(app, "select", "wait 3");
		}
		Assert.Contains("修業に出す", shown);
		Play.Run(app, "select", "wait 3");
		Character cook = (Character)apdat.staves_.elementData[0];
		Play.Run(app, "select", "wait 3");
		Assert.Equal(Character.STATE_TRAINING, cook.state_);
		Assert.Equal(100 - 20, apdat.save_.ints[45]);

		// Waits up to 3000 rounds of 20 frames for the level-up window, closing whatever else
		// comes first: talk windows and dialogs with select, other windows with soft2.
		for (int i = 0; i < 3000 && !(FormManager.GetInstance().GetTopForm() is SubForm levelup && levelup.type_ == SubForm.TYPE_LEVELUP_COOKEXEC); i++)
		{
			bool reading = Play.Run(app, "wait 20").Contains("会話ウィンドウ");
			if (FormManager.GetInstance().GetTopForm() is SubForm window && window.type_ != SubForm.TYPE_LEVELUP_COOKEXEC)
			{
				Play.Run(app, reading || window.type_ == SubForm.TYPE_DIALOG ? "select" : "soft2", "wait 2");
			}
		}
		Assert.Contains("Lv.2", Play.Run(app, "wait 1"));
		Assert.Contains("やった!", Play.Run(app, "wait 100"));
		Play.Run(app, "select", "wait 2");
		Assert.Equal(2, cook.level_);
		Assert.Equal(Character.STATE_FINDED, cook.state_);
	}

	[Fact]
	public void AWaitingLineIsSavedAndRunsAfterTheLoad()
	{
		Play.Run("wait 3\n");
		AppData apdat = AppData.GetInstance();
		apdat.NewGame();
		EventData ev = apdat.eventData_[3];
		int[][] script = ev.execsScript_;
		ev.execsScript_ = new int[][] { new[] { AppData.SCRIPT_WAIT, 1 }, new[] { AppData.SCRIPT_COIN, 9 } };
		try
		{
			apdat.ExecEvent(3);
			// The WAIT line holds the script, so the COIN line has not run yet.
			Assert.Equal(0, apdat.save_.ints[45]);
			apdat.currentSaveSlot_ = 1;
			apdat.SaveGame(false);
			apdat.LoadGame(1, false);
			// Exactly one delayed event must survive the save and load. Running its script from
			// the saved line_ resumes it and pays the 9 coins.
			DelayEvent delay = (DelayEvent)Assert.Single(apdat.delayEvents_.elementData.Take(apdat.delayEvents_.elementCount));
			apdat.ExecuteScript(apdat.GetDelayScript(delay.delayId_), true, delay.args_, delay.argi_, delay.line_);
			Assert.Equal(9, apdat.save_.ints[45]);
		}
		finally
		{
			ev.execsScript_ = script;
		}
	}

	private static string Repeat(string commands, int times)
	{
		return string.Concat(Enumerable.Repeat(commands, times));
	}

	[Fact]
	public void TheShopInformationOfANewGameShowsItsBestRecipe()
	{
		// 情報 → 店舗情報.
		string shown = Play.Run(Play.OPENING + Repeat("down\nwait 1\n", 5) + "select\nwait 2\ndown\nwait 1\ndown\nwait 1\nselect\nwait 3\n");
		string info = shown.Substring(shown.LastIndexOf("お店の情報"));
		Assert.Contains("最高美味\n" + AppData.GetInstance().bestRecipe_.name_ + "\n維持費", info);
	}

	[Fact]
	public void AJobAdvertEndsInTheHiringWindowWhoseHireIsPaidAndJoinsTheStaff()
	{
		// ｺﾝｻﾙ → 人事 (its first talk read), 求人広告, はい, its talk read; back to the shop; the
		// plan's end talk read, then 雇用する, はい, the newcomer's talk read; 経営 → 職人管理.
		string shown = Play.Run(Play.OPENING + Repeat("down\nwait 1\n", 3) + "select\nwait 2\nselect\nwait 5\nselect\nwait 3\n"
			+ "down\nwait 1\nselect\nwait 3\nselect\nwait 3\nselect\nwait 3\nselect\nwait 3\n" + Repeat("soft2\nwait 3\n", 3)
			+ "wait 200\nselect\nwait 3\nselect\nwait 3\nselect\nwait 3\nselect\nwait 3\n"
			+ "wait 30\nsoft2\nwait 3\n" + Repeat("down\nwait 1\n", 4) + "select\nwait 3\ndown\nwait 1\ndown\nwait 1\nselect\nwait 3\n");
		AppData apdat = AppData.GetInstance();
		// characters_[7] is the cook that this command sequence hires.
		Character cook = apdat.characters_[7];
		string[] frames = Play.Frames(shown);
		Predicate<string> question = f => f.Contains(cook.name_ + "さんを\n雇用します");
		int asked = Array.FindIndex(frames, question);
		Assert.True(asked > 0);
		Assert.Contains("職人の雇用", frames[asked - 1]);
		// The money the top bar shows with the question and after the answer.
		asked = Array.FindLastIndex(frames, question);
		// The second line of a frame is the top bar's money; its backslashes and thousands commas
		// are taken off before parsing.
		long before = long.Parse(frames[asked].Split('\n')[1].Trim('\\').Replace(",", ""));
		long after = long.Parse(frames[asked + 1].Split('\n')[1].Trim('\\').Replace(",", ""));
		Assert.Equal(cook.money_, before - after);
		Assert.NotEqual(-1, apdat.staves_.IndexOf(cook));
		Assert.Contains("職人管理", frames[frames.Length - 1]);
		Assert.Contains(cook.name_, frames[frames.Length - 1]);
	}
}
