using System;
using game;
using main;
using kairo.unity.form;
using Xunit;

/// <summary>Customers and staff going through the shop (game.Human), run through the host from a new game.</summary>
public class HumanTests
{
	private static main.AppData Data()
	{
		return main.AppData.GetInstance();
	}

	private static FormBase Top()
	{
		return form.FormManager.GetInstance().GetTopForm();
	}

	/// <summary>Runs frames, closing the windows that open over the shop, until done holds; whether it did.</summary>
	private static bool Frames(IApplication app, int frames, Func<bool> done)
	{
		for (int i = 0; i < frames && !done(); i++)
		{
			Assert.Null(Host.Command(app, Top() != Data().frmGame_ && i % 2 == 0 ? "select" : "wait 1"));
		}
		return done();
	}

	private static Building Register()
	{
		return (Building)Data().map_.modelTable_[13].elementData[0];
	}

	/// <summary>A customer of the first customer type come to eat, standing in front of the register.</summary>
	private static Human NewCustomer()
	{
		Human human = Data().CreateHuman(Human.TYPE_CUSTOMER, Data().customers_[0].id_);
		human.customerType_ = Human.CUSTOMERTYPE_EAT;
		int[] front = AppData.DIRECT1[Register().GetRotateDirect()];
		human.SetPosition(Data().GetCellCenter(Register().mapchip_.xi_ + front[0], Register().mapchip_.yi_ + front[1]), Human.DIR_DOWN);
		return human;
	}

	private static Human Worker(int workType)
	{
		for (int i = 0; i < Data().humans_[Human.TYPE_WORKER].elementCount; i++)
		{
			Human worker = (Human)Data().humans_[Human.TYPE_WORKER].elementData[i];
			if (worker.workType_ == workType)
			{
				return worker;
			}
		}
		return null;
	}

	private static Human Customer(Func<Human, bool> which)
	{
		for (int i = 0; i < Data().humans_[Human.TYPE_CUSTOMER].elementCount; i++)
		{
			Human human = (Human)Data().humans_[Human.TYPE_CUSTOMER].elementData[i];
			if (which(human))
			{
				return human;
			}
		}
		return null;
	}

	/// <summary>
	/// Through the host, a new game's start map is a shop that works: with a talk window closed now
	/// and then, customers pay (the money shown rises) and the shop information counts them.
	/// </summary>
	[Fact]
	public void ANewGamesShopTakesMoneyFromCustomersItCounts()
	{
		IApplication app = Play.Start(Play.NewSaves());
		string shown = Play.Run(app, "wait 2", "down", "select");
		for (int i = 0; i < 60; i++)
		{
			shown += Play.Run(app, "wait 100", "select");
		}
		// The talks that are open read (the day's closing one may have just begun), 情報 → 店舗情報.
		Play.CloseWindows(app);
		shown += Play.Run(app, "soft2", "down", "down", "down", "down", "down", "select", "down", "down", "select");
		System.Text.RegularExpressions.MatchCollection money = System.Text.RegularExpressions.Regex.Matches(shown, @"^\\([0-9,]+)$", System.Text.RegularExpressions.RegexOptions.Multiline);
		bool rose = false;
		for (int i = 1; i < money.Count; i++)
		{
			rose |= long.Parse(money[i].Groups[1].Value.Replace(",", "")) > long.Parse(money[i - 1].Groups[1].Value.Replace(",", ""));
		}
		Assert.True(rose, "the money never rose");
		string[] info = shown.Substring(shown.LastIndexOf("来客\n")).Split('\n');
		Assert.True(int.Parse(info[1].TrimEnd('人')) > 0);
	}

	[Fact]
	public void ACustomerComesInEatsAndPaysAtTheRegister()
	{
		IApplication app = Play.NewShop();
		Assert.True(Frames(app, 2500, () => Customer(h => h.plates_.elementCount > 0) != null), "no customer ate");
		Human eater = Customer(h => h.plates_.elementCount > 0);
		Assert.True(Data().save_.ints[70] > 0);
		Human.EatRecord meal = (Human.EatRecord)eater.history_.elementData[0];
		Assert.Equal(meal.recipe_.GetPrice(), meal.price_);
		Assert.True(eater.price_ >= meal.price_);

		int customers = Data().save_.ints[49];
		long gained = 0;
		for (int i = 0; i < 3000 && Data().save_.ints[49] == customers; i++)
		{
			long money = Data().save_.lngs[0];
			Frames(app, 1, () => false);
			gained = Data().save_.lngs[0] - money;
		}
		Assert.Equal(customers + 1, Data().save_.ints[49]);
		Assert.True(gained > 0);
		Assert.True(Data().recordReports_[0][0][0] >= gained);
	}

