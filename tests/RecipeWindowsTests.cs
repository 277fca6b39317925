using System;
using System.Linq;
using data;
using form;
using game;
using kairo.unity.ui;
using main;
using Xunit;

/// <summary>The recipe, development, ingredient and contest windows (SubForm.UpdateRecipeWindows.cs), driven by keys over a new game's shop.</summary>
public class RecipeWindowsTests
{
	private const int SELECT = Canvas.NKEY_B;
	private const int SOFT2 = 1 << 22;

	/// <summary>A new game's shop, through the boot (the tables) and AppData.NewGame, with the
	/// windows the opening left closed.</summary>
	private static main.Main NewGame()
	{
		main.Main app = Play.Start(Play.NewSaves());
		AppData.GetInstance().NewGame();
		app.Frame();
		FormManager.GetInstance().ChangeCurrentForm(AppData.GetInstance().frmGame_, false);
		app.Frame();
		return app;
	}

	/// <summary>Holds the key for one frame, then runs one more with none.</summary>
	private static void Press(main.Main app, int key)
	{
		Canvas.GetInstance().SetNextKeys(key);
		app.Frame();
		Canvas.GetInstance().SetNextKeys(0);
		app.Frame();
	}

	private static SubForm Top()
	{
		return FormManager.GetInstance().GetTopForm() as SubForm;
	}

	/// <summary>Runs the game until done holds, going on through the windows it opens meanwhile
	/// (talks, the judging, the tasting) with select; false when it never held.</summary>
	private static bool RunUntil(main.Main app, Func<bool> done)
	{
		for (int frame = 0; frame < 20000; frame++)
		{
			if (done())
			{
				return true;
			}
			if (Top() != null && frame % 10 == 0)
			{
				Press(app, SELECT);
			}
			else
			{
				app.Frame();
			}
		}
		return false;
	}

	private static bool TopIs(int type)
	{
		return Top() != null && Top().type_ == type;
	}

	private static string Texts()
	{
		return string.Join("\n", Graphics.GetInstance().GetTexts());
	}

	/// <summary>Carries out the commands, then reads the talks they opened; what shows then.</summary>
	private static string RunReadingTalks(main.Main app, params string[] commands)
	{
		string shown = Play.Run(app, commands);
		for (int i = 0; i < 50 && shown.Contains("会話ウィンドウ"); i++)
		{
			shown = Play.Run(app, "select", "wait 2");
		}
		return shown;
	}

	/// <summary>Carries out the commands over and over, reading the talks they open, until the
	/// text shows (in a talk too); what shows then.</summary>
	private static string Until(main.Main app, string text, params string[] commands)
	{
		string shown = Play.Run(app, "wait 1");
		for (int i = 0; i < 400 && !shown.Contains(text); i++)
		{
			shown = Play.Run(app, shown.Contains("会話ウィンドウ") ? new string[] { "select", "wait 2" } : commands);
		}
		Assert.Contains(text, shown);
		return shown;
	}

	/// <summary>Runs the shop on, answering each window that opens with select, until the text
	/// shows; what shows then.</summary>
	private static string RunOn(main.Main app, string text)
	{
		string shown = Play.Run(app, "wait 1");
		for (int i = 0; i < 1000 && !shown.Contains(text); i++)
		{
			shown = Play.Run(app, FormManager.GetInstance().GetTopForm() == AppData.GetInstance().frmGame_ ? "wait 10" : "select");
		}
		Assert.Contains(text, shown);
		return shown;
	}

	/// <summary>Backs out of the windows (reading the talks) to the shop screen.</summary>
	private static void ToShop(main.Main app)
	{
		for (int i = 0; i < 50 && FormManager.GetInstance().GetTopForm() != AppData.GetInstance().frmGame_; i++)
		{
			Play.Run(app, Texts().Contains("会話ウィンドウ") ? "select" : "soft2", "wait 2");
		}
		Assert.Same(AppData.GetInstance().frmGame_, FormManager.GetInstance().GetTopForm());
	}

	/// <summary>The row of the main menu chosen from the shop; what shows then.</summary>
	private static string Menu(main.Main app, int row)
	{
		ToShop(app);
		Play.Run(app, "soft2");
		for (int i = 0; i < row; i++)
		{
			Play.Run(app, "down");
		}
		return RunReadingTalks(app, "select");
	}

	/// <summary>The line after the one that is the text.</summary>
	private static string LineAfter(string shown, string text)
	{
		string[] lines = shown.Split(Environment.NewLine);
		return lines[Array.IndexOf(lines, text) + 1];
	}

	/// <summary>建築, 施設: the development room, built on a cell of the lot that takes it (a tap
	/// brings the cursor there, a second one builds; 戻る leaves build mode for the menu, and the menu).</summary>
	private static void BuildRoom(main.Main app)
	{
		Menu(app, 0);
		Play.Run(app, "right");
		Until(app, "試作室", "down");
		Play.Run(app, "select");
		MapChip cell = Play.FreeCell(27);
		Play.TapCell(app, cell.xi_, cell.yi_);
		Play.TapCell(app, cell.xi_, cell.yi_);
		Play.Run(app, "soft2", "wait 2", "soft2", "wait 2");
		Until(app, "試作室ができた", "wait 10");
	}

