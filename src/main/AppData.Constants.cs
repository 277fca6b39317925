using kairo.unity.ui;

namespace main
{
	public partial class AppData
	{
		// --------------------------------------
		// Constants and tables
		// --------------------------------------

		/// <summary>Seconds in one hour of the shop clock (GetTime counts seconds).</summary>
		public const int TIME_HOUR = 3600;
		/// <summary>
		/// The new-game event. Its number, 100, also serves the code as the hundred it is: a
		/// percentage base, the full fan and appetite value, the cells per packed map row and the
		/// frames per packed gadget seb.
		/// </summary>
		public const int EVENT_NEWGAME = 100;
		/// <summary>The event of the first recipe; its number is also the shadow's blend ratio.</summary>
		public const int EVENT_FIRST_RECIPE_GET = 128;
		/// <summary>Depth units per screen row, sebs per resource and the per-mille full scale.</summary>
		public const int ZSCALE = 1000;
		/// <summary>The index in characters_ of the cook who joins once the first model-46 building stands.</summary>
		public const int CHARA_COOK_KAIRO = 3;

		/// <summary>Sound numbers that are background music; PlayBgm stops these before another starts.</summary>
		public static readonly int[] BGM = { 0, 1, 2, 3 };
		private const int SOUND_NUM = 16;

		/// <summary>Map steps for the directions up, right, down and left; opposite directions are two apart.</summary>
		public static readonly int[][] DIRECT1 = {
			new int[] { 0, -1 },
			new int[] { 1, 0 },
			new int[] { 0, 1 },
			new int[] { -1, 0 },
		};
		/// <summary>The route search's step order; DIRECT3_DIR gives each step's direction in DIRECT1.</summary>
		public static readonly int[][] DIRECT3 = {
			new int[] { 1, 0 },
			new int[] { -1, 0 },
			new int[] { 0, 1 },
			new int[] { 0, -1 },
		};
		public static readonly int[] DIRECT3_DIR = { 1, 3, 2, 0 };
		/// <summary>
		/// The DIRECT1 directions on screen, in half-cell isometric units: x is doubled by the
		/// callers, so (1, -1) is 2 px right and 1 px up per step.
		/// </summary>
		public static readonly int[][] DIRECT4 = {
			new int[] { 1, -1 },
			new int[] { 1, 1 },
			new int[] { -1, 1 },
			new int[] { -1, -1 },
		};
		/// <summary>Route types GetLowestMapChip tries, in order: walkway first, then the staff route.</summary>
		public static readonly int[] ROUTE_TYPE = { 0, 1 };

