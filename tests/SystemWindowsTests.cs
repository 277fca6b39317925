/*
 * Plays the title, dialogs, talks, saving, deleting and the config through the host's text
 * commands, each test on a save folder of its own, and checks what is printed and the state left
 * in AppData. Do strips carriage returns, so expected screens are written with \n between lines.
 * Saving goes through the system menu, reached from the shop's main menu; starting again with
 * Play.Start on the same folder shows whether the save or the config was kept.
 */
using System;
using System.Linq;
using form;
using kairo.unity.form;
using main;
using Xunit;

public class SystemWindowsTests
{
	/// <summary>The program on a save folder of its own, on the title menu.</summary>
	private static IApplication Boot()
	{
		return Play.Start(Play.NewSaves());
	}

	/// <summary>Carries out the host's commands; what the last one printed.</summary>
	private static string Do(IApplication app, params string[] commands)
	{
		return Play.Run(app, commands).Replace("\r", "");
	}

	/// <summary>In the shop, the system menu (the main menu's last entry) and its entry at down
	/// steps from the top.</summary>
	private static string SystemMenu(IApplication app, int down)
	{
		// soft2 opens the main menu, and up from its first entry goes round to the last entry, the
		// system menu.
		Do(app, "soft2", "wait 1", "up", "select", "wait 1");
		for (int i = 0; i < down; i++)
		{
			Do(app, "down", "wait 1");
		}
		return Do(app, "select", "wait 2");
	}

	/// <summary>In the shop, saves the game in slot 1 from the system menu.</summary>
	private static void SaveInSlot1(IApplication app)
	{
		// Entry 0 lists the save slots; select saves to slot 1, and the last select closes the
		// message.
		Assert.Contains("ｽﾛｯﾄ1\nｽﾛｯﾄ2\n", SystemMenu(app, 0));
		Assert.Contains("セーブしました", Do(app, "select", "wait 3"));
		Do(app, "select", "wait 1");
	}

	private const string TITLE = "続きから\n最初から\n削除する\n";

	/// <summary>Asks a question when it first runs, and keeps the answer it gets back.</summary>
	private class Asker : MyFormBase
	{
		/// <summary>
		/// Stays -2 until an answer comes back; -1 means the dialog was backed out of, 0 and up the
		/// button's index, so two rights from 松 give 2.
		/// </summary>
		public int answer_ = -2;
		private bool asked_;

		public Asker() : base(5)
		{
		}

		public override bool Update()
		{
			if (!asked_)
			{
				asked_ = true;
				// The buttons are separated by tabs; the dialog's result comes back through
				// dialog_ on a later Update.
				return Push("どれにしますか", "松\t竹\t梅");
			}
			if (dialog_ != null)
			{
				answer_ = dialog_.result_;
				dialog_ = null;
			}
			return true;
		}
	}

	[Fact]
	public void ADialogAnswersTheButtonChosenToTheFormThatOpenedIt()
	{
		IApplication app = Boot();
		Asker asker = new Asker();
		FormManager.GetInstance().Push(asker);
		Assert.Contains("どれにしますか\n松\n竹\n梅\n", Do(app, "wait 2"));
		Do(app, "right", "wait 1", "right", "select", "wait 1");
		Assert.Equal(2, asker.answer_);
		Assert.Same(asker, FormManager.GetInstance().GetTopForm());
	}

	[Fact]
	public void ADialogBackedOutOfAnswersNoButton()
	{
		IApplication app = Boot();
		Asker asker = new Asker();
		FormManager.GetInstance().Push(asker);
		Do(app, "wait 2", "right", "soft2", "wait 1");
		Assert.Equal(-1, asker.answer_);
	}

