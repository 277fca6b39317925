/*
 * Defines a dialog-like form that can take many kinds (talk, dialog, event, news, notes, wait and
 * others), chosen by the integer in type_ against the TYPE_ constants. Most instances come from
 * the static Make factories, which set type_ and fill only the fields that kind reads: text pages
 * and a text layout for talk, button labels for dialogs, id/text pairs for events, a paged layout
 * for news. Message text is first passed through AppData.Replace with the caller's argument, then
 * split on tabs. The rest of this part holds lookup tables and index constants, plus many public
 * fields that callers set directly.
 */
using System;
using form;
using game;
using kairo.unity.ui;
using kairo.unity.util;
using java.lang;
using java.util;
using data;
using main;

namespace form
{
    public partial class SubForm : form.MyFormBase
    {
        /// <summary>
        /// Kind codes for type_, numbered 0 to 72 without gaps. A form made with the default
        /// constructor keeps type_ at 0, which equals TYPE_TALK, until a factory overwrites it.
        /// </summary>
        public const int TYPE_TALK = 0;
        public const int TYPE_DIALOG = 1;
        public const int TYPE_MAIN_MENU = 2;
        public const int TYPE_SHOP_MENU = 3;
        public const int TYPE_INFO_MENU = 4;
        public const int TYPE_SYSTEM_MENU = 5;
        public const int TYPE_CONSUL_MENU = 6;
        public const int TYPE_EVENT = 7;
        public const int TYPE_CONFIG = 8;
        public const int TYPE_MANUAL = 9;
        public const int TYPE_SAVE = 10;
        public const int TYPE_NEWS = 11;
        public const int TYPE_WAIT = 12;
        public const int TYPE_CLEARPOINT = 13;
        public const int TYPE_ENDING = 14;
        public const int TYPE_NO_MYMENU = 15;
        public const int TYPE_SAVE_MENU = 16;
        public const int TYPE_REPORT = 17;
        public const int TYPE_BUILD = 18;
        public const int TYPE_MEMBERLIST = 19;
        public const int TYPE_EMPLOY = 20;
        public const int TYPE_LAYOFF = 21;
        public const int TYPE_BUILD_INFO = 22;
        public const int TYPE_TASTING = 23;
        public const int TYPE_RECIPE_STOCK = 24;
        public const int TYPE_RECIPE_INFO = 25;
        public const int TYPE_RECIPE_CONTEST = 26;
        public const int TYPE_INGREDIENT = 27;
        public const int TYPE_TRIAL_ROOM = 28;
        public const int TYPE_TRIAL_RESULT = 29;
        public const int TYPE_DESTROY_RECIPE = 30;
        public const int TYPE_NEW_CUSTOMER = 31;
        public const int TYPE_NEW_BUILD = 32;
        public const int TYPE_NEW_INGREDIENT = 33;
        public const int TYPE_NEW_COOKTYPE = 34;
        public const int TYPE_CUSTOMER = 35;
        public const int TYPE_SHOPINFO = 36;
        public const int TYPE_ORG_BASELIST = 37;
        public const int TYPE_ORG_BASESEL = 38;
        public const int TYPE_RECIPE_EDITOR = 39;
        public const int TYPE_RECIPE_EDITOR_INGREDIENT = 40;
        public const int TYPE_COOKTEST = 41;
        public const int TYPE_SHOP = 42;
        public const int TYPE_POWERUP_INGRLIST = 43;
        public const int TYPE_POWERUP_INGRSELECT = 44;
        public const int TYPE_POWERUP_INGRITEM = 45;
        public const int TYPE_POWERUP_INGREXEC = 46;
        public const int TYPE_POWERUP_FACIITEM = 47;
        public const int TYPE_POWERUP_FACIEXEC = 48;
        public const int TYPE_COOK_SETTING = 49;
        public const int TYPE_CONTEST_INFO = 50;
        public const int TYPE_BALANCESHEET = 51;
        public const int TYPE_LEVELUP_COOKSELECT = 52;
        public const int TYPE_LEVELUP_COOKEXEC = 53;
        public const int TYPE_LEVELUP_INGREXEC = 54;
        public const int TYPE_ENDORSE = 55;
        public const int TYPE_ENDORSE_LIST = 56;
        public const int TYPE_RECIPE_LIST = 57;
        public const int TYPE_RANKING = 58;
        public const int TYPE_COOKTYPE_SELECT = 59;
        public const int TYPE_JUDGMENT = 60;
        public const int TYPE_TRIAL_ADDITION = 61;
        public const int TYPE_CONSULTING = 62;
        public const int TYPE_COOK_INFO = 63;
        public const int TYPE_RECIPE_UPDATE = 64;
        public const int TYPE_INGREDIENT_LIST = 65;
        public const int TYPE_CUSTOMER_LIST = 66;
        public const int TYPE_UPKEEP = 67;
        public const int TYPE_RECIPELIST_CONTEST = 68;
        public const int TYPE_COMMAND_MENU = 69;
        public const int TYPE_FACILITY_TOP10 = 70;
        public const int TYPE_BEST_RECIPE = 71;
        public const int TYPE_NOTES = 72;
        /// <summary>
        /// Indices 0 to 30, one for each entry of MENU_STR in the same order, so
        /// MENU_STR[MENU_SAVE] is that menu's label.
        /// </summary>
        private const int MENU_SYSTEM = 0;
        private const int MENU_SAVE = 1;
        private const int MENU_CONFIG = 2;
        private const int MENU_TUTORIAL = 3;
        private const int MENU_RANKING = 4;
        private const int MENU_EXIT = 5;
        private const int MENU_CONTINUE = 6;
        private const int MENU_NEWGAME = 7;
        private const int MENU_DELETE = 8;
        private const int MENU_TITLE = 9;
        private const int MENU_INFO = 10;
        private const int MENU_BUILD = 11;
        private const int MENU_COOK = 12;
        private const int MENU_SHOPINFO = 13;
        private const int MENU_ORIGINAL = 14;
        private const int MENU_CONTEST = 15;
        private const int MENU_ENDORSE = 16;
        private const int MENU_RECIPELIST = 17;
        private const int MENU_PLAN = 18;
        private const int MENU_INGR_POWERUP = 19;
        private const int MENU_PURCHASE = 20;
        private const int MENU_COOKLIST = 21;
        private const int MENU_INGLIST = 22;
        private const int MENU_CUSTOMERLIST = 23;
        private const int MENU_ERASE = 24;
        private const int MENU_RENAME = 25;
        private const int MENU_SHOP = 26;
        private const int MENU_PERSON = 27;
        private const int MENU_COMMODITY = 28;
        private const int MENU_PUBLICITY = 29;
        private const int MENU_SPECIAL = 30;