		/// <summary>
		/// One row per lane type (the lane chip's frame): the entry and exit directions, then the
		/// cell step back to the previous lane (2, 3) and on to the next one (4, 5).
		/// </summary>
		public static readonly int[][] LANE_PARAM = {
			new int[] { 3, 1, -1, 0, 1, 0 },
			new int[] { 1, 3, 1, 0, -1, 0 },
			new int[] { 0, 2, 0, -1, 0, 1 },
			new int[] { 2, 0, 0, 1, 0, -1 },
			new int[] { 3, 0, -1, 0, 0, -1 },
			new int[] { 3, 2, -1, 0, 0, 1 },
			new int[] { 1, 0, 1, 0, 0, -1 },
			new int[] { 1, 2, 1, 0, 0, 1 },
			new int[] { 0, 1, 0, -1, 1, 0 },
			new int[] { 0, 3, 0, -1, -1, 0 },
			new int[] { 2, 1, 0, 1, 1, 0 },
			new int[] { 2, 3, 0, 1, -1, 0 },
		};
		/// <summary>
		/// Plate positions along each lane type, from entry to exit, in pixels from the chip's draw
		/// point: twenty a cell (the readers put a plate on at 6 before the middle, take it off at
		/// the middle and keep plates 5 apart), from the entry side's edge through the cell's centre
		/// to the exit side's edge.
		/// </summary>
		public static readonly int[][][] LANE_POSITION = {
			new int[][] {
				new int[] { 16, 8 }, new int[] { 17, 9 }, new int[] { 19, 9 }, new int[] { 20, 10 }, new int[] { 22, 11 }, new int[] { 23, 12 }, new int[] { 25, 12 }, new int[] { 26, 13 }, new int[] { 28, 14 }, new int[] { 29, 15 },
				new int[] { 31, 15 }, new int[] { 32, 16 }, new int[] { 34, 17 }, new int[] { 35, 18 }, new int[] { 37, 18 }, new int[] { 38, 19 }, new int[] { 40, 20 }, new int[] { 41, 21 }, new int[] { 43, 21 }, new int[] { 44, 22 },
			},
			new int[][] {
				new int[] { 44, 22 }, new int[] { 43, 21 }, new int[] { 41, 21 }, new int[] { 40, 20 }, new int[] { 38, 19 }, new int[] { 37, 18 }, new int[] { 35, 18 }, new int[] { 34, 17 }, new int[] { 32, 16 }, new int[] { 31, 15 },
				new int[] { 29, 15 }, new int[] { 28, 14 }, new int[] { 26, 13 }, new int[] { 25, 12 }, new int[] { 23, 12 }, new int[] { 22, 11 }, new int[] { 20, 10 }, new int[] { 19, 9 }, new int[] { 17, 9 }, new int[] { 16, 8 },
			},
			new int[][] {
				new int[] { 44, 8 }, new int[] { 43, 9 }, new int[] { 41, 9 }, new int[] { 40, 10 }, new int[] { 38, 11 }, new int[] { 37, 12 }, new int[] { 35, 12 }, new int[] { 34, 13 }, new int[] { 32, 14 }, new int[] { 31, 15 },
				new int[] { 29, 15 }, new int[] { 28, 16 }, new int[] { 26, 17 }, new int[] { 25, 18 }, new int[] { 23, 18 }, new int[] { 22, 19 }, new int[] { 20, 20 }, new int[] { 19, 21 }, new int[] { 17, 21 }, new int[] { 16, 22 },
			},
			new int[][] {
				new int[] { 16, 22 }, new int[] { 17, 21 }, new int[] { 19, 21 }, new int[] { 20, 20 }, new int[] { 22, 19 }, new int[] { 23, 18 }, new int[] { 25, 18 }, new int[] { 26, 17 }, new int[] { 28, 16 }, new int[] { 29, 15 },
				new int[] { 31, 15 }, new int[] { 32, 14 }, new int[] { 34, 13 }, new int[] { 35, 12 }, new int[] { 37, 12 }, new int[] { 38, 11 }, new int[] { 40, 10 }, new int[] { 41, 9 }, new int[] { 43, 9 }, new int[] { 44, 8 },
			},
			new int[][] {
				new int[] { 16, 8 }, new int[] { 17, 9 }, new int[] { 19, 9 }, new int[] { 20, 10 }, new int[] { 22, 11 }, new int[] { 23, 12 }, new int[] { 25, 12 }, new int[] { 26, 13 }, new int[] { 28, 14 }, new int[] { 29, 15 },
				new int[] { 31, 15 }, new int[] { 32, 14 }, new int[] { 34, 13 }, new int[] { 35, 12 }, new int[] { 37, 12 }, new int[] { 38, 11 }, new int[] { 40, 10 }, new int[] { 41, 9 }, new int[] { 43, 9 }, new int[] { 44, 8 },
			},
			new int[][] {
				new int[] { 16, 8 }, new int[] { 17, 9 }, new int[] { 19, 9 }, new int[] { 20, 10 }, new int[] { 22, 11 }, new int[] { 23, 12 }, new int[] { 25, 12 }, new int[] { 26, 13 }, new int[] { 28, 14 }, new int[] { 29, 15 },
				new int[] { 29, 15 }, new int[] { 28, 16 }, new int[] { 26, 17 }, new int[] { 25, 18 }, new int[] { 23, 18 }, new int[] { 22, 19 }, new int[] { 20, 20 }, new int[] { 19, 21 }, new int[] { 17, 21 }, new int[] { 16, 22 },
			},
			new int[][] {
				new int[] { 44, 22 }, new int[] { 43, 21 }, new int[] { 41, 21 }, new int[] { 40, 20 }, new int[] { 38, 19 }, new int[] { 37, 18 }, new int[] { 35, 18 }, new int[] { 34, 17 }, new int[] { 32, 16 }, new int[] { 31, 15 },
				new int[] { 31, 15 }, new int[] { 32, 14 }, new int[] { 34, 13 }, new int[] { 35, 12 }, new int[] { 37, 12 }, new int[] { 38, 11 }, new int[] { 40, 10 }, new int[] { 41, 9 }, new int[] { 43, 9 }, new int[] { 44, 8 },
			},
			new int[][] {
				new int[] { 44, 22 }, new int[] { 43, 21 }, new int[] { 41, 21 }, new int[] { 40, 20 }, new int[] { 38, 19 }, new int[] { 37, 18 }, new int[] { 35, 18 }, new int[] { 34, 17 }, new int[] { 32, 16 }, new int[] { 31, 15 },
				new int[] { 29, 15 }, new int[] { 28, 16 }, new int[] { 26, 17 }, new int[] { 25, 18 }, new int[] { 23, 18 }, new int[] { 22, 19 }, new int[] { 20, 20 }, new int[] { 19, 21 }, new int[] { 17, 21 }, new int[] { 16, 22 },
			},
			new int[][] {
				new int[] { 44, 8 }, new int[] { 43, 9 }, new int[] { 41, 9 }, new int[] { 40, 10 }, new int[] { 38, 11 }, new int[] { 37, 12 }, new int[] { 35, 12 }, new int[] { 34, 13 }, new int[] { 32, 14 }, new int[] { 31, 15 },
				new int[] { 31, 15 }, new int[] { 32, 16 }, new int[] { 34, 17 }, new int[] { 35, 18 }, new int[] { 37, 18 }, new int[] { 38, 19 }, new int[] { 40, 20 }, new int[] { 41, 21 }, new int[] { 43, 21 }, new int[] { 44, 22 },
			},
			new int[][] {
				new int[] { 44, 8 }, new int[] { 43, 9 }, new int[] { 41, 9 }, new int[] { 40, 10 }, new int[] { 38, 11 }, new int[] { 37, 12 }, new int[] { 35, 12 }, new int[] { 34, 13 }, new int[] { 32, 14 }, new int[] { 31, 15 },
				new int[] { 29, 15 }, new int[] { 28, 14 }, new int[] { 26, 13 }, new int[] { 25, 12 }, new int[] { 23, 12 }, new int[] { 22, 11 }, new int[] { 20, 10 }, new int[] { 19, 9 }, new int[] { 17, 9 }, new int[] { 16, 8 },
			},
			new int[][] {
				new int[] { 16, 22 }, new int[] { 17, 21 }, new int[] { 19, 21 }, new int[] { 20, 20 }, new int[] { 22, 19 }, new int[] { 23, 18 }, new int[] { 25, 18 }, new int[] { 26, 17 }, new int[] { 28, 16 }, new int[] { 29, 15 },
				new int[] { 31, 15 }, new int[] { 32, 16 }, new int[] { 34, 17 }, new int[] { 35, 18 }, new int[] { 37, 18 }, new int[] { 38, 19 }, new int[] { 40, 20 }, new int[] { 41, 21 }, new int[] { 43, 21 }, new int[] { 44, 22 },
			},
			new int[][] {
				new int[] { 16, 22 }, new int[] { 17, 21 }, new int[] { 19, 21 }, new int[] { 20, 20 }, new int[] { 22, 19 }, new int[] { 23, 18 }, new int[] { 25, 18 }, new int[] { 26, 17 }, new int[] { 28, 16 }, new int[] { 29, 15 },
				new int[] { 29, 15 }, new int[] { 28, 14 }, new int[] { 26, 13 }, new int[] { 25, 12 }, new int[] { 23, 12 }, new int[] { 22, 11 }, new int[] { 20, 10 }, new int[] { 19, 9 }, new int[] { 17, 9 }, new int[] { 16, 8 },
			},
		};
		/// <summary>
		/// The cell steps from each lane type (the lane chip's frame) toward the inside of a
		/// clockwise loop, along which the floor is laid up to the next lane: one step for a straight
		/// piece, two for an inner corner, and for an outer corner the two neighbouring lanes.
		/// </summary>
		public static readonly int[][] LANE_CLOSE = {
			new int[] { 0, 1 },
			new int[] { 0, -1 },
			new int[] { -1, 0 },
			new int[] { 1, 0 },
			new int[] { 0, 1, 1, 0 },
			new int[] { -1, 0, 0, 1 },
			new int[] { 1, 0, 0, -1 },
			new int[] { 0, -1, -1, 0 },
			new int[] { -1, 0, 0, 1 },
			new int[] { -1, 0, 0, -1 },
			new int[] { 1, 0, 0, 1 },
			new int[] { 1, 0, 0, -1 },
		};