	[Fact]
	public void ATalkTurnsItsPagesAndClosesAfterTheLast()
	{
		IApplication app = Boot();
		FormManager forms = FormManager.GetInstance();
		FormBase title = forms.GetTopForm();
		// Tabs split the talk into pages shown one at a time; select on the last page closes it.
		forms.Push(SubForm.MakeTalkForm(0, "いらっしゃいませ\tまたどうぞ", null));
		string first = Do(app, "wait 10");
		Assert.Contains("いらっしゃいませ", first);
		Assert.DoesNotContain("またどうぞ", first);
		string second = Do(app, "select", "wait 10");
		Assert.Contains("またどうぞ", second);
		Assert.DoesNotContain("いらっしゃいませ", second);
		string after = Do(app, "select", "wait 1");
		Assert.Same(title, forms.GetTopForm());
		Assert.Contains(TITLE, after);
	}

	[Fact]
	public void AGameSavedIsContinuedFromTheTitle()
	{
		string saves = Play.NewSaves();
		IApplication app = Play.Start(saves);
		Play.NewGame(app);
		Do(app, "wait 20");
		SaveInSlot1(app);
		AppData apdat = AppData.GetInstance();
		// The date without the time of day: the shop runs on for the frame after the key.
		int[] date = apdat.save_.ints.Take(4).ToArray();
		long money = apdat.save_.lngs[0];

		app = Play.Start(saves);
		// The title's cursor starts on 続きから, so select alone continues the saved game.
		string continued = Do(app, "select");
		Assert.IsType<GameForm>(FormManager.GetInstance().GetTopForm());
		Assert.Equal(date, apdat.save_.ints.Take(4).ToArray());
		Assert.Equal(money, apdat.save_.lngs[0]);
		Assert.Contains(MyFormBase.YEN(money), continued);
	}

	[Fact]
	public void DeleteOnTheTitleEmptiesTheSlot()
	{
		string saves = Play.NewSaves();
		IApplication app = Play.Start(saves);
		Play.NewGame(app);
		SaveInSlot1(app);

		app = Play.Start(saves);
		// Up from 続きから goes round to 削除する, which first asks for the slot.
		Assert.Contains("ｽﾛｯﾄ1\nｽﾛｯﾄ2\n", Do(app, "up", "select", "wait 1"));
		Assert.Contains("ｽﾛｯﾄ1のデータを\n削除しますか\nはい\nいいえ\n", Do(app, "select", "wait 2"));
		Assert.Contains("削除しました", Do(app, "select", "wait 2"));
		Assert.Contains(TITLE, Do(app, "select", "wait 1"));
		Assert.Contains("セーブデータがありません", Do(app, "select", "wait 1"));
	}

	[Fact]
	public void AVolumeChangedInTheConfigIsKeptAfterARestart()
	{
		string saves = Play.NewSaves();
		IApplication app = Play.Start(saves);
		Play.NewGame(app);
		Assert.Contains("BGM\n3\n", SystemMenu(app, 1));
		Assert.Contains("BGM\n4\n", Do(app, "down", "wait 1", "down", "wait 1", "right", "wait 1"));
		// Four steps give 204, so each step is 51 on the player's scale.
		Assert.Equal(4 * 51, kairo.unity.media.SoundPlayer.GetInstance().GetVolume(0));
		Do(app, "soft2", "wait 1");

		app = Play.Start(saves);
		Play.NewGame(app);
		Assert.Contains("BGM\n4\n", SystemMenu(app, 1));
	}

	[Fact]
	public void TheFastSpeedWaitsForTheGameToBeCleared()
	{
		IApplication app = Boot();
		AppData apdat = AppData.GetInstance();
		// With this at 0, the right press below leaves save_.ints[16] at 0; at 1, the left press
		// sets it to 1.
		apdat.sysSave_.ints[11] = 0;
		Play.NewGame(app);
		SystemMenu(app, 1);
		Do(app, "down", "wait 1", "right", "wait 1");
		Assert.Equal(0, apdat.save_.ints[16]);

		apdat.sysSave_.ints[11] = 1;
		Do(app, "left", "wait 1");
		Assert.Equal(1, apdat.save_.ints[16]);
	}
}
