using System;
using System.IO;
using kairo.unity.form;
using Xunit;

/// <summary>Playing the program through the host, as a player does.</summary>
public static class Play
{
	/// <summary>Runs the host on the commands with a save folder of its own; what it printed.</summary>
	public static string Run(string commands)
	{
		string saves = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_SAVE_DIR", saves);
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

	/// <summary>A new game through the title menu (最初から), its opening talks read: the program
	/// with the shop screen on top.</summary>
	public static main.Main NewShop()
	{
		Environment.SetEnvironmentVariable("GAME_SAVE_DIR", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
		main.Main app = new main.Main();
		app.Create();
		app.Frame();
		Run(app, "wait 5", "down", "select");
		CloseWindows(app);
		return app;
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
}