        /// <summary>
        /// Two button labels joined by a tab, the separator that InitDialog splits on. MakeNoMymenu
        /// passes it to get a two-button dialog.
        /// </summary>
        public const string BUTTONSTR_HAI_IIE = "はい\tいいえ";

        private const int SHOW_MEMBERLIST_H = 6;
        private const int SHOW_TRIALMEMEBER_H = 5;
        private const int SHOW_RECIPE_H = 7;
        private const int SHOW_EAT_RECORD_H = 6;
        private const int SHOW_SHOP_H = 5;
        private const int SHOW_INGREDIENT_H = 6;
        private const int SHOW_POWUP_ITEM_H = 5;
        private const int SHOW_TRIAL_MEMBERLIST_H = 5;
        private const int SHOW_PLAN_H = 4;
        private const int SHOW_RECIPE_UPDATE_H = 6;
        private const int SHOW_CUSTOMER_H = 4;
        private const int SHOW_UPKEEP_H = 7;
        private const int SHOW_FAVORITE_H = 6;
        private const int SHOW_FACILITY10_H = 7;

        /// <summary>
        /// The five event codes run from 0 to 4, and EVENT_END equals their count. The _END
        /// constants of the POINT_, BCATEGORY_ and TASTINGTASK_ groups follow the same pattern.
        /// </summary>
        public const int EVENT_HAPPY = 0;
        public const int EVENT_UNHAPPY = 1;
        public const int EVENT_SPECIAL = 2;
        public const int EVENT_JUDGE = 3;
        public const int EVENT_CUSTOMER = 4;
        public const int EVENT_END = 5;

        private const int RESHAPPY_SEB_BG = 0;
        private const int RESHAPPY_SEB_CHARA = 1;
        private const int RESHAPPY_SEB_MINI = 2;
        private const int RESSPECIAL_SEB_BG = 0;
        private const int RESSPECIAL_SEB_WINDOW = 1;
        private const int RESSPECIAL_SEB_MINI_SAD = 2;
        private const int RESSPECIAL_SEB_MINI_CARPENTER = 3;
        private const int RESSPECIAL_SEB_MINI_COOK = 4;
        private const int RESSPECIAL_SEB_MINI_WAITRESS = 5;
        private const int RESJUDGE_SEB_BG = 0;

