using System;
using System.IO;
using kairo.unity.form;
using Xunit;

/// <summary>Playing the program through the host, as a player does.</summary>
public static class Play
{
	/// <summary>From a new game: 最初から, the opening read, the main menu open.</summary>
	public const string OPENING = "wait 30\ndown\nselect\nwait 5\n" + "select\nwait 1\nselect\nwait 1\nselect\nwait 1\n"
		+ "select\nwait 1\nselect\nwait 1\nselect\nwait 1\nwait 10\nsoft2\nwait 2\n";

	/// <summary>A save folder of its own, kept between runs of the host.</summary>
	public static string NewSaves()
	{
		return Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
	}

	/// <summary>Runs the host on the commands with a save folder of its own; what it printed.</summary>
	public static string Run(string commands)
	{
		Environment.SetEnvironmentVariable("GAME_SAVE_DIR", NewSaves());
		StringWriter output = new StringWriter();
		Host.Run(new StringReader(commands), output);
		return output.ToString();
	}

	/// <summary>Carries out the commands through the host; what it printed after the last.</summary>
	public static string Run(IApplication app, params string[] commands)
	{
		foreach (string command in commands)
		{
			Assert.Null(Host.Command(app, command));
		}
		StringWriter output = new StringWriter();
		Host.Print(output);
		return output.ToString();
	}

	/// <summary>The frames the host printed, each starting with its command.</summary>
	public static string[] Frames(string output)
	{
		return output.Replace("\r", "").Split("\n> ");
	}

	/// <summary>The program started on the save folder and past the boot, on the title menu.</summary>
	public static main.Main Start(string saves)
	{
		Environment.SetEnvironmentVariable("GAME_SAVE_DIR", saves);
		main.Main app = new main.Main();
		app.Create();
		Host.Command(app, "wait 3");
		return app;
	}

	/// <summary>A new game through the title menu (最初から), its opening talks read: the program
	/// with the shop screen on top.</summary>
	public static main.Main NewShop()
	{
		main.Main app = Start(NewSaves());
		NewGame(app);
		return app;
	}

	/// <summary>From the title, a new game and its opening talks read through to the shop.</summary>
	public static void NewGame(IApplication app)
	{
		Run(app, "down", "select");
		CloseWindows(app);
	}

	/// <summary>Presses select until the shop screen is on top again (talks end on it).</summary>
	public static void CloseWindows(IApplication app)
	{
		for (int i = 0; i < 100 && form.FormManager.GetInstance().GetTopForm() != main.AppData.GetInstance().frmGame_; i++)
		{
			Run(app, "select", "wait 2");
		}
		Assert.Same(main.AppData.GetInstance().frmGame_, form.FormManager.GetInstance().GetTopForm());
	}

	/// <summary>Taps the centre of the map's cell on the screen; what is shown then.</summary>
	public static string TapCell(IApplication app, int xi, int yi)
	{
		form.GameForm shop = main.AppData.GetInstance().frmGame_;
		int[] center = main.AppData.GetInstance().GetCellCenter(xi, yi);
		return Run(app, "tap " + (center[0] - shop.camX_) + " " + (center[1] - shop.camY_ + form.GameForm.VIEW_Y), "wait 8");
	}

	/// <summary>The first cell of the map, row by row, where the model may be built.</summary>
	public static game.MapChip FreeCell(int model)
	{
		main.AppData apdat = main.AppData.GetInstance();
		for (int yi = 0; yi < apdat.map_.GetHeightNum(); yi++)
		{
			for (int xi = 0; xi < apdat.map_.GetWidthNum(); xi++)
			{
				if (apdat.frmGame_.GetBuildPossible(model, xi, yi) == 0)
				{
					return apdat.map_.mapchips_[yi][xi];
				}
			}
		}
		throw new InvalidOperationException("no room for model " + model);
	}

	/// <summary>Builds the model, finished, on its FreeCell.</summary>
	public static void Build(int model)
	{
		game.MapChip cell = FreeCell(model);
		main.AppData.GetInstance().map_.Build(model, cell.xi_, cell.yi_, true);
	}
}