	/// <summary>A development from the recipe menu through to its recipe kept; the recipe's name.</summary>
	private static string Develop(main.Main app)
	{
		AppData apdat = AppData.GetInstance();
		// 料理: [ 新商品を開発する ], the kind of sushi, the base, 次へ進む, 開発を開始する (the
		// one cook the room takes) and yes.
		Assert.Contains("[ 新商品を開発する ]", Menu(app, 1));
		foreach (string next in new string[] { "お寿司の種類を選択", "ベースにする料理の一覧", "ベースにする料理の選択", "お寿司の開発", "これで宜しいですか" })
		{
			Assert.Contains(next, RunReadingTalks(app, "select"));
		}
		RunReadingTalks(app, "select");
		Assert.NotNull(apdat.trialRecipe_);
		// In the shop the cook works the base and judges it; then a second sushi topping, the
		// first of the list (an empty slot opens it on no line), 完了 and yes.
		ToShop(app);
		Until(app, "目利きスタート", "wait 30");
		Play.Run(app, "select");
		Until(app, "目利き評価", "wait 20");
		RunReadingTalks(app, "select");
		Until(app, "追加食材", "wait 30");
		Assert.Contains("寿司ネタの追加", RunReadingTalks(app, "select"));
		RunReadingTalks(app, "select");
		Assert.Contains("これで宜しいですか", Play.Run(app, "soft2"));
		RunReadingTalks(app, "select");
		// The tasting, then the recipe made, kept (保管する).
		Until(app, "試食会", "wait 30");
		string name = LineAfter(RunOn(app, "創作寿司の完成"), "創作寿司の完成");
		RunReadingTalks(app, "select");
		Assert.Null(apdat.trialRecipe_);
		return name;
	}

	[Fact]
	public void ARecipeDevelopedInTheNewRoomIsListedRecommendedAndServedOnALane()
	{
		main.Main app = Play.NewShop();
		AppData apdat = AppData.GetInstance();
		BuildRoom(app);
		string name = Develop(app);
		Assert.Equal(name, ((Recipe)Assert.Single(apdat.recipes_[0].elementData.Take(apdat.recipes_[0].elementCount))).name_);
		Assert.Contains(name, Menu(app, 1));
		// 経営, おすすめ: the new recipe recommended; the lanes soon carry it (the main menu's
		// 流れている皿, beside 料理).
		Menu(app, 4);
		RunReadingTalks(app, "select");
		string[] list = RunReadingTalks(app, "select").Split(Environment.NewLine);
		for (int i = Array.IndexOf(list, "美味しさ") + 1; list[i] != name; i++)
		{
			Play.Run(app, "down");
		}
		Assert.Equal(name, LineAfter(RunReadingTalks(app, "select"), "おすすめ料理を優先して流します"));
		string lanes = "";
		for (int i = 0; i < 30 && !lanes.Contains(name); i++)
		{
			ToShop(app);
			RunReadingTalks(app, "wait 100");
			ToShop(app);
			string menu = Play.Run(app, "soft2", "down");
			lanes = menu.Substring(menu.IndexOf("流れている皿"));
		}
		Assert.Contains(name, lanes);
	}

	/// <summary>A second development started at once after the first (its cook's figure still on
	/// the way out) runs to its result too.</summary>
	[Fact]
	public void ADevelopmentStartedAsTheLastEndsRunsToItsResult()
	{
		main.Main app = Play.NewShop();
		BuildRoom(app);
		Develop(app);
		Develop(app);
		Assert.Equal(2, AppData.GetInstance().recipes_[0].elementCount);
		// The judging's talk of the first development, then the one that follows it at the second.
		Assert.True(AppData.GetInstance().CheckAlreadyEvent(EventData.EVENT_226));
	}

	[Fact]
	public void AnItemBoughtAndUsedFromTheRecipeWindowRaisesItsIngredient()
	{
		main.Main app = Play.NewShop();
		AppData apdat = AppData.GetInstance();
		// 購入: the first item on sale, which works on ingredients, and yes.
		string shop = Menu(app, 2);
		ItemData item = apdat.itemData_.Where(i => i != null && shop.Contains(i.name_)).OrderBy(i => shop.IndexOf(i.name_)).First();
		Assert.Contains("購入します", RunReadingTalks(app, "select"));
		RunReadingTalks(app, "select");
		Assert.Equal(1, item.stock_);
		// 料理: the first recipe, 決定ｷｰでｱｲﾃﾑを使う, the item.
		Menu(app, 1);
		Recipe recipe = (Recipe)apdat.recipes_[1].elementData[0];
		IngredientData ingredient = recipe.GetMainIngredientData();
		int[] elements = (int[])ingredient.elements_.Clone();
		Assert.Contains(ingredient.name_ + " を強化します", RunReadingTalks(app, "select"));
		string items = RunReadingTalks(app, "select");
		Assert.Contains("アイテムの一覧", items);
		Assert.Equal("0", LineAfter(items, "使用回数"));
		Assert.Contains(ingredient.name_ + " + " + item.name_, RunReadingTalks(app, "select"));
		Until(app, "アップしました", "wait 10");

		Assert.Equal(0, item.stock_);
		Assert.True(Enumerable.Range(0, elements.Length).Any(i => ingredient.elements_[i] > elements[i]));
	}

