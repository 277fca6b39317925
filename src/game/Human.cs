/*
 * Holds the state of one person in the shop: a worker, a customer or a facility customer. It
 * defines integer codes for types, bit flags, states and script commands, along with the
 * per-person fields and the shared static buffers that the rest of this partial class uses. The
 * two-argument constructor does the full setup. It picks an id using a counter kept in the save
 * data, copies starting money and power from the chosen character, clears the queue, enters the
 * normal state and allocates the position history. Positions go through SetPosition and
 * RecordPosition, which keep the last few points in a small ring and turn their average into
 * rounded integer draw coordinates that trail the true float position.
 */
using UnityEngine;

using kairo.unity;
using kairo.unity.util;
using kairo.unity.ui;
using kairo.unity.m3d4.util3d;

using java.util;

using main;
using data;

namespace game
{
	public partial class Human {
		//--------------------------------------------------
		public const int TYPE_WORKER    = 0; // 店員
		public const int TYPE_CUSTOMER  = 1; // お客さん
		public const int TYPE_SPECIAL   = 2; // 設備お客さん
		/// <summary>
		/// TYPE_END is one past the last type value, 3 for the three kinds above.
		/// </summary>
		public const int TYPE_END       = 3;

		public const int POWER_WAIT_MAX = 100;

		/// <summary>
		/// Each FLAG_ value has its own bit, from bit 0 to bit 8, so several can be held together
		/// in flag_ and tested with a bitwise AND; for example FLAG_SEAT_ON | FLAG_EXIT is 3.
		/// </summary>
		public const int FLAG_SEAT_ON      = (1 << 0);
		public const int FLAG_EXIT         = (1 << 1);
		public const int FLAG_TRACE        = (1 << 2);	// 移動理由： 追跡
		public const int FLAG_ENTERING     = (1 << 3);
		public const int FLAG_NEED_REGI    = (1 << 4);
		public const int FLAG_TEMPLEFT     = (1 << 5);
		public const int FLAG_SEAT_OFF     = (1 << 6);
		public const int FLAG_FACILITY_TO_EAT = (1 << 7);
		public const int FLAG_VISITOR_COUNT = (1 << 8);  //立ち入り施設の二重加算を防ぐ

		public const int WORKTYPE_COOK  = 0;
		public const int WORKTYPE_REGI  = 1;
		
		public const int CUSTOMERTYPE_PASSERBY  = 0;
		public const int CUSTOMERTYPE_EAT       = 1;
		public const int CUSTOMERTYPE_FACILITY  = 2; // 設備お客さん用

		// ステータス
		public const int STATE_NORMAL   = 0; // 通常 ふつうに動いています。
		public const int STATE_HIDE     = 1; // 非表示 非表示指定されて動いています。
		public const int STATE_WORKSHOP = 2; // 作業台 料理製作をしています。
		public const int STATE_TRIAL    = 3; // 試食台 試食しています。
		public const int STATE_VISIT    = 4; // 立入施設 立ち入り施設で何かしてる人
		public const int STATE_SEAT     = 5; // 座席 イスに座ってます。
		public const int STATE_REST     = 6; // 休憩中 退出せずに休憩中の人 
		public const int STATE_IDLE     = 7; // 待機中 一定時間実行することがない 
		public const int STATE_REMOVED  = 8; // 削除
		
		public const int FUKIDASHI_HEIGHT = 2;
		
		public const int DIR_UP     = 0;
		public const int DIR_RIGHT  = 1;
		public const int DIR_DOWN   = 2;
		public const int DIR_LEFT   = 3;
		
