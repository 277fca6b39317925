using System;
using System.Linq;
using data;
using form;
using kairo.unity.form;
using main;
using Xunit;

/// <summary>The shop's windows (SubForm.UpdateShopWindows.cs), played through the host from a new game.</summary>
public class ShopWindowsTests
{
	private static AppData Data()
	{
		return AppData.GetInstance();
	}

	private static FormBase Top()
	{
		return FormManager.GetInstance().GetTopForm();
	}

	/// <summary>Presses the keys one after the other, a frame without keys after each (a key held
	/// on is not pressed again); what is shown then.</summary>
	private static string Keys(IApplication app, params string[] keys)
	{
		foreach (string key in keys)
		{
			Play.Run(app, key, "wait 1");
		}
		return Play.Run(app, "wait 1");
	}

	/// <summary>Reads the talk on top, if any, to its end; what is shown then.</summary>
	private static string CloseTalks(IApplication app)
	{
		for (int i = 0; i < 50 && Top() is SubForm talk && talk.type_ == SubForm.TYPE_TALK; i++)
		{
			Play.Run(app, "select", "wait 2");
		}
		return Play.Run(app, "wait 1");
	}

	/// <summary>The main menu's entry the keys go to (from 建築, the first), chosen, and the
	/// window it opens past its first talk; what is shown then.</summary>
	private static string FromMenu(IApplication app, params string[] keys)
	{
		Play.Run(app, "soft2", "wait 2");
		Keys(app, keys);
		Play.Run(app, "select", "wait 2");
		return CloseTalks(app);
	}

	/// <summary>Opens the window over the shop as the game opens one, past its first talk.</summary>
	private static string Open(IApplication app, SubForm window)
	{
		FormManager.GetInstance().Push(window);
		return CloseTalks(app);
	}

	[Fact]
	public void ABenchChosenInTheBuildListIsBuiltOnTheMapForItsPrice()
	{
		IApplication app = Play.NewShop();
		AppData apdat = Data();
		ChipModel bench = apdat.chipModels_[14];
		string shown = FromMenu(app);
		Assert.Contains("環境", shown);
		// Up and down walk the entries, left and right turn the categories; the footer names the
		// entry chosen.
		for (int i = 0; i < 3 && !shown.Contains(bench.name_); i++)
		{
			for (int j = 0; j < 10 && !shown.Contains(bench.name_); j++)
			{
				shown = Keys(app, "down");
			}
			if (!shown.Contains(bench.name_))
			{
				shown = Keys(app, "right");
			}
		}
		Assert.Contains(form.MyFormBase.YEN(bench.price_), shown);
		Play.Run(app, "select", "wait 2");

		GameForm shop = apdat.frmGame_;
		Assert.Same(shop, Top());
		Assert.Equal(bench.id_, shop.buildNo_);
		// The cell of the lot nearest its middle where the bench may stand.
		game.Map map = apdat.map_;
		game.MapChip cell = null;
		int best = int.MaxValue;
		for (int yi = map.lotTop_; yi <= map.lotBottom_; yi++)
		{
			for (int xi = map.lotLeft_; xi <= map.lotRight_; xi++)
			{
				int distance = Math.Abs(2 * xi - map.lotLeft_ - map.lotRight_) + Math.Abs(2 * yi - map.lotTop_ - map.lotBottom_);
				if (shop.buildPermissions_[yi][xi] && distance < best)
				{
					cell = map.mapchips_[yi][xi];
					best = distance;
				}
			}
		}
		long money = apdat.save_.lngs[0];
		// The first tap brings the cursor to the cell, the second builds there.
		Play.TapCell(app, cell.xi_, cell.yi_);
		Play.TapCell(app, cell.xi_, cell.yi_);

		Assert.Equal(money - bench.price_, apdat.save_.lngs[0]);
		Assert.Equal(bench.id_, cell.GetModelId());
	}

	[Fact]
	public void EmployingPastTheMostStaffIsRefusedAndCostsNothing()
	{
		IApplication app = Play.NewShop();
		AppData apdat = Data();
		Character chara = apdat.characters_.First(c => c != null && c.Check(Character.FLAG_STAFF) && apdat.staves_.IndexOf(c) == -1);
		apdat.save_.ints[SubForm.TYPE_LEVELUP_COOKSELECT] = apdat.staves_.elementCount;
		long money = apdat.save_.lngs[0];
		int staff = apdat.staves_.elementCount;
		SubForm employ = new SubForm(SubForm.TYPE_EMPLOY);
		employ.list1_ = new int[] { chara.id_ };
		Open(app, employ);

		Assert.Contains("職人は最大", Play.Run(app, "select", "wait 2"));
		Play.Run(app, "select", "wait 2");

		Assert.Equal(staff, apdat.staves_.elementCount);
		Assert.Equal(money, apdat.save_.lngs[0]);
		Assert.Same(employ, Top());
	}

	[Fact]
	public void BuyingAnItemMovesTheMoneyAndTheStock()
	{
		IApplication app = Play.NewShop();
		AppData apdat = Data();
		string shown = FromMenu(app, "down", "down");
		Assert.Contains("ツキジ鮮魚店", shown);
		ItemData item = apdat.itemData_.Last(i => shown.Contains(i.name_));
		for (int i = 0; i < 10 && !shown.Contains(item.explain_); i++)
		{
			shown = Keys(app, "down");
		}
		apdat.save_.lngs[0] = item.price_ * 2L;
		int stock = item.stock_;

		Keys(app, "select", "select");

		Assert.Equal((long)item.price_, apdat.save_.lngs[0]);
		Assert.Equal(stock + 1, item.stock_);
	}