	[Fact]
	public void AContestEnteredIsHeldNextMonthToItsPrizeWhoseCoinsBuyAPlan()
	{
		main.Main app = Play.NewShop();
		AppData apdat = AppData.GetInstance();
		// 経営, コンクール: the contest, its best recipe, 応募する.
		Menu(app, 4);
		Play.Run(app, "down");
		string contest = LineAfter(RunReadingTalks(app, "select"), "コンクールの選択");
		Assert.Contains("出品する料理の選択", RunReadingTalks(app, "select"));
		Assert.Contains("応募する", RunReadingTalks(app, "select"));
		RunReadingTalks(app, "select", "wait 5");
		Assert.Equal(contest, apdat.contestData_[apdat.save_.ints[40]].name_);
		// The shop runs on; the contest is held, judged, and its result brings the prize.
		ToShop(app);
		RunOn(app, "おめでとうございました");
		RunOn(app, "獲得");
		Assert.Equal(-1, apdat.save_.ints[40]);
		// Its prize pays sushi coins too; ｺﾝｻﾙ, 人事: they buy 職人研修 (the first), whose end
		// pays more coins than it took (customers may add a few meanwhile).
		RunOn(app, "すしコイン』");
		int coins = apdat.save_.ints[45];
		Assert.True(coins >= 10);
		Menu(app, 3);
		Assert.Contains("提案書", RunReadingTalks(app, "select"));
		Assert.Contains("実行します", RunReadingTalks(app, "select"));
		RunReadingTalks(app, "select");
		Assert.InRange(apdat.save_.ints[45], coins - 10, coins - 1);
		ToShop(app);
		RunOn(app, "研修が終わりました");
		ToShop(app);
		Assert.True(apdat.save_.ints[45] >= coins + 5);
	}

	/// <summary>The development window of the first base recipe, opened over the shop with one
	/// development kitchen.</summary>
	private static SubForm OpenRecipeEditor(main.Main app)
	{
		AppData apdat = AppData.GetInstance();
		Play.Build(27);
		SubForm editor = new SubForm(SubForm.TYPE_RECIPE_EDITOR);
		int main = apdat.ingredientData_.First(i => i.state_ == 1 && i.type_ == 0 && i.CheckUse(0)).id_;
		editor.recipe_ = Recipe.Create(0, new int[][] { new int[] { main }, new int[0] });
		FormManager.GetInstance().Push(editor);
		Assert.True(RunUntil(app, () => Top() == editor));
		return editor;
	}

	[Fact]
	public void ADevelopmentTheMoneyDoesNotCoverIsNotStarted()
	{
		main.Main app = NewGame();
		AppData apdat = AppData.GetInstance();
		SubForm editor = OpenRecipeEditor(app);
		apdat.save_.lngs[0] = editor.recipe_.GetMainIngredientData().GetDevelopCost() - 1;
		Press(app, SELECT);

		Assert.Contains("費用が不足しています", Texts());
		Assert.Null(apdat.trialRecipe_);
		Assert.Equal(editor.recipe_.GetMainIngredientData().GetDevelopCost() - 1, apdat.save_.lngs[0]);
	}

	[Fact]
	public void NoMoreStaffDevelopThanThereAreKitchens()
	{
		main.Main app = NewGame();
		AppData apdat = AppData.GetInstance();
		Assert.True(apdat.staves_.elementCount >= 2);
		SubForm editor = OpenRecipeEditor(app);
		// The staff line opens the choice, which starts on the cook the one kitchen takes.
		Press(app, Canvas.NKEY_U);
		Press(app, SELECT);
		Assert.True(RunUntil(app, () => TopIs(SubForm.TYPE_TRIAL_ROOM)));
		SubForm room = Top();
		int first = Array.IndexOf(room.list2_, 1);
		int other = first == 0 ? 1 : 0;
		Assert.Equal(new int[] { first }, Enumerable.Range(0, room.list2_.Length).Where(i => room.list2_[i] == 1));
		// Another one is not taken while the kitchen is full; once the first is left out, it is.
		Press(app, other > first ? Canvas.NKEY_D : Canvas.NKEY_U);
		Press(app, SELECT);
		Assert.Equal(0, room.list2_[other]);
		Press(app, other > first ? Canvas.NKEY_U : Canvas.NKEY_D);
		Press(app, SELECT);
		Press(app, other > first ? Canvas.NKEY_D : Canvas.NKEY_U);
		Press(app, SELECT);
		Assert.Equal(new int[] { other }, Enumerable.Range(0, room.list2_.Length).Where(i => room.list2_[i] == 1));
		Press(app, SOFT2);

		Assert.Same(editor, Top());
		Assert.Equal(1, editor.ary1_.elementCount);
		Assert.Equal(room.list1_[other], ((java.lang.JInteger)editor.ary1_.elementData[0]).IntValue());
	}
}