        public const int GETITEM_ITEM = 0;

        private const int NEWS_LINES = 6;

        /// <summary>
        /// Row indices for the POINT_ tables below. POINT_TOTAL1 and POINT_TOTAL2 sit at 5 and 10,
        /// and POINT_END (11) equals the length of each POINT_ array.
        /// </summary>
        private const int POINT_MONEY = 0;
        private const int POINT_COIN = 1;
        private const int POINT_CONTEST = 2;
        private const int POINT_RANKING = 3;
        private const int POINT_INGREDIENT = 4;
        private const int POINT_TOTAL1 = 5;
        private const int POINT_FACILITY = 6;
        private const int POINT_RECIPE = 7;
        private const int POINT_CUSTOMER = 8;
        private const int POINT_VISITOR = 9;
        private const int POINT_TOTAL2 = 10;
        private const int POINT_END = 11;

        private const int BCATEGORY_ENVIRONMENT = 0;
        private const int BCATEGORY_WORKSHOP = 1;
        private const int BCATEGORY_SIGHTSEEING = 2;
        private const int BCATEGORY_END = 3;

        private const int CHARAPAGE_STAFF = 0;
        private const int CHARAPAGE_STATUS = 1;
        private const int CHARAPAGE_TRIAL = 2;

        private const int RECIPEPAGE_MAIN = 0;
        private const int RECIPEPAGE_SEASON = 1;
        private const int RECIPEPAGE_PROPERTY = 2;
        private const int RECIPEPAGE_DEVELOP = 3;
        private const int RECIPEPAGE_ENDORSE = 4;

        private const int CUSTOMERPAGE_MAIN = 0;
        private const int CUSTOMERPAGE_RECORD = 1;
        private const int CUSTOMERPAGE_FAVORITE = 2;

        public const int BUILDINFOPAGE_DEFAULT = 0;
        public const int BUILDINFOPAGE_KITCHEN = 1;
        public const int BUILDINFOPAGE_AFFINITY = 2;

        public const int TASTINGTASK_CHARA = 0;
        public const int TASTINGTASK_COMMENT = 1;
        public const int TASTINGTASK_STATUS = 2;
        public const int TASTINGTASK_NEEDS = 3;
        public const int TASTINGTASK_BONUSID = 4;
        public const int TASTINGTASK_GOOD = 5;
        public const int TASTINGTASK_END = 6;

        public const int SALEMENUPAGE_SALE = 0;
        public const int SALEMENUPAGE_QUALITY = 1;
        public const int SALEMENUPAGE_PRICE = 2;

        private const int INGREDIENTPAGE_MAIN = 0;
        private const int INGREDIENTPAGE_SEASON = 1;
        private const int INGREDIENTPAGE_LEVELUP = 2;
        private const int INGREDIENTPAGE_ORIGINAL = 3;

        private const int POWUPINGR_ELEMENT = 0;
        private const int POWUPINGR_AFFINITY = 1;
        private const int POWUPINGR_COMFORTABLE = 2;

        private const int COOKPAGE_MAIN = 0;
        private const int COOKPAGE_ELEMENTS = 1;
        private const int COOKPAGE_INFO = 2;

        private const int INGPAGE_MAIN = 0;
        private const int INGPAGE_AFFINITY = 1;

        private const int MENUHEIGHT_L = 26;
        private const int MENUHEIGHT_M = 24;