	[Fact]
	public void BuyingWithoutTheMoneyIsRefused()
	{
		IApplication app = Play.NewShop();
		AppData apdat = Data();
		string shown = FromMenu(app, "down", "down");
		ItemData item = apdat.itemData_.First(i => shown.Contains(i.name_));
		apdat.save_.lngs[0] = item.price_ - 1;
		int stock = item.stock_;

		Assert.Contains("お金が足りません", Play.Run(app, "select", "wait 2"));

		Assert.Equal(item.price_ - 1L, apdat.save_.lngs[0]);
		Assert.Equal(stock, item.stock_);
	}

	[Fact]
	public void TheIngredientListListsTheIngredientsTheShopHasAndOpensOne()
	{
		IApplication app = Play.NewShop();
		AppData apdat = Data();
		FromMenu(app, "up", "up");
		string shown = Keys(app, "down", "select");

		Assert.Contains("食材の一覧", shown);
		foreach (IngredientData ingredient in apdat.ingredientData_)
		{
			if (ingredient.state_ == 1)
			{
				Assert.Contains(ingredient.name_, shown);
			}
			else
			{
				Assert.DoesNotContain(ingredient.name_, shown);
			}
		}
		Play.Run(app, "select", "wait 2");
		Assert.Equal(SubForm.TYPE_INGREDIENT, Assert.IsType<SubForm>(Top()).type_);
	}

	[Fact]
	public void LayingOffFromTheStaffInformationTakesTheMemberOffTheStaff()
	{
		IApplication app = Play.NewShop();
		AppData apdat = Data();
		Character chara = (Character)apdat.staves_.elementData[apdat.staves_.elementCount - 1];
		FromMenu(app, "up", "up", "up");
		string shown = Keys(app, "down", "down", "select");
		Assert.Contains(chara.name_, shown);
		// The list starts at its first member; up goes round to the last.
		Keys(app, "up", "select");
		Assert.Equal(SubForm.TYPE_COOK_INFO, Assert.IsType<SubForm>(Top()).type_);

		Assert.Contains("職人の解雇", Play.Run(app, "soft1", "wait 2"));
		Keys(app, "select", "select");
		CloseTalks(app);

		Assert.Equal(-1, apdat.staves_.IndexOf(chara));
		Assert.Equal(SubForm.TYPE_COOK_INFO, Assert.IsType<SubForm>(Top()).type_);
	}

	[Fact]
	public void AKitchenWhoseCookWasLaidOffTakesAnotherFromItsInformation()
	{
		IApplication app = Play.NewShop();
		AppData apdat = Data();
		game.Building kitchen = (game.Building)apdat.map_.modelTable_[17].elementData[0];
		Character cook = kitchen.human_.GetCharacter();
		Character other = (Character)apdat.staves_.elementData[1 - apdat.staves_.IndexOf(cook)];
		SubForm layoff = new SubForm(SubForm.TYPE_LAYOFF);
		layoff.page_ = apdat.staves_.IndexOf(cook);
		Assert.Contains(cook.name_, Open(app, layoff));
		Keys(app, "select", "select");
		CloseTalks(app);
		Assert.Null(kitchen.human_);

		// The kitchen's window shows no cook and its commands; select picks the one left.
		Play.TapCell(app, kitchen.mapchip_.xi_, kitchen.mapchip_.yi_);
		Assert.Contains("職人が未設定", Play.Run(app, "wait 1"));
		Assert.Contains(other.name_, Keys(app, "select"));
		Keys(app, "select");

		Assert.Equal(other.id_, kitchen.human_.characterIndex_);
		Assert.Equal(SubForm.TYPE_BUILD_INFO, Assert.IsType<SubForm>(Top()).type_);
	}

	[Fact]
	public void AfterTheShopExtensionAFacilityIsMovedForTheRelocationPrice()
	{
		IApplication app = Play.NewShop();
		AppData apdat = Data();
		// What the 店舗拡張 plan does when it finishes: お茶処 and 配置替え in the build list.
		apdat.ExecuteScript(apdat.planData_.First(plan => plan.name_ == "店舗拡張").finishScript_, false);
		Play.CloseWindows(app);
		long money = apdat.save_.lngs[0];
		string shown = FromMenu(app);
		for (int i = 0; i < 5 && !shown.Contains("配置替え"); i++)
		{
			shown = Keys(app, "down");
		}
		Assert.Contains("配置替え", shown);
		Assert.Contains("どの施設を配置換えしますか？", Keys(app, "select"));
		// The kitchen, picked up by two taps, put down on a free cell by two more.
		game.MapChip kitchen = ((game.Building)apdat.map_.modelTable_[17].elementData[0]).mapchip_;
		Play.TapCell(app, kitchen.xi_, kitchen.yi_);
		Play.TapCell(app, kitchen.xi_, kitchen.yi_);
		game.MapChip free = Play.FreeCell(17);
		Play.TapCell(app, free.xi_, free.yi_);
		Play.TapCell(app, free.xi_, free.yi_);

		Assert.Equal(money - 5000, apdat.save_.lngs[0]);
		Assert.Equal(17, free.GetModelId());
		Assert.NotEqual(17, kitchen.GetModelId());
	}
}
