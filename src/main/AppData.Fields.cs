using System.Collections.Generic;
using kairo.unity.ui;
using kairo.unity.util;
using data;
using game;

namespace main
{
	public partial class AppData
	{
		// --------------------------------------
		// Fields
		// --------------------------------------

		/// <summary>The one instance, the same one GetInstance returns.</summary>
		public static AppData apdat_;
		private static java.util.Random random = new java.util.Random();

		public Canvas canvas_;
		/// <summary>The shop screen, once a game is started or loaded.</summary>
		public form.GameForm frmGame_;
		public Map map_;

		// The data tables, filled when they are loaded at boot.
		/// <summary>The character table's rows as read, one per character; characters_ is built from them.</summary>
		public string[] characterSource_;
		public Character[] characters_;
		/// <summary>The characters that come to the shop as customers.</summary>
		public Character[] customers_;
		public ChipModel[] chipModels_;
		/// <summary>The facility models customers may use without an order.</summary>
		public ChipModel[] freeUseModels_;
		public EventData[] eventData_;
		public ItemData[] itemData_;
		public ContestData[] contestData_;
		public CookTypeData[] cookTypeData_;
		public IngredientData[] ingredientData_;
		public PlanData[] planData_;
		public RegularRecipeData[] regularRecipeData_;
		public RankingData[] rankingData_;
		/// <summary>The rows whose find condition is checked, grouped by their timing (BaseData.GetTiming).</summary>
		public BaseData[][] checkScriptData_;
		/// <summary>Talk texts by message number, in the tab layout SubForm.MakeTalkForm reads.</summary>
		public static string[] talks_;
		/// <summary>News texts by number, with &lt;0&gt;, &lt;1&gt;... argument marks.</summary>
		public string[] newsTexts_;
		/// <summary>The pages of the how-to-play window.</summary>
		public string[] manualTexts_;

		// Resources.
		public ResourceManager resBody_;
		public ResourceManager resCom_;
		public ResourceManager resGame_;
		public ResourceManager resCook_;
		public ResourceManager resGadget_;
		public ResourceManager resLane_;
		public ResourceManager resPlate_;
		public ResourceManager resResident_;
		public ResourceManager resContest_;
		public ResourceManager resSound_;
		/// <summary>[0] the chips common to all seasons, [1] the chips of the loaded season.</summary>
		public ResourceManager[] resChip_ = new ResourceManager[2];
		/// <summary>The season whose chips are in resChip_[1]; -1 before any are loaded.</summary>
		public int loadedChipResourceSeason_ = -1;

		// The game in play.
		/// <summary>How often each event has run, by event number.</summary>
		public int[] eventNum_ = new int[256];
		public int[] checkScriptIndex_ = new int[6];
		public int checkScriptWait_;
		/// <summary>[0] the month's, [1] the season's and [2] the year's totals of [0] income and [1] spending by report row.</summary>
		public long[][][] recordReports_ = java.util.JTool.MakeArray<long[][][]>(3, 2, REPORTTEXT.Length);
		/// <summary>[0] the recipes of the regular menu, [1] the shop's own recipes.</summary>
		public FastVector[] recipes_ = { new FastVector(), new FastVector() };
		/// <summary>The recommended recipes, one per slot; null for an empty slot.</summary>
		public Recipe[] endorse_ = new Recipe[3];
		public Recipe bestRecipe_;
		public Recipe contestRecipe_;
		/// <summary>The recipe in the tasting trial; null when no trial runs.</summary>
		public Recipe trialRecipe_;
		/// <summary>What a customer who only drinks tea is counted as eating.</summary>
		public Recipe tea_;
		/// <summary>Recipes the regulars keep buying.</summary>
		public FastVector buyers_ = new FastVector();
		/// <summary>Recipes gathered during the day, from which the frozen stock is picked.</summary>
		public FastVector collect_ = new FastVector();
		/// <summary>The frozen stock, at most GetFreezeMax() recipes.</summary>
		public FastVector freeze_ = new FastVector();
		/// <summary>The employed cooks (data.Character).</summary>
		public FastVector staves_ = new FastVector();
		/// <summary>Orders: object[] { customer, staff, sushi }.</summary>
		public FastVector orderQueue_ = new FastVector();
		/// <summary>[0] staff, [1] customers, by Human.type_.</summary>
		public FastVector[] humans_ = { new FastVector(), new FastVector() };
		public FastVector allHumans_ = new FastVector();
		/// <summary>Customers waiting to be served.</summary>
		public FastVector waitHumans_ = new FastVector();
		/// <summary>Screen effects, int[] { type, xi, yi, x, y, age, payload... }.</summary>
		public FastVector effect_ = new FastVector();
		/// <summary>Effects placed in the map's depth order: smoke and explosions (Effect3D).</summary>
		private FastVector effect3D_ = new FastVector();
		public FastVector delayEvents_ = new FastVector();
		public FastVector customerTask_ = new FastVector();
		/// <summary>Scripts waiting for the popups to clear: object[] { int[] call, JInteger popup type, string text }.</summary>
		public FastVector popupScriptBuffer_ = new FastVector();
		/// <summary>The popup messages shown (PopupMessage), oldest first.</summary>
		public FastVector popupMessages_ = new FastVector();
		public FastVector recipeImages_ = new FastVector();
		/// <summary>The image whose cells hold recipe pictures, and its free cells, {u, v}.</summary>
		public Image recipeAtlasImage_;
		public List<int[]> recipeAtlasList_ = new List<int[]>();