        /// <summary>
        /// Four ints per row, with 73 rows: as many as the TYPE_ constants. Each row has to stay at
        /// four entries, and the rows must stay in step with the TYPE_ numbering if either is
        /// edited.
        /// </summary>
        private static readonly int[][] configData_ = {
            new int[]{0, 0, 13, 0},
            new int[]{0, 2, 13, 0},
            new int[]{3, 2, 3, 1},
            new int[]{0, 2, 3, 1},
            new int[]{0, 2, 3, 1},
            new int[]{5, 2, 3, 1},
            new int[]{0, 2, 3, 1},
            new int[]{0, 0, 13, 0},
            new int[]{0, 2, 13, 0},
            new int[]{0, 2, 13, 0},
            new int[]{0, 0, 13, 0},
            new int[]{0, 2, 13, 0},
            new int[]{0, 0, 13, 0},
            new int[]{0, 0, 13, 0},
            new int[]{0, 0, 13, 0},
            new int[]{0, 0, 13, 0},
            new int[]{0, 2, 0, 1},
            new int[]{0, 2, 13, 0},
            new int[]{0, 2, 0, 0},
            new int[]{0, 2, 13, 0},
            new int[]{0, 2, 13, 0},
            new int[]{0, 2, 13, 0},
            new int[]{0, 2, 13, 0},
            new int[]{0, 0, 13, 0},
            new int[]{14, 2, 13, 0},
            new int[]{15, 2, 13, 0},
            new int[]{0, 2, 13, 0},
            new int[]{0, 2, 13, 0},
            new int[]{0, 2, 13, 0},
            new int[]{8, 0, 13, 0},
            new int[]{0, 2, 13, 0},
            new int[]{0, 0, 13, 0},
            new int[]{0, 0, 13, 0},
            new int[]{0, 0, 13, 0},
            new int[]{0, 0, 13, 0},
            new int[]{0, 2, 13, 0},
            new int[]{0, 2, 13, 0},
            new int[]{11, 2, 13, 0},
            new int[]{0, 2, 13, 0},
            new int[]{0, 2, 13, 0},
            new int[]{11, 2, 13, 0},
            new int[]{0, 2, 0, 0},
            new int[]{0, 2, 13, 0},
            new int[]{11, 2, 13, 0},
            new int[]{0, 2, 13, 0},
            new int[]{0, 2, 13, 0},
            new int[]{0, 0, 13, 0},
            new int[]{0, 2, 13, 0},
            new int[]{0, 0, 13, 0},
            new int[]{0, 2, 13, 0},
            new int[]{0, 2, 13, 0},
            new int[]{0, 2, 13, 0},
            new int[]{0, 2, 24, 0},
            new int[]{0, 0, 24, 0},
            new int[]{0, 0, 24, 0},
            new int[]{6, 2, 13, 0},
            new int[]{11, 2, 13, 0},
            new int[]{11, 2, 13, 0},
            new int[]{0, 0, 14, 0},
            new int[]{0, 2, 13, 0},
            new int[]{0, 0, 24, 0},
            new int[]{6, 10, 13, 0},
            new int[]{0, 2, 24, 0},
            new int[]{13, 2, 13, 0},
            new int[]{0, 0, 13, 0},
            new int[]{11, 2, 13, 0},
            new int[]{0, 2, 13, 0},
            new int[]{0, 2, 13, 0},
            new int[]{11, 2, 13, 0},
            new int[]{2, 2, 13, 1},
            new int[]{0, 2, 13, 0},
            new int[]{0, 2, 13, 0},
            new int[]{0, 2, 13, 0},
        };
        /// <summary>
        /// Thirty-one labels, matching MENU_SYSTEM through MENU_SPECIAL in order. Several carry a
        /// trailing space, which is part of the string.
        /// </summary>
        private static readonly string[] MENU_STR = {"ｼｽﾃﾑ", "セーブ", "設定変更", "遊び方", "ハイスコア", "ｹﾞｰﾑ終了", "続きから", "最初から", "削除する", "ﾀｲﾄﾙへ", "情報", "建築", "料理 ", "店舗情報", "商品開発", "コンクール", "おすすめ", "料理一覧", "ｺﾝｻﾙ", "食材強化", "購入", "職人管理", "食材一覧", "客層一覧", "消去", "改名", "経営 ", "人事 ", "商品 ", "広報 ", "特殊 "};

