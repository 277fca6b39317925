/*
 * Drives the shop screen through the host from a new game (Play.NewShop). It checks the clock,
 * contest invitations, a cook's arrival, the main menu, the speed setting, the lite limit,
 * building and demolishing lanes, the ranking bonus, facility taps and speech balloons. The
 * helpers read the AppData and FormManager singletons, so each assertion sees the state right
 * after the commands run. Loops are bounded by a run count and call Play.CloseWindows between
 * runs, so the shop screen is on top again for the next waits.
 */
using System;
using System.Linq;
using kairo.unity.form;
using kairo.unity.ui;
using Xunit;

/// <summary>The shop screen (form.GameForm) run through the host from a new game.</summary>
public class GameFormTests
{
	private static main.AppData Data()
	{
		return main.AppData.GetInstance();
	}

	private static FormBase FormManagerTop()
	{
		return form.FormManager.GetInstance().GetTopForm();
	}

	/// <summary>The day count: 4 days a month, 12 months a year.</summary>
	private static int Day()
	{
		int[] ints = Data().save_.ints;
		// The year counts 12 months of 4 days each: year 1, month 2, day 3 gives (1*12+2)*4+3 =
		// 59.
		return (ints[1] * 12 + ints[2]) * 4 + ints[3];
	}

	[Fact]
	public void FramesOfANewGameRunTheClockOnADay()
	{
		IApplication app = Play.NewShop();
		string shown = Play.Run(app, "wait 1");
		// The first printed line is the money in lngs[0], formatted by YEN, and the last line is
		// the soft key labels.
		Assert.StartsWith(form.MyFormBase.YEN(Data().save_.lngs[0]) + Environment.NewLine, shown);
		Assert.EndsWith("[] [メニュー]" + Environment.NewLine, shown);
		int day = Day();
		int time = Data().save_.ints[4];
		// The loop allows up to 40 runs of 50 frames for the day to turn, and it stops as soon as
		// it does.
		for (int i = 0; i < 40 && Day() == day; i++)
		{
			Play.Run(app, "wait 50");
			Play.CloseWindows(app);
		}
		Assert.Equal(day + 1, Day());
		// ints[4] is the time within the day, so this shows the clock itself moved and not only
		// the day count.
		Assert.NotEqual(time, Data().save_.ints[4]);
	}

	[Fact]
	public void AContestLeftOpenBringsItsInvitation()
	{
		IApplication app = Play.NewShop();
		int day = Day();
		string shown = "";
		// Windows are closed only while no invitation shows, so the invitation text stays in shown
		// when the loop stops.
		for (int i = 0; i < 2000 && Day() < day + 20 && !shown.Contains("応募できる"); i++)
		{
			shown = Play.Run(app, "wait 20");
			if (!shown.Contains("応募できる"))
			{
				Play.CloseWindows(app);
			}
		}
		Assert.Contains("応募できる", shown);
	}

	[Fact]
	public void ABonfireLitAtNightBringsItsCookToTheShop()
	{
		IApplication app = Play.NewShop();
		// Model 46 is built, already finished, on the first free cell. The cook's state_ must go
		// from 0 to 1 by the time the talk containing 働かせて appears.
		Play.Build(46);
		data.Character cook = Data().characters_[main.AppData.CHARA_COOK_KAIRO];
		Assert.Equal(0, cook.state_);
		string shown = "";
		for (int i = 0; i < 500 && !shown.Contains("働かせて"); i++)
		{
			shown = Play.Run(app, "wait 10");
			if (!shown.Contains("働かせて"))
			{
				Play.CloseWindows(app);
			}
		}

		Assert.True(Data().CheckLamp());
		Assert.Equal(1, cook.state_);
	}

	[Fact]
	public void TheMenuKeyAndATouchOnTheTopBarOpenTheMainMenu()
	{
		IApplication app = Play.NewShop();
		// The first soft2 opens a SubForm of type 2 listing 建築. A second soft2 returns to the
		// shop, whose last line is the soft keys again.
		string shown = Play.Run(app, "soft2", "wait 2");
		form.SubForm menu = Assert.IsType<form.SubForm>(FormManagerTop());
		Assert.Equal(2, menu.type_);
		Assert.Contains("建築", shown);
		Assert.EndsWith("[] [メニュー]" + Environment.NewLine, Play.Run(app, "soft2", "wait 2"));
		Assert.Same(Data().frmGame_, FormManagerTop());

		// A tap at (120, 10) on the top bar must open the same menu.
		Play.Run(app, "tap 120 10");
		Assert.Equal(2, Assert.IsType<form.SubForm>(FormManagerTop()).type_);
	}