		// スクリプトコマンド
		public const int SCR_MOVE           = 0; // 移動  MOVE xi:yi
		public const int SCR_MOVE_STEP      = 1; // ステップ移動  MOVE_STEP xi:yi
		public const int SCR_MOVE_ROUTE     = 2; // 経路移動  MOVE_ROUTE xi:yi red
		public const int SCR_MOVE_ACL       = 3; // ステップ移動  MOVE_ACL xi:yi red
		public const int SCR_ROTATE         = 4; // 回転  ROTATE dir
		public const int SCR_STATE          = 5; // ステータス変更  STATE stateNo 
		public const int SCR_REMOVE         = 6; // 削除します  REMOVE 
		public const int SCR_WAIT           = 7; // ウエイト  WAIT wait
		public const int SCR_ANIMATION      = 8; // アニメーション化  ANIMATION animtionNoList[0:frame0 1:animNo0 2:frame1 3:animNo1 …] 
		public const int SCR_FUKIDASHI      = 9; // フキダシ出現  FUKIDASHI no time 
		public const int SCR_PICK           = 10; // ピックアップ  PICK
		public const int SCR_PUT            = 11; // 着地  PUT
		public const int SCR_QUEUE          = 12; // キュー待ち  QUEUE unique type index addPoint 
		public const int SCR_RETURN         = 13; // returnします  RETURN 世界に出現させます。画面にいるので、移動等するかも知れません。
		public const int SCR_CHARA_STATE    = 14; // キャラステートを変更します  CHARA_STATE param
		public const int SCR_EVENT          = 15; // イベントを起動します  EVENT eventNo
		public const int SCR_FLAG           = 16; // フラグが立つまで待機します  FLAG flag
		public const int SCR_FLAG_ON        = 17; // フラグを立てます  FLAG_ON flag
		public const int SCR_FLAG_OFF       = 18; // フラグを下げます  FLAG_OFF flag
		public const int SCR_CLEAR_QUEUE    = 19; // キューを解除します  CLEAR_QUEUE 
		public const int SCR_IDLE           = 20; // 目標地点を探していない移動時間を確保します  IDLE wait
		public const int SCR_SCRIPT_BIND    = 21; // 他のスクリプトと連結しますが、実行はしません  SCRIPT_BIND 
		public const int SCR_ACTION         = 22; // アクションです  ACTION house action_list featureNo_list
		public const int SCR_VISIT          = 23; // 立ち入りです。  VISIT
		public const int SCR_SET_VISIT_NODE = 24; // SCR_KILL_VISIT の強制節点ノードにセットします。  SET_VISIT_NODE
		public const int SCR_ORDER          = 25; // SCR_REGI の強制オーダーにします。  ORDER setId iid zid
		public const int SCR_SET_NODE_ARG     = 26; // nodeの引数を更新します。  SET_NODE_ARG queueName index value
		public const int SCR_START_NODE_QUEUE = 27; // ノードキュー開始  START_NODE_QUEUE
		public const int SCR_NODE_QUEUE       = 28; // ノードキュー  NODE_QUEUE
		public const int SCR_HEAD_DIR       = 29; // 向く dir
		public const int SCR_SET_QUEUE      = 30; // セットキュー待ち  SET_QUEUE	
		public const int SCR_GET_PLATE      = 31; // プレートを取りに行きます。  GET_PLATE x y zenCount kaitenGet
		public const int SCR_DRINK_TEA      = 32; // お茶を飲む  DRINK_TEA
		public const int SCR_DRINK          = 33; // お酒を飲む
		public const int SCR_EAT_SUSHI      = 34; // 寿司を食べる  EAT_SUSHI
		public const int SCR_EAT_DESSERT    = 35; // デザートを食べる  
		public const int SCR_COOK_SUSHI     = 36; // 寿司を作る  COOK_SUSHI
		public const int SCR_PROVIDE_SUSHI  = 37; // 寿司を提供する  PROVIDE_SUSHI
		public const int SCR_PLACE_SUSHI    = 38; // 寿司を卓に置く  PLACE_SUSHI
		public const int SCR_RECEIPT        = 39; // 配膳者に渡す  GIVE_TICKET_TO_WOSKER physique:index
		public const int SCR_REGI           = 40; // 注文を聞く  TAKE_ORDER
		public const int SCR_CLEAR_VISIT    = 41; // 強制移動楽屋をリセットする  CLEAR_GENERAL_ROOM
		public const int SCR_CHANGE_MEALMODE= 42; // 食事モードを変更  CHANGE_MEALMODE mealMode
		public const int SCR_CLEAR_SEAT     = 43; // 席を解除する  RELESE_SEAT 
		public const int SCR_SHOPIN         = 44; // 店に入る  SHOP_IN
		public const int SCR_SHOPOUT        = 45; // 店を出る  SHOP_OUT
		public const int SCR_CLEANING       = 46; // 店員待機中のごみ掃除  CLEANING
		public const int SCR_SHOPOUT_START  = 47; // 店を出るか判定する  SHOP_OUT_START
		public const int SCR_TRIAL_COOK     = 48; // 試食再チャレンジのキュー CHALLENGE_COOK_TRIAL
		public const int SCR_WAKEUP         = 49; // 起こされる
		public const int SCR_SET_VISIT      = 50; // 強制移動施設を指定する
		public const int SCR_STANDUP_SEAT   = 51; // 自分から立つ