        /// <summary>
        /// POINT_ADD, POINT_MUL, POINT_STR and POINT_LINES each have eleven entries, one per POINT_
        /// index 0..10. A new point row needs an entry in all four and a new POINT_END.
        /// </summary>
        private static readonly int[] POINT_ADD = { 400, 400, 400, 400, 400, 1000000, 400, 400, 400, 400, 1000000 };
        private static readonly int[] POINT_MUL = { 1, 3000, 300000, 2000, 70000, 100, 20000, 120000, 100000, 300, 100 };
        /// <summary>
        /// Each label holds a "&lt;0&gt;" placeholder for its value. The entries at POINT_TOTAL1
        /// and POINT_TOTAL2 are the subtotal and total lines.
        /// </summary>
        private static readonly string[] POINT_STR = { "最終資金  <0>", "すしｺｲﾝ   <0>枚", "優勝ｺﾝｸｰﾙ <0>種", "ﾗﾝｷﾝｸﾞ    <0>点", "食材      <0>種", "小計 <0>P", "最高品質  <0>  ", "最高美味  <0>  ", "客層      <0>種", "来客      <0>人", "合計 <0>P !!" };
        /// <summary>
        /// The two values equal POINT_TOTAL1 + 1 and POINT_END, so rows 0..5 fall before the first
        /// boundary and rows 6..10 before the second.
        /// </summary>
        private static readonly int[] POINT_PAGE = { 6, 11 };
        private static readonly int[] POINT_LINES = { 2, 1, 1, 1, 1, 1, 2, 2, 1, 1, 1 };

        /// <summary>
        /// Indices 0..5 into the CONFIG_ arrays below, each of which has six entries in this order.
        /// </summary>
        internal static readonly int CONFIG_QUALITY = 0;
        internal static readonly int CONFIG_SPEED = 1;
        internal static readonly int CONFIG_BGM = 2;
        internal static readonly int CONFIG_SE = 3;
        internal static readonly int CONFIG_CURRENCY = 4;
        internal static readonly int CONFIG_ORIENTATION = 5;
        internal static readonly string[] CONFIG_NAMES = { "画面", "ｽﾋﾟｰﾄﾞ", "BGM", "効果音", "通貨単位", "画面回転" };
        /// <summary>
        /// Only four settings have value labels; BGM and SE have empty arrays. Code that shows a
        /// value label must not index those two.
        /// </summary>
        internal static readonly string[][] CONFIG_VALUE_NAMES = { new string[]{"描画優先", "速度優先"}, new string[]{"高速", "普通"}, new string[]{}, new string[]{}, new string[]{"円", "ドル"}, new string[]{"自動", "固定"} };
        internal static readonly int[] CONFIG_VALUES = {393216, 458752, 524288, 589824, 655360, 720896};
        /// <summary>
        /// For the settings with labels, CONFIG_VALUE_MAX matches the label count (2). BGM and SE
        /// have a maximum of 6 and no labels, and only the first two settings are flagged in
        /// CONFIG_VALUE_REVERSE.
        /// </summary>
        internal static readonly bool[] CONFIG_VALUE_REVERSE = { true, true, false, false, false, false };
        internal static readonly int[] CONFIG_VALUE_MAX = { 2, 2, 6, 6, 2, 2 };

        /// <summary>
        /// Three widths, so any index into this table must be 0, 1 or 2.
        /// </summary>
        private static readonly int[] MENU_WIDTH = { 82, 75, 42 };