	[Fact]
	public void TheFastSpeedSettingRunsTwoStepsAFrame()
	{
		IApplication app = Play.NewShop();
		int[] ints = Data().save_.ints;
		int t0 = ints[4];
		Play.Run(app, "wait 1");
		int t1 = ints[4];
		// With SAVE_SPEED at 1, one frame must move the time twice as far as the normal frame: if
		// t1 - t0 is 20, the fast frame adds 40.
		ints[form.GameForm.SAVE_SPEED] = 1;
		Play.Run(app, "wait 1");
		Assert.Same(Data().frmGame_, FormManagerTop());
		Assert.NotEqual(t0, t1);
		Assert.Equal(2 * (t1 - t0), ints[4] - t1);
	}

	[Fact]
	public void TheLiteVersionEndsAtItsLimitAndOpensTheSite()
	{
		IApplication app = Play.NewShop();
		int[] ints = Data().save_.ints;
		// Year 1, month 2, day 3 (day count 59), with the time one below 86400, puts the clock
		// just before the lite limit. Within 5 frames the end message shows; selects then run
		// until the program terminates, having opened URL_SITE with the year still 1.
		ints[1] = 1;
		ints[2] = 2;
		ints[3] = 3;
		ints[4] = 86400 - 1;
		Assert.Contains("おつかれさまでした。", Play.Run(app, "wait 5"));
		for (int i = 0; i < 20 && !app.terminated_; i++)
		{
			Play.Run(app, "select", "wait 3");
		}
		Assert.True(app.terminated_);
		Assert.Equal(kairo.common.cfg.Config.URL_SITE, Canvas.lastUrl_);
		Assert.Equal(1, ints[1]);
	}

	[Fact]
	public void TappedOutLaneIsALoopRunningClockwiseRoundTheArea()
	{
		IApplication app = Play.NewShop();
		form.GameForm shop = Data().frmGame_;
		game.Map map = Data().map_;
		int x = map.lotLeft_ + 1;
		int y = map.lotTop_ + 1;
		// In lane build mode, the first tap brings the cursor to the cell and the second sets the
		// start. Dragging to 3 right and 2 down plans a 4 by 3 ring, which is 2*4 + 2*1 = 10
		// cells, hence the price of 10 pieces.
		shop.BuildMode(20, true);
		Play.TapCell(app, x, y);
		Play.TapCell(app, x, y);
		Assert.Equal(x, shop.buildRoadStartX_);
		string shown = Play.TapCell(app, x + 3, y + 2);
		Assert.Contains("どこまで敷きますか？", shown);
		Assert.Contains(form.MyFormBase.YEN(10 * Data().chipModels_[20].price_), shown);

		// buildMapLane_ holds -1 for cells with no piece; otherwise value % 100 indexes
		// LANE_PARAM. The cell right of the start must hold 2000.
		int[][] plan = shop.buildMapLane_;
		Assert.Equal(2000, plan[y][x + 1]);
		int count = 0;
		for (int yi = 0; yi < plan.Length; yi++)
		{
			for (int xi = 0; xi < plan[yi].Length; xi++)
			{
				if (plan[yi][xi] == -1)
				{
					continue;
				}
				count++;
				// Each piece's next piece leads back to it, as Lane.GetLane joins them.
				int[] param = main.AppData.LANE_PARAM[plan[yi][xi] % 100];
				// param[4] and param[5] step to the next piece; that piece's [2] and [3] must step
				// straight back, so the sums return to xi and yi.
				int[] next = main.AppData.LANE_PARAM[plan[yi + param[5]][xi + param[4]] % 100];
				Assert.Equal(xi, xi + param[4] + next[2]);
				Assert.Equal(yi, yi + param[5] + next[3]);
			}
		}
		Assert.Equal(10, count);
	}

	[Fact]
	public void TheLanePlanIsRedrawnTheFrameTheCursorEntersANewCell()
	{
		IApplication app = Play.NewShop();
		form.GameForm shop = Data().frmGame_;
		game.Map map = Data().map_;
		shop.BuildMode(20, true);
		Play.TapCell(app, map.lotLeft_ + 1, map.lotTop_ + 1);
		Play.TapCell(app, map.lotLeft_ + 1, map.lotTop_ + 1);
		// drawn keeps the offscreen from before the last down press, so a new offscreen object
		// shows the plan was redrawn in the frame the cursor changed cells.
		int xi = shop.buildLaneLastXi_;
		int yi = shop.buildLaneLastYi_;
		form.GameForm.Offscreen drawn = null;
		for (int i = 0; i < 30 && shop.buildLaneLastXi_ == xi && shop.buildLaneLastYi_ == yi; i++)
		{
			drawn = shop.offGameScreen_;
			Play.Run(app, "down");
		}
		Assert.NotEqual(new int[] { xi, yi }, new int[] { shop.buildLaneLastXi_, shop.buildLaneLastYi_ });
		Assert.NotSame(drawn, shop.offGameScreen_);
	}