		/// <summary>
		/// One row per body seb: [0] 1 when the motion plays once and holds its last frame, 0 when
		/// it loops; [1] ticks per frame; [2] the BODY_SETS row of its four facings, or -1 when it
		/// has none. Each physique has its own copy of the bodies, BODY_PARAMS.Length sebs apart.
		/// </summary>
		public static readonly int[][] BODY_PARAMS = {
			new int[] { 0, 4, -1 },
			new int[] { 0, 4, -1 },
			new int[] { 0, 4, 0 },
			new int[] { 0, 4, 0 },
			new int[] { 0, 4, 0 },
			new int[] { 0, 4, 0 },
			new int[] { 0, 4, 1 },
			new int[] { 0, 4, 1 },
			new int[] { 0, 4, 1 },
			new int[] { 0, 4, 1 },
			new int[] { 0, 4, 2 },
			new int[] { 0, 4, 2 },
			new int[] { 0, 4, 2 },
			new int[] { 0, 4, 2 },
			new int[] { 0, 4, 3 },
			new int[] { 0, 4, 3 },
			new int[] { 0, 4, 3 },
			new int[] { 0, 4, 3 },
			new int[] { 0, 4, 4 },
			new int[] { 0, 4, 4 },
			new int[] { 0, 4, 4 },
			new int[] { 0, 4, 4 },
			new int[] { 0, 4, 5 },
			new int[] { 0, 4, 5 },
			new int[] { 0, 4, 5 },
			new int[] { 0, 4, 5 },
			new int[] { 0, 4, 6 },
			new int[] { 0, 4, 6 },
			new int[] { 0, 4, 6 },
			new int[] { 0, 4, 6 },
			new int[] { 0, 4, 7 },
			new int[] { 0, 4, 7 },
			new int[] { 0, 4, 7 },
			new int[] { 0, 4, 7 },
			new int[] { 0, 4, 8 },
			new int[] { 0, 4, 8 },
			new int[] { 0, 4, 8 },
			new int[] { 0, 4, 8 },
			new int[] { 0, 4, 9 },
			new int[] { 0, 4, 9 },
			new int[] { 0, 4, 9 },
			new int[] { 0, 4, 9 },
			new int[] { 0, 4, 10 },
			new int[] { 0, 4, 10 },
			new int[] { 0, 4, 10 },
			new int[] { 0, 4, 10 },
			new int[] { 0, 4, 11 },
			new int[] { 0, 4, 11 },
			new int[] { 0, 4, 11 },
			new int[] { 0, 4, 11 },
			new int[] { 0, 4, 12 },
			new int[] { 0, 4, 12 },
			new int[] { 0, 4, 12 },
			new int[] { 0, 4, 12 },
			new int[] { 0, 4, 13 },
			new int[] { 0, 4, 13 },
			new int[] { 0, 4, 13 },
			new int[] { 0, 4, 13 },
			new int[] { 0, 4, 14 },
			new int[] { 0, 4, 14 },
			new int[] { 0, 4, 14 },
			new int[] { 0, 4, 14 },
			new int[] { 0, 4, 15 },
			new int[] { 0, 4, 15 },
			new int[] { 0, 4, 15 },
			new int[] { 0, 4, 15 },
			new int[] { 0, 4, 16 },
			new int[] { 0, 4, 16 },
			new int[] { 0, 4, 16 },
			new int[] { 0, 4, 16 },
			new int[] { 0, 4, 17 },
			new int[] { 0, 4, 17 },
			new int[] { 0, 4, 17 },
			new int[] { 0, 4, 17 },
			new int[] { 0, 4, 18 },
			new int[] { 0, 4, 18 },
			new int[] { 0, 4, 18 },
			new int[] { 0, 4, 18 },
			new int[] { 0, 4, 19 },
			new int[] { 0, 4, 19 },
			new int[] { 0, 4, 19 },
			new int[] { 0, 4, 19 },
			new int[] { 0, 4, -1 },
			new int[] { 1, 3, -1 },
			new int[] { 1, 3, -1 },
			new int[] { 0, 4, -1 },
			new int[] { 0, 4, -1 },
			new int[] { 0, 4, -1 },
			new int[] { 1, 3, -1 },
			new int[] { 1, 3, -1 },
			new int[] { 0, 4, -1 },
			new int[] { 0, 4, -1 },
			new int[] { 0, 4, -1 },
			new int[] { 0, 4, -1 },
			new int[] { 0, 4, -1 },
			new int[] { 0, 4, -1 },
		};
		/// <summary>The body sebs of one motion facing up, right, down and left.</summary>
		public static readonly int[][] BODY_SETS = {
			new int[] { 2, 3, 4, 5 },
			new int[] { 6, 7, 8, 9 },
			new int[] { 10, 11, 12, 13 },
			new int[] { 14, 15, 16, 17 },
			new int[] { 18, 19, 20, 21 },
			new int[] { 22, 23, 24, 25 },
			new int[] { 26, 27, 28, 29 },
			new int[] { 30, 31, 32, 33 },
			new int[] { 34, 35, 36, 37 },
			new int[] { 38, 39, 40, 41 },
			new int[] { 42, 43, 44, 45 },
			new int[] { 46, 47, 48, 49 },
			new int[] { 50, 51, 52, 53 },
			new int[] { 54, 55, 56, 57 },
			new int[] { 58, 59, 60, 61 },
			new int[] { 62, 63, 64, 65 },
			new int[] { 66, 67, 68, 69 },
			new int[] { 70, 71, 72, 73 },
			new int[] { 74, 75, 76, 77 },
			new int[] { 78, 79, 80, 81 },
		};