        /// <summary>
        /// Selects which kind of form this is; see the TYPE_ constants. MakeNoMymenu overwrites it
        /// after dialog setup, so it may change after a factory has filled other fields.
        /// </summary>
        public int type_;
        private int scrollMaximum_;
        private int scrollValue_;
        /// <summary>
        /// Set to true by every constructor, so a form starts with it on whichever factory made it.
        /// </summary>
        public bool untilActiveHide_;
        private int select_;
        private int[] qselect_;
        private int x_;
        private int y_;
        /// <summary>
        /// Starts at MENUHEIGHT_L (26); MENUHEIGHT_M is the only other height defined here.
        /// </summary>
        private int menuHeight_ = MENUHEIGHT_L;
        private int loopCounter_;
        private int frame_;
        private int frame2_;
        /// <summary>
        /// Built by the talk factories from the current page textAry_[textIdx_] only, and by
        /// MakeNews from the whole text. It stays null for dialogs, events, waits and notes.
        /// </summary>
        private TextLayout textLay_;
        private int[][] menus_;
        private string[] selectButtons_;
        public int value1_;
        public int value2_;
        public int value3_;
        public int mode_;
        public int pressFrame_;
        public float menuFrameDecimal_;
        public string text_;
        /// <summary>
        /// Pages of text. In talk forms these are the tab-split message pieces after the header
        /// fields. In notes forms, element 0 is the caption and element 1 is the body.
        /// </summary>
        private string[] textAry_;
        private int textIdx_;
        /// <summary>
        /// Set only by MakeNews here, which also resets page_ to 0. Other kinds leave both at their
        /// defaults.
        /// </summary>
        private int pagesNum_;
        public int page_;
        public int humanCharaIndex_;
        private string talkArg_;
        private int nextIndex_;
        public int humanIndex_;
        public game.Human human_;
        public game.MapChip mapchip_;
        public data.Character chara_;
        public data.ChipModel chipModel_;
        public data.ItemData itemData_;
        public game.Recipe recipe_;
        public data.CookTypeData cookType_;
        public game.Sushi sushi_;
        public data.IngredientData ingredient_;
        public data.ContestData contest_;
        public data.PlanData plan_;
        public object object_;
        public int buildFrame_;
        public int workerFrame_;
        public int[] list1_;
        public int[] list2_;
        public int[] list3_;
        public int[] list4_;
        public int[] list5_;
        public int[][] qlist1_;
        public int[][] qlist2_;
        public int[][] qlist3_;
        public int[][][] clist1_;
        public int[] tabs_;
        public int tab_;
        public FastVector ary1_;
        public FastVector ary2_;
        public FastVector ary3_;
        public FastVector[] qary1_;
        public bool[] selectList_;
        public DelayEvent delayEvent_;
        /// <summary>
        /// Parallel arrays filled by MakeEvent: eventIds_[i] and eventTexts_[i] come from the same
        /// tab-separated entry, so both have the same length.
        /// </summary>
        private int[] eventIds_;
        private int[] eventAnim_;
        private string[] eventTexts_;
        private int jingle_;
        private ResourceManager[] resEvents_;
        private int saveState_;
        private string[] edItems_;
        private long[] edPoints_;
        private long[] edEffectPoints_;
        private int buildCategory_;
        private int[][][] buildList_;
        public int arg1_;
        public int arg2_;
        public int arg3_;
        public int wait_;
        public int waitArg_;
        private bool inputMode_;
        private int inputFig_;
        private bool link_;
        public long touchInvalidTime_;

        /// <summary>
        /// Starts at -1 rather than 0, so it does not equal a real id until someone assigns one.
        /// </summary>
        public int dialogId_ = -1;

        /// <summary>
        /// A static 3x3 array shared by every instance. The JUDGEFF_ and JUDGEFFP_ groups below
        /// each have indices 0..2, matching its two dimensions.
        /// </summary>
        internal static int[][] judgment_tmp = JTool.MakeArray<int[][]>(new int[]{3, 3});
        internal static readonly int JUDGEFF_SCORE = 0;
        internal static readonly int JUDGEFF_EXP = 1;
        internal static readonly int JUDGEFF_RATIO = 2;
        internal static readonly int JUDGEFFP_COOK = 0;
        internal static readonly int JUDGEFFP_COIN = 1;
        internal static readonly int JUDGEFFP_TOTAL = 2;

        /// <summary>
        /// Not allocated in this part of the class, so it is null until assigned.
        /// </summary>
        internal int[][] getItemUseEffect_tmp;

        /// <summary>
        /// Leaves type_, x_, y_ and select_ at zero. The factories that use this constructor set
        /// type_ themselves.
        /// </summary>
        public SubForm() : base(4)
        {
            untilActiveHide_ = true;
        }

        /// <summary>
        /// Keeps the caller's kind but leaves the position at 0,0. MakeWait and MakeNotes build on
        /// this constructor.
        /// </summary>
        public SubForm(int type) : base(4)
        {
            type_ = type;
            select_ = 0;
            untilActiveHide_ = true;
        }

        public SubForm(int type, int x, int y) : base(4)
        {
            type_ = type;
            x_ = x;
            y_ = y;
            select_ = 0;
            untilActiveHide_ = true;
        }

        /// <summary>
        /// Resets position and selection to 0, then stores the text and button labels. Any default
        /// selection must therefore be applied after this call, as the three-argument MakeDialog
        /// does.
        /// </summary>
        public void InitDialog(string text, string buttons)
        {
            x_ = 0;
            y_ = 0;
            select_ = 0;
            text_ = text;
            // An empty button string becomes a single default label, so a dialog never ends up
            // with zero buttons from an empty argument.
            if (StringEx.Length(buttons) == 0)
            {
                buttons = "了解";
            }
            // Each tab-separated piece becomes one button. For example, BUTTONSTR_HAI_IIE yields
            // two labels, and a string with no tab yields one.
            selectButtons_ = StringUtil.Split(buttons, "\t");
        }