	[Fact]
	public void DemolishingPartOfALaneTakesItsWholeLoop()
	{
		IApplication app = Play.NewShop();
		game.Map map = Data().map_;
		// lanes counts the cells holding model 20; the start map has 8. x is the leftmost column
		// with a lane piece, and y is the topmost piece in it.
		Func<int> lanes = () => Enumerable.Range(0, map.GetHeightNum()).Sum(yi => Enumerable.Range(0, map.GetWidthNum()).Count(xi => map.mapchips_[yi][xi].GetModelId() == 20));
		int x = Enumerable.Range(0, map.GetWidthNum()).First(xi => Enumerable.Range(0, map.GetHeightNum()).Any(yi => map.mapchips_[yi][xi].GetModelId() == 20));
		int y = Enumerable.Range(0, map.GetHeightNum()).First(yi => map.mapchips_[yi][x].GetModelId() == 20);
		Assert.Equal(8, lanes());
		// 建築 (its talk read), 撤去 (the list's second entry), then the first piece and the one below.
		Play.Run(app, "soft2", "select");
		Play.CloseWindows(app);
		// The first piece is tapped twice, then the one below it brings the question, and a second
		// tap there confirms. The whole loop of 8 must go, not just the two cells.
		Play.Run(app, "soft2", "select", "down", "select", "wait 2");
		Play.TapCell(app, x, y);
		Play.TapCell(app, x, y);
		Assert.Contains("どこまで撤去しますか？", Play.TapCell(app, x, y + 1));
		Play.TapCell(app, x, y + 1);

		Assert.Equal(0, lanes());
		Assert.DoesNotContain("エラー", Play.Run(app, "wait 2"));
	}

	[Fact]
	public void ARiseInTheRankingBringsItsTalkAndItsBonus()
	{
		IApplication app = Play.NewShop();
		form.SubForm ranking = new form.SubForm(form.SubForm.TYPE_RANKING);
		form.FormManager.GetInstance().Push(ranking);
		Play.Run(app, "wait 2");
		// Four sections of 100 points: 400, the third rank.
		for (int i = 0; i < 4; i++)
		{
			ranking.qlist1_[i][1] = 100;
		}
		string shown = "";
		// Output is gathered over every select until the shop is on top, so both the rank talk and
		// the bonus line are caught.
		for (int i = 0; i < 200 && FormManagerTop() != Data().frmGame_; i++)
		{
			shown += Play.Run(app, "select", "wait 3");
		}

		Assert.Equal(2, Data().greatestRank_);
		Assert.Contains("番付が上がって一つ星になった", shown);
		Assert.Contains("副賞『旨味だし』1個獲得", shown);
	}

	[Fact]
	public void ATapOnAFacilityInTheShopOpensItsInformation()
	{
		IApplication app = Play.NewShop();
		form.GameForm shop = Data().frmGame_;
		game.MapChip[][] mapchips = Data().map_.mapchips_;
		game.MapChip facility = null;
		// The facility is the first chip, row by row, whose CheckSelect is true.
		for (int yi = 0; facility == null && yi < mapchips.Length; yi++)
		{
			for (int xi = 0; facility == null && xi < mapchips[yi].Length; xi++)
			{
				if (mapchips[yi][xi] != null && mapchips[yi][xi].CheckSelect())
				{
					facility = mapchips[yi][xi];
				}
			}
		}
		int[] center = Data().GetCellCenter(facility.xi_, facility.yi_, 0, 0);
		// The camera is centred on the facility so that its tap lands inside the view.
		shop.SetCameraPosition(center[0] - shop.VIEW_W / 2, center[1] - shop.VIEW_H / 2);
		Play.Run(app, "wait 1");
		Play.TapCell(app, facility.xi_, facility.yi_);
		form.SubForm info = Assert.IsType<form.SubForm>(FormManagerTop());
		Assert.Equal(22, info.type_);
		Assert.Same(facility, info.mapchip_);
	}

	[Fact]
	public void ACustomersSpeechBalloonInTheViewIsPrinted()
	{
		IApplication app = Play.NewShop();
		int[] ints = Data().save_.ints;
		// The customer stands at the cursor (ints[5], ints[6]). Its balloon, set with 7 and 30,
		// must print 満席… on its own line within one frame and mark the customer drawn.
		game.Human customer = Data().CreateHuman(game.Human.TYPE_CUSTOMER, Data().customers_[0].id_);
		customer.customerType_ = game.Human.CUSTOMERTYPE_EAT;
		// The cursor, at the centre of the view.
		customer.SetPosition(ints[5], ints[6], game.Human.DIR_DOWN);
		customer.SetFukidashi(7, 30);
		Assert.Contains("満席…" + Environment.NewLine, Play.Run(app, "wait 1"));
		Assert.True(customer.draw_);
	}
}
