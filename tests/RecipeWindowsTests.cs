using System;
using System.IO;
using System.Linq;
using data;
using form;
using game;
using kairo.unity.ui;
using main;
using Xunit;

/// <summary>The recipe, development, ingredient and contest windows (SubForm.18.cs), driven by keys over a new game's shop.</summary>
public class RecipeWindowsTests
{
	private const int SELECT = Canvas.NKEY_B;
	private const int SOFT2 = 1 << 22;

	/// <summary>A new game's shop, through the boot (the tables) and AppData.NewGame, with the
	/// windows the opening left closed.</summary>
	private static main.Main NewGame()
	{
		Environment.SetEnvironmentVariable("GAME_SAVE_DIR", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
		main.Main app = new main.Main();
		app.Create();
		Host.Command(app, "wait 3");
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

	/// <summary>Builds the model, finished, on the first cell of the lot that takes it.</summary>
	private static void Build(int model)
	{
		AppData apdat = AppData.GetInstance();
		for (int yi = 0; yi < apdat.map_.GetHeightNum(); yi++)
		{
			for (int xi = 0; xi < apdat.map_.GetWidthNum(); xi++)
			{
				if (apdat.frmGame_.GetBuildPossible(model, xi, yi) == 0)
				{
					apdat.map_.Build(model, xi, yi, true);
					return;
				}
			}
		}
		throw new InvalidOperationException("no room for model " + model);
	}

	[Fact]
	public void ADevelopmentWithOneCookAndTwoIngredientsEndsInANewRecipeInTheList()
	{
		main.Main app = NewGame();
		AppData apdat = AppData.GetInstance();
		// One development kitchen: one of the staff develops.
		Build(27);
		FormManager.GetInstance().Push(new SubForm(SubForm.TYPE_RECIPE_LIST));
		app.Frame();
		long money = apdat.save_.lngs[0];
		// [ 新商品を開発する ], the kind of sushi, the base (the first ingredient), 次へ進む,
		// 開発を開始する and yes; the talks the windows open on the way are closed as they come.
		Assert.True(RunUntil(app, () => TopIs(SubForm.TYPE_RECIPE_LIST)));
		foreach (int window in new int[] { SubForm.TYPE_COOKTYPE_SELECT, SubForm.TYPE_ORG_BASELIST, SubForm.TYPE_ORG_BASESEL, SubForm.TYPE_RECIPE_EDITOR })
		{
			Press(app, SELECT);
			Assert.True(RunUntil(app, () => TopIs(window)));
		}
		Recipe baseRecipe = Top().recipe_;
		Press(app, SELECT);
		Assert.True(TopIs(SubForm.TYPE_DIALOG));
		Press(app, SELECT);

		Assert.NotNull(apdat.trialRecipe_);
		Assert.Equal(1, apdat.trialStaves_.elementCount);
		Assert.Equal(money - baseRecipe.GetMainIngredientData().GetDevelopCost(), apdat.save_.lngs[0]);
		// The cook goes to the kitchen and works the main ingredient; then the second ingredient
		// is added: the topping slot, the first topping, 完了 and yes.
		FormManager.GetInstance().ChangeCurrentForm(apdat.frmGame_, false);
		Assert.True(RunUntil(app, () => TopIs(SubForm.TYPE_TRIAL_ADDITION)));
		Press(app, Canvas.NKEY_D);
		Press(app, SELECT);
		Assert.True(RunUntil(app, () => TopIs(SubForm.TYPE_RECIPE_EDITOR_INGREDIENT)));
		IngredientData topping = apdat.ingredientData_[Top().list1_[0]];
		Press(app, Canvas.NKEY_D);
		Press(app, SELECT);
		Press(app, SOFT2);
		Press(app, SELECT);
		// The topping is worked, the tasting names the recipe and the result keeps it.
		Assert.True(RunUntil(app, () => TopIs(SubForm.TYPE_TRIAL_RESULT)));
		Recipe made = Top().recipe_;
		Press(app, SELECT);

		Assert.Null(apdat.trialRecipe_);
		Assert.Equal(1, apdat.recipes_[0].elementCount);
		Assert.Same(made, apdat.recipes_[0].elementData[0]);
		Assert.Equal(baseRecipe.GetMainIngredient(), made.GetMainIngredient());
		Assert.Contains(topping.id_, made.contents_[1]);
		FormManager.GetInstance().ChangeCurrentForm(apdat.frmGame_, false);
		FormManager.GetInstance().Push(new SubForm(SubForm.TYPE_RECIPE_LIST));
		app.Frame();
		Assert.Contains(made.name_, Texts());
	}

	[Fact]
	public void AnItemUsedOnARecipesIngredientRaisesItsElementsAndTheRecipe()
	{
		main.Main app = NewGame();
		AppData apdat = AppData.GetInstance();
		// The first item that raises an element of the first recipe's main ingredient.
		Recipe recipe = (Recipe)apdat.recipes_[1].elementData[0];
		IngredientData ingredient = recipe.GetMainIngredientData();
		ItemData item = apdat.itemData_.First(i => i.state_ == 1 && i.useEffectIngredient_[ingredient.id_] != null && i.useEffectIngredient_[ingredient.id_].Length > 0);
		int element = item.useEffectIngredient_[ingredient.id_][0][0] - 3;
		int value = ingredient.elements_[element];
		int points = recipe.GetTotalElementPoint(element);
		item.stock_ = 1;
		FormManager.GetInstance().Push(new SubForm(SubForm.TYPE_RECIPE_LIST));
		app.Frame();
		// The recipe, アイテムを使う, the item.
		Assert.True(RunUntil(app, () => TopIs(SubForm.TYPE_RECIPE_LIST)));
		Press(app, SELECT);
		Assert.True(RunUntil(app, () => TopIs(SubForm.TYPE_RECIPE_STOCK)));
		Press(app, SELECT);
		Assert.True(RunUntil(app, () => TopIs(SubForm.TYPE_POWERUP_INGRITEM)));
		for (int i = 0; i < Top().list1_.Length && Top().list1_[i] != item.id_; i++)
		{
			Press(app, Canvas.NKEY_D);
		}
		Press(app, SELECT);
		Assert.True(TopIs(SubForm.TYPE_POWERUP_INGREXEC));
		Assert.True(RunUntil(app, () => TopIs(SubForm.TYPE_POWERUP_INGRITEM)));

		Assert.Equal(0, item.stock_);
		Assert.True(ingredient.elements_[element] > value);
		Recipe updated = apdat.SearchRecipeInstance(recipe.id_);
		Assert.True(updated.GetTotalElementPoint(element) > points);
		// Back in the recipe, the window shows the recipe as it is now.
		Press(app, SOFT2);
		Assert.True(TopIs(SubForm.TYPE_RECIPE_STOCK));
		Assert.Same(updated, Top().ary1_.elementData[Top().page_]);
	}

	[Fact]
	public void EnteringAContestRunsItToARankAndAPrize()
	{
		main.Main app = NewGame();
		AppData apdat = AppData.GetInstance();
		FormManager.GetInstance().Push(new SubForm(SubForm.TYPE_CONTEST_INFO));
		app.Frame();
		// The contest, the best recipe for it, 応募する.
		Assert.True(RunUntil(app, () => TopIs(SubForm.TYPE_CONTEST_INFO)));
		ContestData contest = apdat.contestData_[Top().list1_[Top().page_]];
		Press(app, SELECT);
		Assert.True(RunUntil(app, () => TopIs(SubForm.TYPE_RECIPELIST_CONTEST)));
		Press(app, SELECT);
		Assert.True(RunUntil(app, () => TopIs(SubForm.TYPE_RECIPE_CONTEST)));
		Recipe entered = (Recipe)Top().ary1_.elementData[Top().page_];
		Press(app, SELECT);
		app.Frame();

		Assert.Equal(contest.id_, apdat.save_.ints[40]);
		Assert.Equal(entered.id_, apdat.contestRecipe_.id_);
		// Next month the contest is held; its rank comes, then the prize of the rank.
		FormManager.GetInstance().ChangeCurrentForm(apdat.frmGame_, false);
		Assert.True(RunUntil(app, () => apdat.save_.ints[42] != -1));
		int rank = apdat.save_.ints[42];
		long money = apdat.save_.lngs[0];
		Assert.True(RunUntil(app, () => apdat.save_.ints[40] == -1 && apdat.popupScriptBuffer_.elementCount == 0 && Top() == null));

		Assert.InRange(rank, 0, contest.entrant_.Length);
		Assert.Equal(1, contest.tryCount_);
		Assert.True(apdat.save_.lngs[0] > money);
	}

	/// <summary>The development window of the first base recipe, opened over the shop with one
	/// development kitchen.</summary>
	private static SubForm OpenRecipeEditor(main.Main app)
	{
		AppData apdat = AppData.GetInstance();
		Build(27);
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