		/// <summary>Rows of {half stars, highest total score}; a total takes the first row it does not exceed.</summary>
		public static readonly int[][] RANKING_RANK_PARAM = {
			new int[] { 0, 199 },
			new int[] { 1, 399 },
			new int[] { 2, 599 },
			new int[] { 3, 799 },
			new int[] { 4, 999 },
			new int[] { 5, 1199 },
			new int[] { 6, 1399 },
			new int[] { 7, 1599 },
			new int[] { 8, 1799 },
			new int[] { 9, 1949 },
			new int[] { 10, 2000 },
		};
		/// <summary>Prize money for each RANKING_RANK_PARAM row; every rank gets one (the ranking window gives it without a check).</summary>
		public static readonly int[] RANKING_RANK_PRIZE = { 1000, 5000, 10000, 20000, 30000, 50000, 80000, 120000, 160000, 200000, 300000 };

		/// <summary>The rows of the balance sheet; the report index passed to AddMoney and SubMoney.</summary>
		public static readonly string[] REPORTTEXT = { "売上", "設備", "コンクール", "維持費", "人件費", "試作", "その他" };
		/// <summary>Bit 1: the row shows income; bit 2: the row shows spending.</summary>
		public static readonly int[] REPORTFLAGS = { 1, 3, 1, 2, 2, 2, 3 };