		// キュータイプ
		public const int QUEUETYPE_VISIT    = 0;
		public const int QUEUETYPE_WORKSHOP = 1;
		public const int QUEUETYPE_RECEPTION = 2;

		/// <summary>
		/// BASE_SPEED and DEFAULT_SPEED hold the same value, 2.23, which is also the divisor in
		/// ONESTEP_MOVE_FRAMES.
		/// </summary>
		public const float BASE_SPEED = 2.23f;
		public const float DEFAULT_SPEED = 2.23f; // 初期の値です。
		
		// 焼き加減
		private const int COOKMODE_NORMAL = 0;
		private const int COOKMODE_POLITE = 1;
		private const int COOKMODE_VERY_POLITE = 2;

		// 満足度
		public const int SATISFACTION_LEVELMAX = 3;

		public const int ACTREC_ID = 0;
		public const int ACTREC_MONEY = 1;
		public const int ACTREC_SATISFACTION = 2;
		public const int ACTREC_POINTS = 3;
		public const int ACTREC_END = 4;

		// 食事状態
		public const int MEALMODE_HUNGRY = 0;
		public const int MEALMODE_MIDDLE = 1;
		public const int MEALMODE_FULLNESS = 2;
		
		// アトミ計画相場
		public const int ATM_MIN    = 1000;
		public const int ATM_RATE   = 25;
		
		// お客さんVISIT_PARAMのインデックス
		public const int VISITP_FACILITY        = 0;
		public const int VISITP_MORNING         = 1;
		public const int VISITP_NIGHT           = 2;
		public const int VISITP_COUNT           = 3;
		public const int VISITP_GROUP           = 4;
		public const int VISITP_WAIT            = 5;

		//--------------------------------------------------
		private static AppData               apdat_  = null;
		private static kairo.unity.ui.Canvas canvas_ = null;
		
		// 実行変数
		public int                id_;
		public int                characterIndex_;
		public int                type_;
		public float              x_;
		public float              y_;
		public int                h_;         // 現在の高さ
		public float              vx_;
		public float              vy_;
		public int                dir_;
		public int                frame_;
		public int                flag_;
		public int                money_;
		public int                headDir_;
		public int                price_;
		public int                power_;
		public int                powerWait_;
		public int                facilityDesire_;

		// 割替不可
		public int[][]            paintInfo_ =  JTool.MakeArray<int[][]>( new int[]{ 3, 10 } );
		public int                debug_ = -1;
		public int                teaCount_; // お茶だけでしゃぶっている回数
		public int                important_;
		/// <summary>
		/// Integer draw coordinates produced by RecordPosition from a smoothed average of recent
		/// positions, not copied straight from x_ and y_.
		/// </summary>
		public int                drawX_;     // 描画X座標
		public int                drawY_;     // 描画Y座標
		public Building           workshop_;  // 作業台
		public Building           trialRoom_; // 試食室
		public bool               draw_;
		public int                visitTime_;

		// お客さんのみ
		public int                visitNode_; // 立入場所ノード
		public Building           visit_;         // 立入場所
		public Building           seat_;          // 着席場所

