// The host program: a stand-in for the engine's player loop. It creates main.Main, runs its life cycle
// frame by frame, takes typed commands from standard input and prints the text each frame drew.
//   a key name (up down left right select soft1 soft2 0-9 * #)  pressed for one frame, then let go for one
//   wait N        run N frames with no key
//   tap X Y       touch the screen at game coordinates
//   text S        the next text the game asks for
using System;
using System.Collections.Generic;
using System.IO;
using kairo.unity.form;
using kairo.unity.ui;

public static class Host
{
	private static readonly Dictionary<string, int> KEYS = new Dictionary<string, int>
	{
		{ "left", 1 << 16 }, { "up", 1 << 17 }, { "right", 1 << 18 }, { "down", 1 << 19 },
		{ "select", 1 << 20 }, { "soft1", 1 << 21 }, { "soft2", 1 << 22 }, { "*", 1 << 10 }, { "#", 1 << 11 },
	};

	public static int Main(string[] args)
	{
		Run(Console.In, Console.Out);
		return 0;
	}

	/// <summary>Runs the game on the commands read from input until they end or the game terminates.</summary>
	public static void Run(TextReader input, TextWriter output)
	{
		IApplication app = new main.Main();
		app.Create();
		app.Frame();
		string line;
		while (!app.terminated_ && (line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0)
			{
				continue;
			}
			output.WriteLine("> " + line);
			string error = Command(app, line);
			if (error != null)
			{
				output.WriteLine(error);
				continue;
			}
			Print(output);
		}
		app.Destroy();
	}

	/// <summary>Carries out one command; the error text when it is not one.</summary>
	public static string Command(IApplication app, string line)
	{
		string[] words = line.Split(new char[] { ' ' }, 2);
		Canvas canvas = Canvas.GetInstance();
		int key;
		if (KEYS.TryGetValue(words[0], out key) || (words[0].Length == 1 && char.IsDigit(words[0][0]) && (key = 1 << (words[0][0] - '0')) != 0))
		{
			canvas.SetNextKeys(key);
			app.Frame();
			canvas.SetNextKeys(0);
			if (!app.terminated_)
			{
				app.Frame();
			}
			return null;
		}
		switch (words[0])
		{
			case "wait":
				int frames;
				if (words.Length < 2 || !int.TryParse(words[1], out frames))
				{
					return "wait takes a number of frames";
				}
				for (int i = 0; i < frames && !app.terminated_; i++)
				{
					app.Frame();
				}
				return null;
			case "tap":
				string[] xy = words.Length > 1 ? words[1].Split(' ') : new string[0];
				int x, y;
				if (xy.Length != 2 || !int.TryParse(xy[0], out x) || !int.TryParse(xy[1], out y))
				{
					return "tap takes X Y";
				}
				surface.GameView.GetInstance().Tap(x, y);
				app.Frame();
				return null;
			case "text":
				kfw.panel.MainPanel.typed_.Enqueue(words.Length > 1 ? words[1] : "");
				return null;
		}
		return "unknown command: " + words[0];
	}

	/// <summary>The text the last frame drew, the dialogs shown since, and the soft-key labels.</summary>
	public static void Print(TextWriter output)
	{
		foreach (string dialog in Dialog.shown_)
		{
			output.WriteLine("[dialog] " + dialog);
		}
		Dialog.shown_.Clear();
		foreach (string text in Graphics.GetInstance().GetTexts())
		{
			output.WriteLine(text);
		}
		Canvas canvas = Canvas.GetInstance();
		output.WriteLine("[" + canvas.GetSoftLabelL() + "] [" + canvas.GetSoftLabelR() + "]");
	}
}