		/// <summary>Season names in GetSeason order.</summary>
		public static readonly string[] SEASONNAME = { "春", "夏", "秋", "冬" };

		/// <summary>Tech thresholds; each one passed adds 100 to the development score.</summary>
		public static readonly int[] DEVBASE = { 20, 50, 100, 200, 400 };
		/// <summary>
		/// Development bands of the score, {start, end, ratio0 from, ratio1 from, ratio0 to,
		/// ratio1 to}: ratio0 is the success percentage and ratio1 the great-success percentage.
		/// </summary>
		public static readonly int[][] DEVELOP_PARAM = {
			new int[] { -1000, -200, 0, 0, 5, 0 },
			new int[] { -200, -100, 5, 0, 20, 0 },
			new int[] { -100, 0, 20, 0, 50, 5 },
			new int[] { 0, 100, 50, 5, 80, 15 },
			new int[] { 100, 300, 80, 15, 100, 40 },
		};
		/// <summary>What the cooks say about a development, one per DEVELOP_PARAM band.</summary>
		public static readonly string[] DEVELOP_COMMENT = { "とても無理そうです", "かなり難しそうです", "五分五分です", "うまくいきそうです", "自信があります" };

		/// <summary>
		/// Speech balloon texts by balloon id. Ids 0 and 1 carry the energy mark beside the text
		/// and id 52 is shown in Japanese only.
		/// </summary>
		public static readonly string[] FUKIDASHITEXT = {
			"元気!", "元気!!", "ふぅ", "!", "?", "♪", "…", "満席…",
			"お待たせ", "いらっしゃい", "ありがとう", "うまい!", "おいしい", "まずい…", "高い…", "安い!",
			"注文!", "おあいそ", "おかわり", "やった!", "残念…", "がんばる!", "ドキドキ", "眠い…",
			"楽しい!", "すごい!", "いいね!", "なるほど", "ふむふむ", "おおっ!", "ぐぅ…", "はやく!",
			"お茶", "乾杯!", "ランクアップ!", "いい椅子!", "混んでる…", "新作!", "おすすめ!", "ごちそうさま",
			"また来るね", "遊ぶ!", "休憩", "掃除", "準備OK", "できた!", "運ぶよ", "いらっしゃいませ",
			"寒い…", "暑い…", "雨…", "きれい!", "もうかりまっか", "腹ぺこ", "満腹", "よし!",
			"帰ろう", "がっかり", "行列だ", "ひと休み",
		};
		/// <summary>
		/// One row per balloon: [0] motion (0 still, 1 bobs for the first 16 ticks, 2 rises, 3
		/// sinks, 4 keeps bobbing), [1] 1 for red text, 0 for blue.
		/// </summary>
		public static readonly int[][] FUKIDASHIPARAM = MakeFukidashiParam();
		/// <summary>The balloon text looked up for translation when a balloon is drawn.</summary>
		private static readonly string[] fukidashi = FUKIDASHITEXT;