	/// <summary>A seated customer who orders chooses among the three best affordable recipes: of six
	/// copies of one recipe (one affinity), the better ones listed last.</summary>
	[Fact]
	public void ASeatedCustomerOrdersOneOfTheThreeBestRecipes()
	{
		IApplication app = Play.NewShop();
		Recipe first = (Recipe)Data().recipes_[1].elementData[0];
		Data().recipes_[0].RemoveAllElements();
		Data().recipes_[1].RemoveAllElements();
		for (int rank = 1; rank <= 6; rank++)
		{
			Recipe copy = new Recipe(first);
			copy.qualityRank_ = rank;
			Data().recipes_[1].AddElement(copy);
		}
		Assert.True(Frames(app, 3000, () => Customer(h => h.state_ == Human.STATE_SEAT && h.sushi_ == null) != null), "no customer sat");
		Human guest = Customer(h => h.state_ == Human.STATE_SEAT && h.sushi_ == null);
		// Past the first month (no orders then), its tea drunk, nothing eaten for a while: it
		// orders, at random, on some of these frames.
		Data().save_.ints[2] = 4;
		for (int i = 0; i < 300 && guest.order_ == null; i++)
		{
			guest.ClearScript();
			guest.teaCount_ = 1;
			guest.mealMode_ = guest.GetMealMode();
			guest.facilityDesire_ = 0;
			guest.lastEatenTime_ = 379;
			guest.Action();
		}
		Assert.True(guest.order_.qualityRank_ >= 4);
	}

	[Fact]
	public void TheCookPutsTheDishesHeMakesOnTheLane()
	{
		IApplication app = Play.NewShop();
		Human cook = Worker(Human.WORKTYPE_COOK);
		Assert.NotNull(cook);
		Lane lane = cook.GetProvideLane();
		Assert.NotNull(lane);
		Lane[] chain = Data().map_.laneChains_[lane.chain_];
		Assert.True(Frames(app, 600, () => Array.Exists(chain, l => l.sushi_.elementCount > 0)), "no dish on the lane");
		Assert.True(cook.makeRecipe_.info_[Recipe.INFO_TOTAL_PROVIDE] > 0);
		Assert.Same(cook.workshop_, Data().map_.GetMapChip(cook.x_, cook.y_).GetBuilding());
	}

	/// <summary>
	/// The register has two base nodes, so a customer being received and one paying are served at
	/// once; a third waits for a node.
	/// </summary>
	[Fact]
	public void TheRegisterServesAReceptionAndAPaymentAtOnceAtItsTwoNodes()
	{
		Play.NewShop();
		Building register = Register();
		Human received = NewCustomer();
		Human paying = NewCustomer();
		Human third = NewCustomer();
		int[] queueTypes = { Human.QUEUETYPE_RECEPTION, Human.QUEUETYPE_VISIT, Human.QUEUETYPE_VISIT };
		Human[] humans = { received, paying, third };
		for (int i = 0; i < humans.Length; i++)
		{
			humans[i].queueType_ = queueTypes[i];
			humans[i].queueXi_ = register.mapchip_.xi_;
			humans[i].queueYi_ = register.mapchip_.yi_;
			humans[i].queueIndex_ = 0;
		}
		Assert.True(received.ArriveQueue());
		Assert.Equal(Human.SCR_RECEIPT, ((int[])received.script_.elementData[received.script_.elementCount - 1])[0]);
		Assert.True(paying.ArriveQueue());
		Assert.Equal(Human.SCR_REGI, ((int[])paying.script_.elementData[paying.script_.elementCount - 1])[0]);
		Assert.NotEqual(received.queueBaseNode_, paying.queueBaseNode_);
		Assert.False(third.ArriveQueue());
		Assert.Equal(-1, third.queueBaseNode_);
	}

	[Fact]
	public void ACustomerGivingUpAQueueGoesBackToTheSeatItLeftElseLeaves()
	{
		Play.NewShop();
		Building seat = null;
		for (int i = 0; i < Data().map_.modelTypeTable_[3].elementCount && seat == null; i++)
		{
			Building lane = (Building)Data().map_.modelTypeTable_[3].elementData[i];
			seat = lane.CheckSeat() ? lane : null;
		}
		Human back = NewCustomer();
		back.seat_ = seat;
		back.flag_ |= Human.FLAG_TEMPLEFT;
		back.ReturnQueue(false);
		Assert.Same(seat, back.visit_);
		Assert.False(back.Check(Human.FLAG_EXIT));

		Human leaving = NewCustomer();
		leaving.seat_ = seat;
		leaving.flag_ |= Human.FLAG_TEMPLEFT;
		leaving.ReturnQueue(true);
		Assert.Null(leaving.seat_);
		Assert.True(leaving.Check(Human.FLAG_EXIT));
	}

	[Fact]
	public void AtClosingTheCooksGoOffDutyAndTheCashierStaysForTheCustomers()
	{
		IApplication app = Play.NewShop();
		Human cook = Worker(Human.WORKTYPE_COOK);
		Human cashier = Worker(Human.WORKTYPE_REGI);
		cook.ShopOut(false);
		cashier.ShopOut(false);
		Assert.False(cashier.Check(Human.FLAG_EXIT));
		Assert.True(cook.Check(Human.FLAG_EXIT));
		Assert.True(Frames(app, 40, () => cook.state_ == Human.STATE_HIDE));
		Assert.Equal(cook.GetCharacter().status_[0], cook.power_);
	}

	[Fact]
	public void BusinessEndsAfterClosingTimeOnceTheCustomersInsideHaveLeft()
	{
		Play.NewShop();
		int[] ints = Data().save_.ints;
		ints[2] = 5;
		ints[3] = 3;
		ints[4] = 5 * 3600 * 4;
		Assert.Equal(71, Data().GetSeasonHour());
		Human customer = NewCustomer();
		customer.flag_ |= Human.FLAG_ENTERING;
		Assert.False(Data().CheckLaneEnd());
		customer.flag_ |= Human.FLAG_EXIT;
		Assert.True(Data().CheckLaneEnd());
		ints[4] = 4 * 3600 * 4;
		Assert.False(Data().CheckLaneEnd());
	}
}