        /// <summary>
        /// Creates the form with the default constructor, so TYPE_DIALOG must be set here;
        /// otherwise type_ would stay at 0, which is TYPE_TALK.
        /// </summary>
        public static SubForm MakeDialog(string text, string buttons)
        {
            SubForm subform = new SubForm();
            subform.type_ = TYPE_DIALOG;
            subform.InitDialog(text, buttons);
            return subform;
        }

        public static SubForm MakeDialog(string text)
        {
            SubForm subform = MakeDialog(text, "");
            return subform;
        }

        public static SubForm MakeDialog(string text, string buttons, int defaultSelect)
        {
            SubForm subform = MakeDialog(text, buttons);
            // This assignment comes after InitDialog has zeroed select_. Done earlier, InitDialog
            // would overwrite it. The value is not checked against the button count.
            subform.select_ = defaultSelect;
            return subform;
        }

        /// <summary>
        /// Starts as a two-button dialog and then changes type_, so it keeps the dialog's text_,
        /// selectButtons_ and select_ under a different kind.
        /// </summary>
        public static SubForm MakeNoMymenu(string text)
        {
            SubForm subform = MakeDialog(text, BUTTONSTR_HAI_IIE);
            subform.type_ = TYPE_NO_MYMENU;
            return subform;
        }

        /// <summary>
        /// The object initializer sets wait_ after the constructor has run; no other field differs
        /// from a plain TYPE_WAIT form.
        /// </summary>
        public static SubForm MakeWait(int wait)
        {
            return new SubForm(TYPE_WAIT){ wait_ = wait };
        }

        /// <summary>
        /// Looks the message up in AppData.talks_ by index, so msgId must be inside that array. The
        /// text then goes through the string overload.
        /// </summary>
        public static SubForm MakeTalkForm(int msgId, string arg)
        {
            return MakeTalkForm(AppData.talks_[msgId], arg);
        }

        /// <summary>
        /// The message format is tab-separated: a character index, a next index, then one or more
        /// pages. For example, "-1\t5\tA\tB" gives nextIndex_ 5 and pages {"A","B"}. At least three
        /// fields are needed, since texts[1] and textAry_[0] are read.
        /// </summary>
        public static SubForm MakeTalkForm(string text, string arg)
        {
            AppData appData = AppData.GetInstance();
            // With a null argument, the text is used without substitution.
            if (arg != null)
            {
                text = appData.Replace(text, arg);
            }
            string[] texts = StringUtil.Split(text, "\t");
            int hcIndex = JInteger.ParseInt(texts[0]);
            // -1 means the character index is taken from the saved game data instead of the
            // message.
            if (hcIndex == -1)
            {
                hcIndex = appData.save_.ints[9];
            }
            // If the saved value is also -1, index 0 is the last fallback, so characters_ is
            // always read with a non-negative index from these three steps.
            if (hcIndex == -1)
            {
                hcIndex = 0;
            }
            data.Character chara = appData.characters_[hcIndex];
            SubForm subform = new SubForm();
            subform.talkArg_ = arg;
            subform.type_ = TYPE_TALK;
            subform.x_ = 0;
            subform.y_ = 0;
            subform.select_ = 0;
            subform.humanCharaIndex_ = hcIndex;
            subform.nextIndex_ = JInteger.ParseInt(texts[1]);
            // The pages are the fields after the first two. For "0\t-1\tHi", this copies one page,
            // "Hi".
            subform.textAry_ = new string[texts.Length - 2];
            JSystem.Arraycopy(texts, 2, subform.textAry_, 0, texts.Length - 2);
            subform.textIdx_ = 0;
            // Only the first page goes into the layout; the remaining pages stay in textAry_ with
            // textIdx_ marking the current one.
            subform.textLay_ = CreateTextLayout(172, 60, 3000, Graphics.GetColorOfRGB(7, 7, 7), 4, subform.textAry_[subform.textIdx_]);
            subform.textLay_.SetTextCheckSize(-1);
            return subform;
        }