		// The tasting trial.
		/// <summary>The characters in the trial, as JInteger character indices.</summary>
		public FastVector trialStaves_;
		/// <summary>The trial's ingredients in the order they are added: int[] {row, slot} of the recipe contents, or {ingredient} for one to draw.</summary>
		public FastVector trialIngredients_ = new FastVector();
		/// <summary>The trial's cooking tasks, int[] { status, value (negative for a failure), time }.</summary>
		public FastVector trialTask_ = new FastVector();
		public int[] trialStatusEffect_ = new int[4];
		public int[] trialStatusAdd_ = new int[4];
		public int[] trialStatusRankUpEffect_ = new int[4];
		/// <summary>[0] quality, [1] price: { effect time, new rank, old rank, row }.</summary>
		public int[][] trialRankUpQualityValue_ = { new int[4], new int[4] };
		public int trialMode_;
		public int trialIngredientProgress_;
		public int trialTime_;
		public int trialMaxTime_;

		// The ranking.
		public int[] greatestSectionScore_ = new int[4];
		public int[] latestSectionScore_ = new int[4];
		public int greatestScore_;
		public int greatestRank_;
		public int latestScore_;
		public int latestRank_;
		public int rankingPublishCount_;

		public int lowestRecipePrice_;
		public int lowestRecipePriceAvg_;

		// Arguments scripts read about what started them.
		public int scriptArgCharacter_ = -1;
		public MapChip scriptArgMapChip_;
		public int scriptArgVisitMoney_ = -1;
		public int scriptArgVisitSatisfaction_ = -1;

		// Saving.
		/// <summary>The save slot in play (0 or 1).</summary>
		public int currentSaveSlot_;
		/// <summary>The last step SaveGame reached, for tracing a failed save.</summary>
		public int saveLine_;
		private FastVector strTable_;
		/// <summary>The recipes, and the recipe information arrays, of the save being written or read; saved recipes refer to them by position.</summary>
		public FastVector recipeSerializeBuffer_;
		public FastVector recipeInfoSerializeBuffer_;

		// Sound.
		private int[] playSeTable_ = new int[SOUND_NUM];
		private long[] playSeTime_ = new long[SOUND_NUM];
		private int playSeCount_;
		private int[] playSeFinal_table;

		// Drawing.
		private int[][][] gameObjects_ = { new int[0][], new int[0][], new int[0][], new int[0][] };
		private int[] gameObjectSize_ = new int[4];
		private Image imgOutline1_;
		private Image imgOutline2_;
		private Graphics graOutline1_;
		private Graphics graOutline2_;

		// Scratch buffers the helpers return; each call overwrites its buffer.
		private int[] crossPointTmp_ = new int[2];
		private int[][] crossPoint2Tmp_ = { new int[2], new int[2] };
		private int[] drawMoney_tmp1 = new int[16];
		private int[] drawMoney_tmp2 = new int[16];
		private int[] rotatePoint_tmp = new int[2];
		private float[] rotatePointF_tmp = new float[2];
		private int[] rotateCellPoint_tmp = new int[2];
		private int[] compositeRect_ = new int[4];
		private short[] compositeRectShort_ = new short[4];
		private int[] drawCommand_tmp = new int[4];
		private int[] drawSelect_tmp = new int[4];
		private int[] drawSeb_tmp = new int[4];
		private int[] getBRectSeb_tmp = new int[4];
		private int[] getCellCenter_tmp = new int[2];
		private int[] getContainRect_tmp = new int[4];
		private int[] getDevelopRatio_tmp = new int[3];
		private int[] getEvenlyDivisionArea_tmp_ = new int[2];
		private static int[] getImageRect_tmp = new int[4];
		private int[] getIsometricView_tmp = new int[2];
		private int[] getNearNeighborNode_list = new int[2];
		private int[] getOrderNodePosition = new int[3];
		private int[] getOrderPosition_tmp = new int[3];
		private Character[] getTalkPower_tmp = new Character[64];
		private int[] transormIsometricView_tmp = new int[2];
		private int[] transormTopView_tmp = new int[2];
		private int[][] drawCooks_tmp = java.util.JTool.MakeArray<int[][]>(32, 3);
		private int[] recipeUpdate_oldElements = new int[4];
		private int[] recipeUpdate_nowElements = new int[4];
		private int[] recipeUpdate_addElements = new int[4];
		private int[] recipeUpdate_oldAffinity = new int[8];
		private int[] recipeUpdate_nowAffinity = new int[8];
		private int[] recipeUpdate_addAffinity = new int[8];
		private int[] recipeUpdate_oldQualityPrice = new int[2];
		private int[] recipeUpdate_nowQualityPrice = new int[2];
		private int[] recipeUpdate_addQualityPrice = new int[2];
		private int[][] recipeUpdate_result = new int[9][];
	}
}