		/// <summary>
		/// Soft-key labels by number: 0 none, 1 decide, 2 back, 3 close, 4 menu, 5 the site,
		/// 6 remove, 7 details, 8 sort, 9 rotate, 10 done, 11 switch tab, 12 yes, 13 delete,
		/// 14 edit (a recipe's rename and erase), 15 rename, 16 decide (the only action left).
		/// </summary>
		public static readonly string[] softLabels_ = {
			"", "決定", "戻る", "閉じる", "メニュー", "サイトへ", "外す", "詳細",
			"並替", "回転", "完了", "切替", "はい", "削除", "編集", "改名", "決定",
		};

		public static readonly int COLOR_FONT_BLACK = Graphics.GetColorOfRGB(30, 30, 30);
		public static readonly int COLOR_RULED_LINE = Graphics.GetColorOfRGB(200, 200, 220);
		public static readonly int COLOR_SELECT_BG = Graphics.GetColorOfRGB(255, 220, 120);
		public static readonly int COLOR_SELECT_TEXT = Graphics.GetColorOfRGB(200, 40, 0);
		public static readonly int COLOR_COMMAND_BG = Graphics.GetColorOfRGB(60, 100, 200);
		public static readonly int COLOR_COMMAND_TEXT = Graphics.GetColorOfRGB(255, 255, 255);
		public static readonly int COLOR_AFFINITY_MALE = Graphics.GetColorOfRGB(60, 100, 230);
		public static readonly int COLOR_AFFINITY_FEMALE = Graphics.GetColorOfRGB(230, 70, 120);

		/// <summary>
		/// The ints of a new save. [7] is the flag word Check and On read and [14] the map's save
		/// format number.
		/// </summary>
		public static readonly int[] defSaveI_ = MakeDefaultSaveInts();

		private static int[][] MakeFukidashiParam()
		{
			int[][] param = new int[FUKIDASHITEXT.Length][];
			for (int i = 0; i < param.Length; i++)
			{
				param[i] = new int[] { 1, 0 };
			}
			// Complaints are red and sway; good news rises.
			int[] red = { 7, 13, 14, 20, 30, 31, 36, 48, 49, 50, 57 };
			for (int i = 0; i < red.Length; i++)
			{
				param[red[i]][1] = 1;
				param[red[i]][0] = 4;
			}
			int[] rise = { 11, 12, 15, 19, 25, 29, 34, 35, 45 };
			for (int i = 0; i < rise.Length; i++)
			{
				param[rise[i]][0] = 2;
			}
			param[22][0] = 3;
			param[23][0] = 3;
			return param;
		}

		private static int[] MakeDefaultSaveInts()
		{
			int[] ints = new int[100];
			ints[14] = 1;
			return ints;
		}
	}
}