        /// <summary>
        /// Unlike the other overloads, the text has no header fields. Every tab-separated piece is
        /// a page, and the character index is used as given, with no -1 fallback.
        /// </summary>
        public static SubForm MakeTalkForm(int characterIndex, string text, string arg)
        {
            AppData appData = AppData.GetInstance();
            if (arg != null)
            {
                text = appData.Replace(text, arg);
            }
            SubForm subform = new SubForm();
            subform.talkArg_ = arg;
            subform.type_ = TYPE_TALK;
            subform.x_ = 0;
            subform.y_ = 0;
            subform.select_ = 0;
            subform.humanCharaIndex_ = characterIndex;
            subform.nextIndex_ = -1;
            subform.textAry_ = StringUtil.Split(text, "\t");
            subform.textIdx_ = 0;
            // As in the overload above, only the first page goes into the layout, while textAry_
            // holds the tab-split pieces. nextIndex_ is -1 here because the text
            // carries no next-index field.
            subform.textLay_ = CreateTextLayout(172, 60, 3000, Graphics.GetColorOfRGB(7, 7, 7), 4, subform.textAry_[subform.textIdx_]);
            subform.textLay_.SetTextCheckSize(-1);
            return subform;
        }

        /// <summary>
        /// Each tab-separated entry has the form id&amp;text. For example, "3&amp;Hi\t5&amp;Bye"
        /// gives eventIds_ {3,5} and eventTexts_ {"Hi","Bye"}. Each entry needs both parts, because
        /// event_[1] is read.
        /// </summary>
        public static SubForm MakeEvent(string var_event, string arg)
        {
            AppData appData = AppData.GetInstance();
            // Unlike the talk factories, Replace is called here even when arg is null.
            var_event = appData.Replace(var_event, arg);
            string[] texts = StringUtil.Split(var_event, "\t");
            SubForm subform = new SubForm();
            subform.eventIds_ = new int[texts.Length];
            subform.eventTexts_ = new string[texts.Length];
            for (int i = 0; i < texts.Length; i++)
            {
                string[] event_ = StringUtil.Split(texts[i], "&", false, false, false);
                subform.eventIds_[i] = JInteger.ParseInt(event_[0]);
                subform.eventTexts_[i] = event_[1];
            }
            subform.type_ = TYPE_EVENT;
            subform.x_ = 0;
            subform.y_ = 0;
            subform.select_ = 0;
            // Four animation slots, all starting at 0.
            subform.eventAnim_ = new int[4];
            return subform;
        }

        /// <summary>
        /// Loads the news text by id, substitutes the argument, lays it out in a 146x106 box, and
        /// derives the page count from the laid-out height.
        /// </summary>
        public static SubForm MakeNews(int id, string arg)
        {
            AppData appData = AppData.GetInstance();
            string text = appData.Replace(appData.newsTexts_[id], arg);
            SubForm subform = new SubForm();
            subform.type_ = TYPE_NEWS;
            subform.x_ = 0;
            subform.y_ = 0;
            subform.select_ = 0;
            subform.text_ = text;
            // The news layout is built field by field and flushed before GetHeight is read, so the
            // height reflects the whole text.
            subform.textLay_ = new TextLayout(false, true);
            subform.textLay_.SetSize(146, 106);
            subform.textLay_.SetColor(Graphics.GetColorOfRGB(37, 35, 54));
            subform.textLay_.SetLineSpace(6);
            subform.textLay_.SetText(text);
            subform.textLay_.Flush();
            subform.page_ = 0;
            // Integer math: (height + 6) / 18 gives a line count, and adding 5 before dividing by
            // 6 rounds up. Height 210 gives 216 / 18 = 12 lines and (12 + 5) / 6 = 2 pages; height
            // 100 gives 5 lines and 1 page; height 0 gives 0 pages. The 6 has the same value as
            // NEWS_LINES.
            subform.pagesNum_ = ((subform.textLay_.GetHeight() + 6) / 18 + 5) / 6;
            return subform;
        }

        /// <summary>
        /// A static three-slot array, so every instance shares the same object.
        /// </summary>
        private static object[] getNotes_result = new object[3];

        /// <summary>
        /// Stores caption and text as the two elements of textAry_. No text layout is built and no
        /// substitution is applied.
        /// </summary>
        public static SubForm MakeNotes(string caption, string text)
        {
            return new SubForm(TYPE_NOTES){ textAry_ = new string[]{ caption, text } };
        }

        private SubForm submenuParent_;
        private int submenuIndex_;

        /// <summary>
        /// Starts at -1 and is reported by ToString alongside type_.
        /// </summary>
        public int errLine_ = -1;

        /// <summary>
        /// Gives the kind and errLine_. For example, a fresh dialog from MakeDialog prints
        /// "SubForm:1,-1".
        /// </summary>
        public override string ToString()
        {
            return "SubForm:" + type_ + "," + errLine_;
        }
    }
}