		// 保存変数
		public int                workType_;
		public int                customerType_; // お客さん用
		public int                state_;
		public int                fukidashiTime_;
		public int                fukidashiTimeMax_;
		public int                fukidashiNo_;
		public int                fukidashiDelay_;
		public int                drawFukidashiTime_;
		public int                drawFukidashiTimeMax_;
		public int                drawFukidashiNo_;
		public FastVector         script_;
		private int               overwriteSeb_; // 上書き指定可能なスクリプトのenty
		private int               insertScriptIndex_; // 挿入するスクリプトの位置
		private int               positionIndex_;
		private int               positionListNum_;
		/// <summary>
		/// Ring of recent positions, allocated by _setup as 4 entries of x and y; positionIndex_ is
		/// the next slot to write and positionListNum_ counts filled slots, up to 4.
		/// </summary>
		private float[][]         positionList_;
		public int                queueModelId_; // 塗りなおし可能なインスタンスのid
		public int                queueType_;    // c 表/または裏
		public int                queueXi_;      // c 対象 x
		public int                queueYi_;      // c 対象 y
		public int                queueDirection_; // c 蓋が開いた方角
		public int                queueIndex_;   // c indexなら卓index, acceptならacceptservilenceのindex
		public int                queueBaseNode_;  // 基準node
		public int                queueThisNode_;  // 基準node
		public int                paintNum_;
		public int                paintCalcOffsetX_;
		public int                paintCalcOffsetY_;
		public int                headCenterX_;  // 描画時の頭のx値補助計算値（再計算から保護）
		public int                headTopY_;     // 描画時の頭のy値補助計算値（再計算から保護）

		/// <summary>
		/// About 15.04: the square root of 1125 (about 33.54) divided by 2.23, the base speed.
		/// </summary>
		public static readonly float ONESTEP_MOVE_FRAMES = FastMath.Sqrt( 1125f ) / 2.23f;

		public FastVector         plates_;
		public Sushi              sushi_;
		public int                eraseWait_;
		public Recipe             eat_;
		public Recipe             eatn_;
		public Recipe             makeRecipe_;
		public int                makeRecipeNum_;
		public Recipe             order_;
		public int                cookTime_;
		public int                cookMode_;
		public int                satisfaction_;
		public int                addSatisfactionValue_;
		public int                addSatisfactionFrame_;
		public int                estimation_;
		public int                estimationMax_;
		public int                addAppetiteValue_;
		public int                addAppetiteFrame_;
		public int                appetitePoints_;
		public int                appetiteMax_;
		public int                appetiteTime_;
		public int                appetiteBonusTime_;
		public int                digestionCount_;
		public int                slipPrice_;
		public int                slipFrame_;
		public FastVector         history_;
		public int                lastEatenTime_;
		public int                totalSeatTime_;
		public bool               special_;
		public bool[]             freeUseFacility_;
		public int                mealMode_;

		internal static readonly bool TEST = false;
		protected static readonly int[] AFFINITY_RANGE_MIN = new int[]{ 70, 75, 80, 90, 94, 98, 100 };
		/// <summary>
		/// Static fields named after a method, such as SCR_QUEUE_tmp or moveStart_buf, belong to
		/// the class, so every Human shares one copy of each; the non-static ones in this group,
		/// such as SCR_PROVIDE_SUSHI_lock and moveStart_tmp, exist per instance.
		/// </summary>
		internal static bool[]    SCR_QUEUE_tmp = new bool[ 0 ];
		internal int[]            SCR_PROVIDE_SUSHI_lock;
		private sbyte             workerIdleWait_;
		internal static FastVector chooseSushi_vec = new FastVector();
		internal static int[]     chooseSushi_pts = new int[ 0 ];
		private static int[]      PAINT_INITIALIZE = new int[]{ -1, -1, 0, -1, 0, 0, 0, 0, -1 };
		private float             odx_;
		private float             ody_;
		private float             ovx_;
		private float             ovy_;
		internal static FastVector moveStart_lines = new FastVector();
		internal static FastVector moveStart_way = new FastVector();
		internal static int[][]   moveStart_buf = JTool.MakeArray<int[][]>( new int[]{ 10, 2 } );
		internal static int       moveStart_count;
		private int[]             moveStart_tmp = new int[ 2 ];
		public static int[][]     evadeNodeMap_ = null;
		public static RouteNode[][] evadeRouteMap_ = null;
		/// <summary>
		/// Fixed array of 32 route nodes shared by all instances, with a static index and size kept
		/// beside it.
		/// </summary>
		private static RouteNode[] evadeQueue_ = new RouteNode[ 32 ];
		private static int        evadeQueueIndex_;
		private static int        evadeQueueSize_;
		internal static FastVector adjustEvadeMoveline2_vec = new FastVector();
		internal static MapChip[] adjustEvadeMoveline2_tmp = new MapChip[ 2 ];
		internal static FastVector adjustEvadeMoveline2_move = new FastVector();
		private int               deserializeVisit_;
		private int               deserializeSeat_;
		private int               deserializeWorkshop_;
		private int               deserializeTrialRoom_;
		private int[]             deserializeSushi_;
		internal static bool[]    arriveQueue_tmp = new bool[ 10 ];
		internal static int[]     arriveQueue_list = new int[ 10 ];
		private static readonly int[][] VISIT_PARAM = new int[ 0 ][];
		private static Recipe[]   setMake_RecipeBuf_;
		private static int[][]    setMake_RecipeData_;
		/// <summary>
		/// Both ratio tables have seven entries, the same count as AFFINITY_RANGE_MIN, and all
		/// three rise steadily from first to last entry; SATISFACTION_CLAIM holds 26 ascending
		/// entries.
		/// </summary>
		internal static readonly int[] specialSatisfaction_RATIO = new int[]{ 0, 5, 14, 20, 24, 28, 32 };
		internal static readonly int[] specialSatisfaction_ORDER_RATIO = new int[]{ 30, 40, 50, 60, 70, 80, 90 };
		private static readonly int[] SATISFACTION_CLAIM = new int[]{ 10, 22, 34, 38, 42, 47, 52, 57, 62, 69, 74, 79, 84, 89, 94, 99, 104, 109, 114, 119, 124, 129, 134, 139, 144, 149 };
		internal static int[][]   checkLockPushLane_tmp = new int[ 0 ][];
		internal int[][]          chooseFreeUseFacility_tmp = new int[ 0 ][];

		//--------------------------------------------------
		// コンストラクタ
		//--------------------------------------------------
		public Human(bool dummy) {
			if (dummy) {
				return;
			}
		}

		//--------------------------------------------------
		public Human() {
			_init();
		}
		
		//--------------------------------------------------
		public Human(int type, int charaIndex) {
			_init(type, charaIndex);
		}
		
		//--------------------------------------------------
		// 初期化メソッド
		//--------------------------------------------------
		private void _init() {
			// Static references are refreshed on every call, so all Humans point at the same
			// AppData and Canvas instances.
			apdat_  = AppData.GetInstance();
			canvas_ = kairo.unity.ui.Canvas.GetInstance();

			//--------------------------------------------------
			overwriteSeb_    = -1;
			fukidashiNo_     = -1;
			drawFukidashiNo_ = -1;
			insertScriptIndex_ = -1;
			plates_ = new FastVector();
			//--------------------------------------------------

			//--------------------------------------------------
			makeRecipe_ = null;
			history_    = new FastVector();
			satisfaction_ = 0;
			appetitePoints_ = 0;
			lastEatenTime_ = 0;
			totalSeatTime_ = 0;
			// One entry per free-use model in AppData, so the length follows that table's size at
			// construction time.
			freeUseFacility_ = new bool[ apdat_.freeUseModels_.Length ];
			//--------------------------------------------------
		}
		
		//--------------------------------------------------
		private void _init( int type, int charaIndex ) {
			_init();

			//--------------------------------------------------
			id_ = apdat_.save_.ints[ 13 ] ; // retutn回数カウンターを利用
			while ( true ) {
				// Incrementing modulo 0x7fffffff wraps 0x7ffffffe to 0 instead of going past
				// int.MaxValue. The loop repeats until the counter holds a value that no human in
				// allHumans_ uses as id_; for example, with the counter at 5 and humans holding
				// ids 6 and 7, it stops at 8.
				apdat_.save_.ints[ 13 ] = (apdat_.save_.ints[ 13 ] + 1) % 0x7fffffff;
				
				bool check = true;
				// The check flag ends the scan at the first human whose id matches.
				for ( int i=0; i<apdat_.allHumans_.elementCount && check; i++ ) {
					Human h = (Human)apdat_.allHumans_.elementData[ i ];
					if ( h.id_ == apdat_.save_.ints[ 13 ] ) {
						check = false;
					}
				}
				if ( check ) break;
			}
			//--------------------------------------------------
				
			//--------------------------------------------------
			Character c = apdat_.characters_[ charaIndex ];
			characterIndex_ = charaIndex;
			type_           = type;
			dir_            = DIR_DOWN;
			//--------------------------------------------------
				
			//--------------------------------------------------
			script_      = new FastVector();
			order_       = null;
			headDir_   = -1;
			satisfaction_ = 0;
			// Starting money comes from the character template, and power_ below comes from the
			// first entry of its status_ array.
			money_      = c.money_;
			price_      = -1;
			mealMode_ = MEALMODE_HUNGRY;

			power_ = apdat_.characters_[ characterIndex_ ].status_[ 0 ];
			//--------------------------------------------------
				
			//--------------------------------------------------
			ClearQueue();
			ChangeState( STATE_NORMAL );
			_setup();
			//--------------------------------------------------
		}
		


		//--------------------------------------------------
		public void SetPosition( float x, float y, int dir ) {
			x_   = x;
			y_   = y;
			dir_ = dir;
			
			// 中間地点指定されたとき、positionListに記録する。                                                                                               
			positionIndex_ = 0;
			positionListNum_ = 0;
			RecordPosition();
		}
		
		//--------------------------------------------------
		public void SetPosition( int[] pos, int dir ) {
			// pos must hold at least two entries; the ints are widened to float.
			SetPosition( pos[ 0 ], pos[ 1 ], dir );
		}

		//--------------------------------------------------
		private void _setup() {
			//--------------------------------------------------
			// 中間地点指定されたとき、positionListに記録する。                                                                                               
			positionList_ = JTool.MakeArray< float[][] >( new int[]{ 4, 2 } );
			positionIndex_ = 0;
			positionListNum_ = 0;
			RecordPosition();
		}
		
		//--------------------------------------------------
		public	void RecordPosition() {
			//--------------------------------------------------
			// 中間地点指定されたとき、positionListに記録する。
			positionList_[ positionIndex_ ][ 0 ] = x_; positionList_[ positionIndex_ ][ 1 ] = y_;
			positionListNum_++;
			if ( positionListNum_ > positionList_.Length ) positionListNum_ = positionList_.Length;
			positionIndex_ = (positionIndex_ + 1) % positionList_.Length;
			
			// 直近の位置の平均を求める
			float xx = 0, yy = 0;
			for ( int i=0; i< positionListNum_; i++ )	{
				// Walks backwards from the slot just written; after writes to slots 0 and 1 (index
				// 2, count 2) it reads slot 1, then slot 0.
				xx += positionList_[ (positionIndex_ + positionList_.Length - i - 1) % positionList_.Length ][ 0 ];
				yy += positionList_[ (positionIndex_ + positionList_.Length - i - 1) % positionList_.Length ][ 1 ];
			}
			if ( positionListNum_ > 0 ) {
				xx /= positionListNum_;
				yy /= positionListNum_;
			}
			// The average is used only when it is close: within 6 of x_ horizontally and within 3
			// of y_ vertically. Otherwise that axis snaps to the current position, so a long jump
			// is drawn at once instead of being smoothed.
			float D = 2 * 3;
			float D2;
			D2 = xx - x_;
			if (D2 < -D || D < D2) xx = x_; // 現在位置から離れすぎていたら、捨てます。
			D2 = yy - y_;
			if ((D2 < -D / 2.0f) || (D / 2.0f < D2)) yy = y_;
			
			//--------------------------------------------------
			// 四捨五入
			D2 = xx - (int)xx;	
			if ( 0.5f <= D2 ) xx = (int)xx + 1;
			if ( D2 <= -0.5f ) xx = (int)xx - 1;
			D2 = yy - (int)yy;	
			if ( 0.5f <= D2 ) yy = (int)yy + 1;
			if ( D2 <= -0.5f ) yy = (int)yy - 1;
			
			// For example, recorded x values 10, 11, 12 and 13 with x_ at 13 average to 11.5,
			// which is within 6, so drawX_ becomes 12, one behind the true position.
			drawX_ = (int) xx;
			drawY_ = (int) yy;
			//--------------------------------------------------
		}
	}
}
