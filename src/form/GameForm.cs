/*
 * Advances the main game screen by one tick and branches on state_. A contest result waiting in
 * the save data is settled first. State 7 plays the contest ceremony and returns early, state 6
 * runs the lot-expansion timeline, and state 0 runs the shop simulation: customers, scripts, time,
 * humans, buildings and the seat queue. In state 5, or while isBuildTrack_ is set, the cursor
 * first eases toward the caught target. Afterwards key input is read on the first sub-frame only,
 * and buildings marked invalid are refreshed before the key result is returned.
 */
using System;
using System.Linq;

using kairo.common.cfg;
using kairo.unity.form;
using kairo.unity.graph;
using kairo.unity.math;
using kairo.unity.ui;
using kairo.unity.util;
using game;
using main;

namespace form
{
    public partial class GameForm : MyFormBase
    {
        /// <summary>
        /// frameCount is the sub-frame index within one call sequence: key input, the resCom_
        /// animation and debug money run only when it is 0, while the rest runs on every call. When
        /// skip is true, the whole state-0 simulation body and key input are left out, but popup
        /// messages and the later building refresh still run. Returns true while a dialog is open
        /// or the contest runs, false when a later sub-frame finds another form on top, otherwise
        /// the result of Key() or of a Push.
        /// </summary>
        bool _update(int frameCount, bool skip)
        {
        	// The view size is re-read every call so layout follows the current game screen;
        	// VIEW_H excludes the VIEW_Y band at the top.
        	VIEW_W = view_.GetGameWidth();
        	VIEW_H = view_.GetGameHeight() - VIEW_Y;
        	// errLine_ is set to increasing marker values through the method, so its last value
        	// shows which section was reached.
        	errLine_ = 1;
        
        	// 引数
        	apdat_.scriptArgCharacter_ = -1;
        	// The script arguments are cleared every tick to -1 or null, so scripts started during
        	// this tick do not see values left from an earlier one.
        	apdat_.scriptArgMapChip_ = null;
        	apdat_.scriptArgVisitMoney_ = -1;
        	apdat_.scriptArgVisitSatisfaction_ = -1;
        	
        	errLine_ = 2;
        	
        	// A form pushed during sub-frame 0 stops the remaining sub-frames: with frameCount
        	// above 0 and another form on top, false is returned before any simulation work.
        	if( dialog_ != null ) return true;
        	if( frameCount > 0 && formMan_.GetTopForm() != this ) return false;
            
        	// 賄い心得ﾓｰﾄﾞ監視
        	if( apdat_.trialRecipe_ != null && apdat_.trialStaves_ != null ) {
        		// Walks the trial staff list backwards because RemoveElementAt shifts later
        		// entries down. A staff index is dropped when its character has no Human on the
        		// map, or when that Human has no trial room.
        		for( int i = apdat_.trialStaves_.elementCount - 1; i >= 0; i-- ) {
        			int staveIndex = ((java.lang.JInteger)apdat_.trialStaves_.elementData[ i ]).IntValue();
        			data.Character stave = apdat_.characters_[ staveIndex ];
        			Human human = apdat_.SearchHuman( stave.id_ );
        			if( human == null || human.trialRoom_ == null ) {
        				apdat_.trialStaves_.RemoveElementAt( i );
        			}
        		}
        	}
        	if( apdat_.trialRecipe_ != null ) {
        		// When the trial recipe has no staff left (a null list or every entry removed
        		// above), the trial is finished and a notice is pushed. This check runs in every
        		// state.
        		if( apdat_.trialStaves_ == null || apdat_.trialStaves_.elementCount == 0 ) {
        			apdat_.TrialCookFinish();
        			Push( "商品開発が中止されました" );
        		}
        	}
        	
        	if( state_ == 0 ) {
	        	// In state 0, save ints[42] holds a pending contest placing, with -1 meaning none,
	        	// and ints[40] holds the contest index; placing 0 takes the winning branch. Both
	        	// are set back to -1 at the end, so a result is handled only once.
	        	if( apdat_.save_.ints[ 42 ] != -1 ) {
	        		data.ContestData conte = apdat_.contestData_[ apdat_.save_.ints[ 40 ] ];
	        		int prize = conte.GetPrize( apdat_.save_.ints[ 42 ] );
	        		if( apdat_.save_.ints[ 42 ] == 0 ) {	// 優勝
	        			// On a win, sound 11 stops and the prize event receives the contest name
	        			// and yen amount. Bonus items are queued only while bonusGet_ is false, so
	        			// they are granted on the first win of that contest only.
	        			apdat_.resSound_.sound[ 11 ].Stop();
						apdat_.ExecEvent( 160, conte.name_ + "\t" + YEN( prize ), new int[]{ prize, 6 } );
						if( !conte.bonusGet_ ) {
							for( int i = 0; i < conte.bonus_.Length; i++ ) {
								int[] get = conte.bonus_[i];
								// Each bonus or participation entry is {kind, amount}. Kind -1
								// queues a money script, kind -2 queues a coin script, and any
								// other value is an index into itemData_ with amount as the count.
								// The second argument of AddPopupScriptBuffer is 1 for bonuses and
								// 0 for participation awards.
								if( get[0] == -1 ) {
									apdat_.AddPopupScriptBuffer( new int[]{ 0, get[1], 6 }, 1, LT( "副賞『<co=000080>金</co><0>獲得", YEN( get[1] ) ) );
								}
								else if( get[0] == -2 ) {
									apdat_.AddPopupScriptBuffer( new int[]{ 25, get[1] }, 1, LT( "副賞『<co=000080>すしコイン</co>』<0>枚獲得", (long)get[1] ) );
								}
								else {
									apdat_.AddPopupScriptBuffer( new int[]{ 9, get[0], get[1] }, 1, LT( "副賞『<co=000080><0></co>』<1>個獲得", apdat_.itemData_[get[0]].name_ + "\t" + get[1] ) );
								}
							}
							conte.bonusGet_ = true;
						}
						// ints[43] counts wins. Once it is above 0, entry point waits drop twice
						// as fast and the customer roll range is fixed at 15.
						apdat_.save_.ints[ 43 ]++;
						apdat_.ExecuteScript( conte.champScript_, true, conte.name_, (int[])null, 0 );
						conte.ChangeState( 2 );
						if( !apdat_.CheckAlreadyEvent( 248 ) ) {
							apdat_.ExecEvent( 248 );
						}
						// A win resets the ints[79] streak. Each non-winning result adds one, and
						// event 252 runs once the streak reaches 3 if it has not run before. For
						// example, three losses in a row give 1, 2, 3, and the event fires on the
						// third.
						apdat_.save_.ints[ 79 ] = 0;
					}
					else {
						// The first non-winning result runs event 235. Later ones force
						// eventNum_[235] to 1 and run event 161 instead.
						if( !apdat_.CheckAlreadyEvent( 235 ) ) {
							apdat_.ExecEvent( 235 );
						}
						else {
							apdat_.eventNum_[ 235 ] = 1;
							apdat_.ExecEvent( 161 );
						}
						for( int i = 0; i < conte.participation_.Length; i++ ) {
							int[] get = conte.participation_[i];
							if( get[0] == -1 ) {
								apdat_.AddPopupScriptBuffer( new int[]{ 0, get[1], 6 }, 0, LT( "参加賞『<co=000080>金</co>』<0>獲得", YEN( get[1] ) ) );
							}
							else if( get[0] == -2 ) {
								apdat_.AddPopupScriptBuffer( new int[]{ 25, get[1] }, 0, LT( "参加賞『<co=000080>すしコイン</co>』<0>枚獲得", (long)get[1] ) );
							}
							else {
								apdat_.AddPopupScriptBuffer( new int[]{ 9, get[0], get[1] }, 0, LT( "参加賞『<co=000080><0></co>』<1>個獲得", apdat_.itemData_[get[0]].name_ + "\t" + get[1] ) );
							}
						}
						apdat_.save_.ints[ 79 ]++;
						if( apdat_.save_.ints[ 79 ] >= 3 && !apdat_.CheckAlreadyEvent( 252 ) ) {
							apdat_.ExecEvent( 252, (string)null );
						}
					}
					// contestRecipe_ is dropped together with the save slots, so a new contest
					// must set it again before the ceremony reads it.
					contestRecipe_ = null;
					apdat_.save_.ints[ 42 ] = -1;
					apdat_.save_.ints[ 40 ] = -1;
				}
			}
			
        	errLine_ = 5;
        	
        	// hour is taken before ProgressTime runs, so delayed events compare against the hour
        	// at the start of this tick. For example, ints[4] of 45000 gives hour 12.
        	int hour = apdat_.save_.ints[ 4 ] / 3600;
        	// frame_ counts ticks; the lot-expansion timeline in state 6 is keyed on it.
        	frame_ = ( frame_ + 1 ) % int.MaxValue;
        
        	// The contest ceremony returns true at its end, so none of the shop simulation runs
        	// while state_ is 7.
        	if( state_ == 7 ) {		// ｺﾝｸｰﾙ中
        		data.ContestData conte = apdat_.contestData_[ apdat_.save_.ints[ 40 ] ];
        
        		// The message layout is built on the first contest tick and then reused.
        		// Non-Japanese text gets font size 10.
        		if( contestMsgLay_ == null ) {
        			contestMsgLay_ = new TextLayout();
        			contestMsgLay_.SetColor( Graphics.GetColorOfRGB( 7, 7, 7 ) );
        			contestMsgLay_.SetSpeed( 1000 );
        			contestMsgLay_.SetSize( 210, 34 );
        			contestMsgLay_.SetLineSpace( 1 );
        			contestMsgLay_.SetAnchor( 32 );
        			if( !Jp() ) {
        				contestMsgLay_.SetFontSize( 10 );
        			}
        		}
        
        		// The ceremony advances only while no fade runs (fadeType_ is -1). Holding the key
        		// with mask 1048576 runs two steps per tick, doubling its speed.
        		if( fadeType_ == -1 ) {
        			int loop = 1;
        			if( canvas_.CheckKeyState( 1048576 ) ) {
        				loop = 2;
        			}
        			for( int currentLoop = 0; currentLoop < loop; currentLoop++ ) {

						contestMsgLay_.Frame();
						// contestMsgTime_ counts steps since the current message finished typing.
						// The script below waits on its thresholds: 20 clears the text, 25 or 40
						// moves on, and 65 auto-hides.
						if( contestMsgLay_.IsEnd() ) {
							contestMsgTime_++;
						}

						// contestFrame_ counts steps within the current contestTask_ and is reset
						// to 0 whenever the task changes.
						contestFrame_++;
						object[] msgBuf = null;

						// 各選手の移動
						for( int i = 0; i < contestCharaTask_.Length; i++ ) {
							// Each contestant has a task queue, and only the head task runs. Kind
							// 2 walks to (task[2], task[3]), kind 3 is the timed step at the
							// judges, and kind 7 sets contestTask_. Kinds 4, 5 and 6 are timed
							// waits where task[2] of -1 waits forever; any other kind only counts
							// up in task[1].
							if( contestCharaTask_[i].elementCount == 0 ) continue;
							FastVector tasks = contestCharaTask_[i];
							int[] task = (int[])tasks.elementData[0];
							int[] pos = contestPos_[i];
							int type = task[0];
							if( type == 2 ) {
								// Each walk step moves x by at most 2 and y by at most 1, and x is
								// held to 1 while y still changes. For example, from (100,5)
								// toward (120,7), dx clamps to 2 and dy to 1, so dx drops to 1 and
								// the position becomes (101,6). The task is removed once both
								// deltas are 0.
								int dx = AppData.Clamp( task[2] - pos[0], -2, 2 );
								int dy = AppData.Clamp( task[3] - pos[1], -1, 1 );
								if( dy != 0 ) {
									dx = AppData.Clamp( dx, -1, 1 );
								}
								pos[0] += dx;
								pos[1] += dy;
								if( dx == 0 && dy == 0 ) {
									tasks.RemoveElementAt( 0 );
								}
								else {
									task[1]++;
								}
							}
							else if( type == 3 ) {
								task[1]++;
								// At step 10 every judge gets a fresh {0,0} task, which only
								// counts up in the default branch. At step 20 the contestant is
								// queued to walk back to x 130 on its row, followed by a kind-7
								// task that sets contestTask_ to 4.
								if( task[1] == 10 ) {
									for( int j = 0; j < contestJudgTask_.Length; j++ ) {
										contestJudgTask_[j] = new int[2];
									}
								}
								if( task[1] == 20 ) {
									tasks.RemoveElementAt( 0 );
									tasks.AddElement( new int[]{ 2, 0, 130, contestPos_[i][1] } );
									tasks.AddElement( new int[]{ 7, 4 } );
								}
							}
							else if( type == 7 ) {
								tasks.RemoveElementAt( 0 );
								contestTask_ = task[1];
								contestFrame_ = 0;
							}
							else if( type == 5 ) {
								task[1]++;
								// A kind-5 wait ends after body 83's frame count times
								// BODY_PARAMS[83][1] steps, unless task[2] is -1.
								if( task[2] != -1 && task[1] >= apdat_.resBody_.seb[ 83 ].GetMaxFrame() * AppData.BODY_PARAMS[ 83 ][ 1 ] ) {
									tasks.RemoveElementAt( 0 );
								}
							}
							else if( type == 6 ) {
								task[1]++;
								if( task[2] != -1 && task[1] >= task[2] ) {
									tasks.RemoveElementAt( 0 );
								}
							}
							else if( type == 4 ) {
								task[1]++;
								if( task[2] != -1 && task[1] >= task[2] ) {
									tasks.RemoveElementAt( 0 );
								}
							}
							else {
								task[1]++;
							}
						}

						// 次の審査員
						for( int i = 0; i < contestJudgTask_.Length; i++ ) {
							// A null judge task means the judge is idle.
							int[] judgeTask = contestJudgTask_[i];
							if( judgeTask == null ) continue;
							int type = judgeTask[0];
							int wait = judgeTask[1];
							// Kind 1 counts to 100 for the last contestant and to 50 otherwise,
							// then switches to kind 2 with a negative counter. For the last
							// contestant the start is -5 - i*10, so judge 0 starts at -5 and judge
							// 2 at -25, which staggers their comments; for the others every judge
							// starts at -5.
							if( type == 1 ) {
								judgeTask[1]++;
								int lim = 100;
								if( contestJudgNo_ != contestChara_.Length - 1 ) {
									lim = 50;
								}
								if( wait == lim ) {
									if( contestJudgNo_ == contestChara_.Length - 1 ) {
										contestJudgTask_[i] = new int[]{ 2, -5 - i * 10 };
									}
									else {
										contestJudgTask_[i] = new int[]{ 2, -5 };
									}
								}
							}
							else if( type == 2 ) {
								// Kind 2 counts only while the shown message has been visible for
								// 20 steps, and each new message resets contestMsgTime_ to 0.
								// Comments therefore come one after another: a judge's comment is
								// queued when its counter is at -2, and the last judge reaching 0
								// moves the contest to task 5.
								if( contestMsgTime_ >= 20 ) {
									judgeTask[1]++;
								}
								if( wait == -2 ) {
									if( contestJudgeComment_[ contestJudgNo_ ][ i ] != null ) {
										msgBuf = new object[]{ new java.lang.JInteger( i ), contestJudgeComment_[ contestJudgNo_ ][ i ] };
									}
								}
								if( i == contestJudgTask_.Length - 1 && wait == 0 ) {
									contestTask_ = 5;
									contestFrame_ = 0;
								}
							}
							else {
								judgeTask[1]++;
							}
						}

						// tmpTask keeps the task from before the switch, so contestFrame_ is reset
						// only when a case changed contestTask_.
						int tmpTask = contestTask_;
        				switch( contestTask_ ) {
        				case 0:
							// Opening announcement with the contest name; moves straight to task
							// 1.
							msgBuf = new object[]{ new java.lang.JInteger( -2 ), LT( "<co=60,100,200><0></co>へようこそ。\n各選手、調理は大詰めを迎えています", conte.name_ ) };
							contestTask_ = 1;
							break;
						case 1:
							if( contestMsgTime_ == 20 ) {
								contestMsgLay_.SetText( string.Empty );
							}
							// At 60 steps every contestant's queue is replaced by a counting
							// kind-1 task, and the call to bring dishes is shown.
							if( contestMsgTime_ == 60 ) {
								for( int i = 0; i < contestCharaTask_.Length; i++ ) {
									contestCharaTask_[i].RemoveAllElements();
									contestCharaTask_[i].AddElement( new int[]{ 1, 0 } );
								}
								msgBuf = new object[]{ new java.lang.JInteger( -2 ), "時間になりました。先頭の方から審査員席へ料理をお願いします。" };
								contestTask_ = 2;
							}
        					break;
						case 2:
							// Five steps after the last message finished, the current contestant
							// (index contestJudgNo_) walks to x 120 on its own row, then to (160,
							// 7), and then does the kind-3 step at the judges.
							if( contestMsgTime_ >= 5 ) {
								int py = contestPos_[ contestJudgNo_ ][ 1 ];
								contestCharaTask_[ contestJudgNo_ ].RemoveAllElements();
								contestCharaTask_[ contestJudgNo_ ].AddElement( new int[]{ 2, 0, 120, py } );
								contestCharaTask_[ contestJudgNo_ ].AddElement( new int[]{ 2, 0, 160, 7 } );
								contestCharaTask_[ contestJudgNo_ ].AddElement( new int[]{ 3, 0 } );
								contestTask_ = 3;
							}
							break;
						case 3:
							// The entry's number, name and recipe are announced at step 20. The
							// task changes to 4 only through the contestant's queued kind-7 task.
							if( contestFrame_ == 20 ) {
								msgBuf = new object[]{ new java.lang.JInteger( -2 ), LT( "ｴﾝﾄﾘｰNo<0> <co=60,100,200><1></co>。\n料理は<co=60,100,200><2></co>です。", ( contestJudgNo_ + 1 ) + "\t" + apdat_.characters_[ contestChara_[ contestJudgNo_ ] ].name_ + "\t" + contestRecipe_[ contestJudgNo_ ].name_ ) };
							}
							break;
        				case 4:
        					// At step 5 every judge starts a kind-1 count, which leads to the
        					// staggered comments.
        					if( contestFrame_ == 5 ) {
        						for( int i = 0; i < contestJudgTask_.Length; i++ ) {
									contestJudgTask_[i] = new int[]{ 1, 0 };
								}
							}
							break;
        				case 5:
        					if( contestFrame_ == 10 ) {
        						// The score is announced at step 10, with a closing phrase chosen
        						// by band: up to 15, 16–20, 21–25, 26–29, and 30 or more for the
        						// full-mark line. A score of 15 or less queues a 40-step kind-6
        						// wait, 16–20 queues nothing, and above 20 queues kind 5. For
        						// example, a score of 22 gets the third phrase and kind 5.
        						int score = contestScore_[ contestJudgNo_ ];
        						string message = LT( "", (long)score );
        						if( score <= 15 ) {
        							message += ( Jp() ? String.Empty : " " ) + LT( "お帰り下さい。" );
								}
								else if( score <= 20 ) {
									message += ( Jp() ? String.Empty : " " ) + LT( "お下がりください。" );
								}
								else if( score <= 25 ) {
									message += ( Jp() ? String.Empty : " " ) + LT( "おめでとうございます。" );
								}
								else if( score <= 29 ) {
									message += ( Jp() ? String.Empty : " " ) + LT( "素晴らしい。" );
								}
								else {
									message += LT( "\n満点です!! 満点が出ました!!" );
								}
								msgBuf = new object[]{ new java.lang.JInteger( -2 ), message };
								// contestDisplay_ keeps the announced score per contestant.
								contestDisplay_[ contestJudgNo_ ] = score;
								contestCharaTask_[ contestJudgNo_ ].RemoveAllElements();
								if( score <= 15 ) {
									contestCharaTask_[ contestJudgNo_ ].AddElement( new int[]{ 6, 0, 40 } );
								}
								else if( score <= 20 ) {
								}
								else {
									contestCharaTask_[ contestJudgNo_ ].AddElement( new int[]{ 5, 0, 20 } );
								}
        					}
        					// After step 10, the text clears at 20. At 25 the contestant walks
        					// back left by 20 for each later contestant, so with 4 positions and
        					// contestJudgNo_ 1 it moves to px - 40; the last contestant goes to
        					// task 6 instead. At 35 the judges go idle, contestJudgNo_ advances
        					// unless it is the last, and the flow returns to task 2.
        					if( contestFrame_ > 10 ) {
								if( contestMsgTime_ == 20 ) {
									contestMsgLay_.SetText( string.Empty );
								}
								else if( contestMsgTime_ == 25 ) {
									int px = contestPos_[ contestJudgNo_ ][ 0 ];
									int py = contestPos_[ contestJudgNo_ ][ 1 ];
									if( contestJudgNo_ + 1 < contestChara_.Length ) {
										contestCharaTask_[ contestJudgNo_ ].AddElement( new int[]{ 2, 0, px - ( contestPos_.Length - contestJudgNo_ - 1 ) * 20, py } );
									}
									else {
										contestTask_ = 6;
									}
								}
								else if( contestMsgTime_ == 35 ) {
									for( int i = 0; i < contestJudgTask_.Length; i++ ) {
										contestJudgTask_[i] = null;
									}
									if( contestJudgNo_ + 1 < contestChara_.Length ) {
										contestJudgNo_++;
									}
									contestTask_ = 2;
								}
							}
        					break;
        				case 6:
        					// On the first step, every contestant moves 4 down its row, the judges
        					// go idle, and contestJudgNo_ is advanced once more.
        					if( contestFrame_ == 1 ) {
								for( int i = 0; i < contestCharaTask_.Length; i++ ) {
									int px = contestPos_[i][0];
									int py = contestPos_[i][1];
									contestCharaTask_[i].RemoveAllElements();
									contestCharaTask_[i].AddElement( new int[]{ 2, 0, px, py + 4 } );
								}
								for( int i = 0; i < contestJudgTask_.Length; i++ ) {
									contestJudgTask_[i] = null;
								}
								contestJudgNo_++;
							}
							if( contestMsgTime_ == 20 ) {
								contestMsgLay_.SetText( string.Empty );
							}
							if( contestMsgTime_ >= 25 ) {
								msgBuf = new object[]{ new java.lang.JInteger( -2 ), "厳正な審査が終了しました。\n今回の優勝者は…" };
								contestTask_ = 7;
							}
							break;
						case 7:
							if( contestMsgTime_ == 20 ) {
								contestMsgLay_.SetText( string.Empty );
							}
							// Once the message has shown 25 steps, the winner gets an endless
							// kind-5 task and the others an endless kind-4 task. Confetti and
							// jingle 11 start only when the winner is the last contestant index.
							if( contestMsgTime_ >= 25 ) {
								msgBuf = new object[]{ new java.lang.JInteger( -2 ), LT( "ｴﾝﾄﾘｰNo<0> <co=60,100,200><1></co>さんです!!\nおめでとうございました。", ( contestWinner_ + 1 ) + "\t" + apdat_.characters_[ contestChara_[ contestWinner_ ] ].name_ ) };
								contestTask_ = 8;
								for( int i = 0; i < contestCharaTask_.Length; i++ ) {
									contestCharaTask_[i].RemoveAllElements();
									if( contestWinner_ == i ) {
										contestCharaTask_[i].AddElement( new int[]{ 5, 0, -1 } );
									}
									else {
										contestCharaTask_[i].AddElement( new int[]{ 4, 0, -1 } );
									}
								}
								if( contestWinner_ == contestCharaTask_.Length - 1 ) {
									CreateConfettis();
									apdat_.PlayJingle( 11 );
								}
							}
							break;
						case 8:
							if( contestMsgTime_ == 35 ) {
								contestMsgLay_.SetText( string.Empty );
							}
							if( contestMsgTime_ >= 40 ) {
								String szNext = string.Empty;
								// The bonus wording is used only when the last index wins, the
								// bonus has not been claimed and bonuses exist. The closing line
								// and the next task (9 or 10) also depend on whether the last
								// index won.
								if( contestWinner_ == contestCharaTask_.Length - 1 && !conte.bonusGet_ && conte.bonus_.Length > 0 ) {
									szNext = LT( "賞金<co=60,100,200><0></co>と副賞が贈られます。", YEN( conte.prize_ ) );
								}
								else {
									szNext = LT( "賞金<co=60,100,200><0></co>が贈られます", YEN( conte.prize_ ) );
								}
								if( contestWinner_ == contestCharaTask_.Length - 1 ) {
									szNext += LT( "\n皆様盛大な拍手でお迎えください!!" );
								}
								else {
									szNext += LT( "\nそれでは次回またお会いしましょう!!" );
								}
								msgBuf = new object[]{ new java.lang.JInteger( -2 ), szNext };
								if( contestWinner_ == contestCharaTask_.Length - 1 ) {
									contestTask_ = 9;
								}
								else {
									contestTask_ = 10;
								}
							}
							break;
        				case 9:
        					if( contestMsgTime_ == 35 ) {
        						contestMsgLay_.SetText( string.Empty );
        					}
        					if( contestMsgTime_ >= 40 ) {
        						msgBuf = new object[]{ new java.lang.JInteger( -2 ), LT( "以上で<0>を閉会します。ではさようなら。", conte.name_ ) };
        						contestTask_ = 10;
        					}
							break;
						case 10:
							if( contestMsgTime_ >= 40 ) {
								// The last entry of contestRank_ is recorded. highRank_ keeps the
								// smallest value seen, with -1 meaning unset. The contest is then
								// finished and a fade starts.
								int score = contestRank_[ contestRank_.Length - 1 ];
								if( conte.highRank_ == -1 || score < conte.highRank_ ) {
									conte.highRank_ = score;
								}
								apdat_.ContestFinish( score );
								SetFade( 0 );
							}
							break;
						}
						
						if( tmpTask != contestTask_ ) {
							contestFrame_ = 0;
						}
						
						// msgBuf is {speaker, text}. A negative speaker is stored as it is;
						// otherwise it indexes conte.judge_, and the face comes from
						// contestJudgeFace_ for the current contestant.
						if( msgBuf != null ) {
							int chara = ((java.lang.JInteger)msgBuf[0]).IntValue();
							this.contestMsgLay_.SetText( (String)msgBuf[1] );
							this.contestMsgTime_ = 0;
							if( chara < 0 ) {
								this.contestMsgChara_ = chara;
							}
							else {
								this.contestMsgChara_ = conte.judge_[ chara ];
								this.contestMsgFace_ = contestJudgeFace_[ this.contestJudgNo_ ][ chara ];
							}
						}
						
						// A message hides itself 65 steps after it finished typing.
						if( contestMsgTime_ >= 65 ) {
							contestMsgChara_ = -1;
							contestMsgLay_.SetText( string.Empty );
						}
        			}
        		}
        		
        		// Confetti moves every contest tick, even during a fade. cf[1] grows each tick but
        		// by one less when the phase cf[3] modulo 30 is below 4 or above 26. The piece is
        		// removed once cf[1] passes 152.
        		if( confettis_ != null ) {
					for( int i = confettis_.elementCount - 1; i >= 0; i-- ) {
						int[] cf = (int[])confettis_.elementData[i];
						cf[1] += 1 + AppData.Random( 2 );
						if( cf[3] % 30 < 4 || 26 < cf[3] % 30 ) {
							cf[1]--;
						}
						cf[3] += 1 + AppData.Random( 5 );
						cf[3] %= 60;
						if( cf[3] < 30 ) {
							// cf[2] / 2 * 2 clears the low bit and the +1 sets it, so the low bit
							// follows the half of the 60-step phase. For example, 7 becomes 6 in
							// the first half and 7 again in the second.
							cf[2] = cf[2] / 2 * 2;
						}
						if( cf[3] >= 30 ) {
							cf[2] = ( cf[2] / 2 * 2 ) + 1;
						}
						// cf[0] is nudged by +1 in phases 11–19 and by -1 in phases 31–49.
						if( 10 < cf[3] && cf[3] < 20 ) {
							cf[0]++;
						}
						if( 30 < cf[3] && cf[3] < 50 ) {
							cf[0]--;
						}
						
						if( cf[1] > 152 ) {
							confettis_.RemoveElementAt( i );
						}
					}
        		}
        
        		return true;
        	}
        
        	if( focus_ != null ) {
        		// Focus is dropped for a human in state 8 or 1 or no longer in allHumans_, and for
        		// a sushi that has left state 0 or its lane.
        		if( focus_.state_ == 8 || focus_.state_ == 1 || apdat_.allHumans_.IndexOf( focus_ ) == -1 ) {
        			focus_ = null;
        		}
        	}
        	if( focusSushi_ != null ) {
        		if( focusSushi_.state_ != 0 || focusSushi_.lane_ == null ) {
        			focusSushi_ = null;
        		}
        	}
        
        	// The cursor eases from the catch start point toward the caught human, 10 above its
        	// height, or toward offset (30,15) in catchMapChip_, with catchFrame_ as progress.
        	// When catchHuman_ is null, catchMapChip_ must be set.
        	if( state_ == 5 || isBuildTrack_ ) {
        		int tx, ty;
        		if( catchHuman_ != null ) {
        			tx = (int)catchHuman_.x_;
        			ty = (int)catchHuman_.y_ - 10 - catchHuman_.h_;
        		}
        		else {
        			tx = catchMapChip_.drawX_ + 30;
        			ty = catchMapChip_.drawY_ + 15;
        		}
        		tx = Graph.Easing( catchStartCursorX_, tx, 5, catchFrame_, 0 );
        		ty = Graph.Easing( catchStartCursorY_, ty, 5, catchFrame_, 0 );
        		
        		SetCursor( tx, ty );
        		
        		// cursorHideWait_ is refilled each tick so the cursor stays visible during the
        		// move.
        		cursorHideWait_ = 40;
        
        		if( hammerExplain_ ) {
        			// The hammer explanation waits 10 frames, then runs event 251 and enters
        			// destruct mode. Otherwise, after 6 frames state 5 returns to 0, or
        			// isBuildTrack_ is cleared.
        			if( ++catchFrame_ >= 10 ) {
        				hammerExplain_ = false;
        				apdat_.ExecEvent( 251 );
        				DestructMode();
        			}
        		}
        		else if( ++catchFrame_ >= 6 ) {
        			if( state_ == 5 ) {
        				ChangeState( 0 );
        			}
        			else {
        				isBuildTrack_ = false;
        			}
        		}
        	}
        	// While isBuildTrack_ stays set, nothing past the cursor move runs, not even effects.
        	if( isBuildTrack_ ) return true;
        
        	apdat_.UpdateEffect();
        	
        	apdat_.UpdateEffect3D();
        	
        	if( state_ == 6 ) {
        		// For frame_ 0 to 3, the camera eases from expandLotCam_ to a point centred on
        		// save ints[5] and ints[6]. That point is clamped to the map view, with a 90-pixel
        		// margin on both sides and 45 pixels above.
        		if( frame_ <= 3 ) {
					game.Map map = apdat_.map_;
        			int camx1 = AppData.Clamp( apdat_.save_.ints[ 5 ] - VIEW_W / 2, map.viewX_ - 90, map.viewX_ + map.viewW_ + 90 - VIEW_W );
        			int camy1 = AppData.Clamp( apdat_.save_.ints[ 6 ] - VIEW_H / 2, map.viewY_ - 45, map.viewY_ + map.viewH_ - VIEW_H );
        			camX_ = Graph.Easing( expandLotCam_[0], camx1, 3, frame_, 50 );
        			camY_ = Graph.Easing( expandLotCam_[1], camy1, 3, frame_, 50 );
				}
        
        		int tx = frame_ - 5;
        		// With tx = frame_ - 5, the lot is cleared at frame_ 13, expanded at 14 and
        		// finished from 23. Each map edit is wrapped in UnregistBsp and RegistBsp over the
        		// same rectangle.
        		if( tx == 8 ) {
        			apdat_.PlaySe( 7 );
        			int[] rect = expandLotArea_;
        			apdat_.map_.UnregistBsp( rect[0], rect[1], rect[2], rect[3] );
        			// destructDust_ is off only for this Destruct call and is turned back on after
        			// the expansion.
        			apdat_.map_.destructDust_ = false;
        			apdat_.map_.Destruct( expandLotChip_, true );
        			apdat_.map_.RegistBsp( rect[0], rect[1], rect[2], rect[3] );
        		}
        		if( tx == 9 ) {
        			int[] rect = expandLotArea_;
        			apdat_.map_.UnregistBsp( rect[0], rect[1], rect[2], rect[3] );
					apdat_.map_.ExpandLot( rect[0], rect[1], rect[2], rect[3] );
					apdat_.map_.destructDust_ = true;
					apdat_.map_.RegistBsp( rect[0], rect[1], rect[2], rect[3] );
        		}
        		if( tx >= 18 ) {
        			// ints[34] is decremented once per finished expansion. At 0 or below, popup
        			// 100 is removed and state 0 resumes; otherwise destruct mode is entered
        			// again. Event 154 runs in both cases.
        			if( --apdat_.save_.ints[ 34 ] <= 0 ) {
        				apdat_.RemovePopupMessages( 100 );
        				ChangeState( 0 );
        			}
        			else {
        				DestructMode();
        			}
        			apdat_.ExecEvent( 154 );
        		}
        	}
        	else if( state_ == 0 ) {
        		errLine_ = 10;
        		
        		// One-time check: the character CHARA_COOK_KAIRO is in state 0, model table 46 has
        		// entries and event 238 has not run. If CheckLamp also passes, the event runs, the
        		// character moves to state 1, and system flag 12 is saved.
        		if( apdat_.characters_[ AppData.CHARA_COOK_KAIRO ].state_ == 0 && apdat_.map_.modelTable_[ 46 ].elementCount > 0 && !apdat_.CheckAlreadyEvent( 238 ) ) {
					if( apdat_.CheckLamp() ) {
						apdat_.ExecEvent( 238 );
						apdat_.characters_[ AppData.CHARA_COOK_KAIRO ].ChangeState( 1 );
						apdat_.sysSave_.ints[ 12 ] = 1;
						apdat_.SaveSystem();
					}
				}
			
				// Price statistics are rebuilt when (ints[47] + 1) is a multiple of 40, and on the
				// first run when the buffer is allocated. Every recipe price goes into a 256-slot
				// buffer, so all recipe lists together must stay within that size.
				bool setprice = (apdat_.save_.ints[ 47 ] + 1) % 40 == 0;
				if( recipePriceBuf_ == null ) {
					recipePriceBuf_ = new int[256];
					setprice = true;
				}
				if( setprice ) {
					// avgcount is 70% of the recipes in lists 0 and 1, at least 1. For example, 10
					// recipes give 7, so the average covers the 7 cheapest.
					int avgcount = AppData.ClampMin( ( apdat_.recipes_[ 0 ].elementCount + apdat_.recipes_[ 1 ].elementCount ) * 70 / 100, 1 );
					int count = 0;
					for( int type = 0; type < apdat_.recipes_.Length; type++ ) {
						kairo.unity.util.FastVector vector = apdat_.recipes_[ type ];
						for( int j = 0; j < vector.elementCount; j++ ) {
							Recipe recipe = (Recipe) vector.elementData[ j ];
							recipePriceBuf_[ count++ ] = recipe.GetPrice();
						}
					}
					// Bubble sort into ascending order, so the first slot holds the lowest price.
					for( int i = 0; i < count - 1; i++ ) {
						for( int j = count - 1; j > i; j-- ) {
							if( recipePriceBuf_[ j - 1 ] > recipePriceBuf_[ j ] ) {
								int tmp = recipePriceBuf_[ j ];
								recipePriceBuf_[ j ] = recipePriceBuf_[ j - 1 ];
								recipePriceBuf_[ j - 1 ] = tmp;
							}
						}
					}
					// With no recipes, both values stay 0 and avgcount is not used.
					apdat_.lowestRecipePrice_ = 0;
					apdat_.lowestRecipePriceAvg_ = 0;
					if( count > 0 ) {
						apdat_.lowestRecipePrice_ = recipePriceBuf_[0];
						for( int i = 0; i < avgcount; i++ ) {
							apdat_.lowestRecipePriceAvg_ += recipePriceBuf_[i];
						}
						apdat_.lowestRecipePriceAvg_ /= avgcount;
					}
				}

				// lock_ is emptied at the start of every simulated tick.
				this.lock_.RemoveAllElementsKeep();
				
				// 新商品の告知期限を進める
				if( skip == false ) {
					// New-recipe notice countdowns run only while ints[26] is 0 or 1, and stop at
					// 0.
					if( apdat_.save_.ints[ 26 ] == 1 || apdat_.save_.ints[ 26 ] == 0 ) {
						for( int j = 0; j < apdat_.recipes_[0].elementCount; j++ ) {
							Recipe recipe  = (Recipe) apdat_.recipes_[0].elementData[ j ];
							if( recipe.newNoticeWait_ > 0 ) {
								recipe.newNoticeWait_--;
							}
						}
					}
					
					// 解体機使用告知終了判定
					if( apdat_.save_.ints[ 61 ] > 0 ) {
						// ints[61] counts down to 0, and all chairs are refreshed once on the tick
						// it reaches 0.
						apdat_.save_.ints[ 61 ]--;
						if( apdat_.save_.ints[ 61 ] == 0 ) {
							UpdateAllChair();
						}
					}
					
					for( int i = 0; i < apdat_.map_.entryPoint_.Length; i++ ) {
						// Entry point waits drop by 1 per tick, or by 2 once a contest has been
						// won, and are floored at 0.
						int imax = 1;
						if( apdat_.save_.ints[ 43 ] > 0 ) {
							imax = 2;
						}
						apdat_.map_.entryPoint_[ i ].wait_ = AppData.ClampMin( apdat_.map_.entryPoint_[i].wait_ - imax, 0 );
					}
					
					// 確率でお客さんを生成
					int nowHour = apdat_.GetHour();
					// r is the range passed to AppData.Random, and a customer appears on a 0
					// result. r eases from 30 to 20 with shop popularity, is fixed at 15 after a
					// contest win, is ×1.5 from 22:00 to 5:59 and ×0.75 from 12 to 15, and is at
					// least 1. For example, r 20 at 13h becomes 15.
					int r = Graph.Easing( 30, 20, 200, apdat_.GetShopPopularity(), 0 );
					if( apdat_.save_.ints[ 43 ] > 0 ) {
						r = 15;
					}
					if( nowHour > 21 || 6 > nowHour ) {
						r = r * 150 / 100;
					}
					if( 12 <= nowHour && nowHour <= 15 ) {
						r = r * 75 / 100;
					}
					r = AppData.ClampMin( r, 1 );
					if( AppData.Random( r ) == 0 ) {
						AppearCustomer();
					}
				
					Script();
				
					// イベントバッファ処理
					if( apdat_.popupMessages_.elementCount == 0 && apdat_.popupScriptBuffer_.elementCount > 0 ) {
						// Buffered popup scripts run one per tick, and only while no popup message
						// is shown. Each entry is {script, id, text}: an empty text runs the
						// script with the flag true and shows nothing, and otherwise the text is
						// shown with id, where id 6 adds the arguments 0 and 100.
						object[] ss = (object[])apdat_.popupScriptBuffer_.elementData[0];
						apdat_.popupScriptBuffer_.RemoveElementAt( 0 );
						
						String check = (String)ss[2];
						apdat_.ExecuteScript( (int[])ss[0], java.lang.StringEx.Length( check ) == 0, (string)null, (int[])null );
						if( java.lang.StringEx.Length( check ) > 0 ) {
							int id = ((java.lang.JInteger)ss[1]).IntValue();
							if( id == 6 ) {
								apdat_.AddPopupMessage( id, (String)ss[2], 0, 100 );
							}
							else {
								apdat_.AddPopupMessage( id, (String)ss[2] );
							}
						}
					}
					
					// 遅延イベント
					for( int imax1 = apdat_.delayEvents_.elementCount, i1 = 0; i1 < imax1; i1++ ) {
						// Delayed events tied to an hour wait until hour matches, then drop the
						// hour and count down from the same tick. A removal steps i1 and imax1
						// back so the next entry is not skipped. Events added by ExecuteScript lie
						// past imax1 and wait until the next tick.
						game.DelayEvent delay = (game.DelayEvent) apdat_.delayEvents_.elementData[ i1 ];
						// 時報系は時間変化後に反映させる
						if( delay.hour_ != -1 ) {
							if( hour == delay.hour_ ) {
								delay.hour_ = -1;
							}
							else {
								continue;
							}
						}
						delay.wait_--;
						if( delay.wait_ <= 0 ) {
							apdat_.delayEvents_.RemoveElementAt( i1 );
							i1--;
							imax1--;
							// ints[9] is set to the event's rideChara_ before its script runs.
							apdat_.save_.ints[ 9 ] = delay.rideChara_;
							apdat_.ExecuteScript( apdat_.GetDelayScript( delay.delayId_ ), true, delay.args_, delay.argi_, delay.line_ );
						}
					}
				
					errLine_ = 13;
				
					// check script
					apdat_.checkScriptIndex_[1] = 0;
					// Check scripts in group 1 are all tested every tick, and index[1] is reset
					// first.
					data.BaseData[] checkdata = apdat_.checkScriptData_[ 1 ];
					for( int i = 0; i < checkdata.Length; i++ ) {
						if( checkdata[i].CheckNotFind() ) {
							checkdata[i].CheckTerm();
						}
					}
				
					if( apdat_.checkScriptWait_ > 0 ) {
						apdat_.checkScriptWait_--;
					}
					else {
						// Groups 2 and up resume from positions saved in checkScriptIndex_, and
						// only when checkScriptWait_ has run down. The first entry whose
						// CheckNotFind and CheckTerm both pass sets a wait of 40 + Random(40)
						// ticks. Its position is not advanced, so the next scan starts on it
						// again.
						int[] index = apdat_.checkScriptIndex_;
						bool found = false;
						for( int i = 2; i < apdat_.checkScriptData_.Length && !found; i++ ) {
							data.BaseData[] bds = apdat_.checkScriptData_[ i ];
							while( index[i] < bds.Length ) {
								data.BaseData bd = bds[ index[i] ];
								if( bd.CheckNotFind() && bd.CheckTerm() ) {
									apdat_.checkScriptWait_ = ( 40 + AppData.Random( 40 ) );
									found = true;
									break;
								}
								index[i]++;
							}
						}
					}
				
					if( frameCount == 0 ) {
						// Once per frame: the two common sprite sets animate, and the debug build
						// adds money while the key is repeated.
						apdat_.resCom_.seb[ 6 ].Frame();
						apdat_.resCom_.seb[ 7 ].Frame();
						
						// [DEBUG] 金かせぎﾓｰﾄﾞ(無限の金)
						if( Config.DEBUG_MONEYUP ) {
							if( canvas_.CheckKeyRepeat( 2048 ) ) {
								apdat_.save_.lngs[ 0 ] += 100000;
							}
						}
					}
				
					// 時間経過
					int step = 1 * 240;
					// Time step in ints[4] units, base 240. Mode 3 gives 2400. Menus 1 and 2 give
					// 120 when the season hour is 0 or 71 and above. Otherwise 23:00 to 10:59
					// gives 480 and daytime gives 120. For menus 1 and 2, a season hour from 0 to
					// 10 then sets the step to 0, which stops time.
					if( apdat_.save_.ints[ 26 ] == 3 ) {
						step *= 10;
					}
					else {
						int menu = apdat_.save_.ints[ 26 ];
						bool season = apdat_.GetSeasonHour() == 0 || !( 71 > apdat_.GetSeasonHour() );
						int h = apdat_.GetHour();
						if( ( menu == 1 || menu == 2 ) && season ) {
							step /= 2;
						}
						else {
							if( 23 <= h || h < 11 ) {
								step *= 2;
							}
							else {
								step /= 2;
							}
						}
					}
					if( apdat_.save_.ints[ 26 ] == 1 || apdat_.save_.ints[ 26 ] == 2 ) {
						int h = apdat_.GetSeasonHour();
						if( 0 <= h && h < 11 ) {
							step = 0;
						}
					}
					ProgressTime( step, frameCount );
					
					errLine_ = 14;
				
					if( Config.TRIAL_VERSION ) {
						int year = apdat_.save_.ints[ 1 ];
						int month = apdat_.save_.ints[ 2 ];
						int date = apdat_.save_.ints[ 3 ];
						int mom = apdat_.save_.ints[ 4 ];
						// The limit is reached after year 1 month 2, or when year 1 month 2 day 3
						// would pass 86400 this tick. The last talk form becomes dialog_, which
						// halts later updates through the dialog check.
						if( year > 1 || ( year == 1 && month > 2 ) || ( year == 1 && month == 2 && date == 3 && mom + step >= 86400 ) ) {
							base.Push( SubForm.MakeTalkForm( 0, "おつかれさまでした。\nここでLite版は終了となります", null ) );
							base.Push( SubForm.MakeTalkForm( 0, "なお製品版では年数制限なく心ゆくまでゲームが遊べ、色々なお寿司やｺﾝｸｰﾙが登場します。", null ) );
							base.Push( SubForm.MakeTalkForm( 0, "このあと正式版のサイトにアクセスすることが出来ます。", null ) );
							dialog_ = SubForm.MakeTalkForm( 0, "それではまた会いましょう。", null );
							dialog_.dialogId_ = DLGID_TESTLIMIT;
							return base.Push( dialog_ );
						}
					}

					// 高校生になった
					if( apdat_.save_.ints[ 12 ] == 0
						&& apdat_.save_.ints[ 1 ] == 15
						&& apdat_.save_.ints[ 2 ] == 2
						&& apdat_.save_.ints[ 3 ] == 3
						&& apdat_.save_.ints[ 4 ] + step >= 86400
						) {
						// Fires once: ints[12] is set before the event so the day-end check cannot
						// repeat. The system save is written and form 13 is pushed.
						apdat_.save_.ints[ 12 ] = 1;
						apdat_.sysSave_.ints[ 11 ] = 1;
						apdat_.SaveSystem();
						apdat_.ExecEvent( 101, apdat_.save_.strs[ 0 ] + "\t" + 16, (int[])null );
						return base.Push( new SubForm( 13 ) );
					}
					
					errLine_ = 15;
				
					// Everything below runs only while Active() holds.
					if( !Active() ) return true;
				
					// Every 200 ticks, each finished building (buildWait_ 0) with no human gets
					// balloon 12 for 40.
					if( ( apdat_.save_.ints[ 36 ] -= 1 ) <= 0 ) {
						apdat_.save_.ints[ 36 ] = 200;
						for( int i = 0; i < apdat_.map_.modelTypeTable_[ 4 ].elementCount; i++ ) {
							Building building = (Building) apdat_.map_.modelTypeTable_[ 4 ].elementData[ i ];
							if( building.buildWait_ > 0 ) continue;
							if( building.human_ == null ) {
								building.SetFukidashi( 12, 40 );
							}
						}
					}
            
					// ｺﾝｸｰﾙ監視
					if( apdat_.save_.ints[ 40 ] != -1 && apdat_.save_.ints[ 38 ] == 0 && apdat_.GetHour() >= 9 ) {
						// A contest starts once one is set, ints[38] is 0 and the hour is at least
						// 9. The chef is the staff member not in state 2 with the highest
						// status_[1]; on a tie the earlier one stays. With no chef, event 159 runs
						// and the contest finishes with -99.
						data.ContestData conte = apdat_.contestData_[ apdat_.save_.ints[ 40 ] ];
						data.Character chef = null;
						for( int i = 0; i < apdat_.staves_.elementCount; i++ ) {
							data.Character stave = (data.Character) apdat_.staves_.elementData[ i ];
							if( stave.state_ == 2 ) continue;
							if( chef == null || stave.status_[ 1 ] > chef.status_[ 1 ] ) {
								chef = stave;
							}
						}
						if( chef != null ) {
							apdat_.save_.ints[ 41 ] = chef.id_;
							apdat_.save_.ints[ 9 ] = chef.id_;
							apdat_.ExecEvent( 158, conte.name_ + "\t" + chef.name_, (int[])null );
							StartContest();
							return true;
						}
						apdat_.ExecEvent( 159 );
						apdat_.ContestFinish( -99 );
					}
				
					// 賄い心得提供
					errLine_ = 133;
					// Trial cooking is fed only while a trial recipe exists and some human in
					// humans_[0] is in state 3.
					bool trial = apdat_.trialRecipe_ != null;
					if( trial ) {
						trial = false;
						for( int i = 0; i < apdat_.humans_[ 0 ].elementCount && !trial; i++ ) {
							Human human = (Human) apdat_.humans_[ 0 ].elementData[ i ];
							if( human.state_ == 3 ) {
								trial = true;
							}
						}
					}
					if( trial ) {
						// Only the first task counts down each tick, because the loop breaks after
						// it. If no suitable human is found, continue moves on to the next task
						// instead of breaking.
						for( int i = 0; i < apdat_.trialTask_.elementCount; i++ ) {
							int[] task = (int[])apdat_.trialTask_.elementData[ i ];
							if( ( task[ 2 ] -= 1 ) <= 0 ) {
								FastVector idle = new FastVector();
								FastVector onScreen = new FastVector();
								for( int j = 0; j < apdat_.humans_[ 0 ].elementCount; j++ ) {
									Human human2 = (Human) apdat_.humans_[ 0 ].elementData[ j ];
									// Candidates are state-3 humans with no running script. Those
									// inside the view, inset from (10,34) with size VIEW_W-20 by
									// VIEW_H-20 after the camera offset, are preferred.
									if( human2.state_ != 3 || human2.GetFirstScript() != null ) continue;
									idle.AddElement( human2 );
									float sx = human2.x_ + ( 0 - camX_ );
									float sy = human2.y_ + ( VIEW_Y - camY_ );
									if( KairoMath.CheckHitPointRect( sx, sy, 10, 34, VIEW_W - 20, VIEW_H - 20 ) ) {
										onScreen.AddElement( human2 );
									}
								}
								FastVector target = onScreen;
								if( target.elementCount == 0 ) target = idle;
								if( target.elementCount == 0 ) continue;
								int setStave = AppData.Random( target.elementCount );
								Human stave = (Human) target.elementData[ setStave ];
								int custom = 0;
								// A negative task[1] is passed with custom set to -1.
								if( task[ 1 ] < 0 ) custom = -1;
								stave.AddCommandTrialCook( task[ 0 ], task[ 1 ], custom );
								apdat_.trialTask_.RemoveElementAt( 0 );
							}
							break;
						}
						apdat_.trialTime_ = AppData.ClampMax( apdat_.trialTime_ + 1, apdat_.trialMaxTime_ );
						if( apdat_.trialMode_ == 0 ) {
							// && binds tighter than ||, so this reads as (75% of the time and no
							// status effect) or 90%. For example, with trialMaxTime_ 1000 the form
							// opens at 750 or at 900, once, because trialMode_ becomes 1.
							if( apdat_.trialTime_ >= apdat_.trialMaxTime_ * 75 / 100 && AppData.Sum( apdat_.trialStatusEffect_ ) == 0
								|| apdat_.trialTime_ >= apdat_.trialMaxTime_ * 90 / 100
								) {
								SubForm form = new SubForm( 60 );
								form.recipe_ = apdat_.trialRecipe_;
								form.ingredient_ = apdat_.trialRecipe_.GetMainIngredientData();
								form.arg1_ = 0;
								base.Push( form );
								apdat_.trialMode_ = 1;
							}
						}
						if( apdat_.trialTime_ >= apdat_.trialMaxTime_ && apdat_.trialTask_.elementCount == 0 ) {
							// The trial ends only when time is full, no tasks remain, no state-3
							// human runs a script, NextTrialRecipeProgress returns false, status
							// effects sum to 0 and every trialStatusAdd_ entry is 0.
							bool bk = true;
							for( int i = 0; i < apdat_.humans_[ 0 ].elementCount; i++ ) {
								Human human = (Human) apdat_.humans_[ 0 ].elementData[ i ];
								if( human.state_ != 3 ) continue;
								if( human.GetFirstScript() != null ) bk = false;
							}
							if( bk ) {
								bk = !apdat_.NextTrialRecipeProgress();
							}
							if( bk ) {
								bk = ( AppData.Sum( apdat_.trialStatusEffect_ ) == 0 );
							}
							if( bk ) {
								for( int i = 0; i < apdat_.trialStatusAdd_.Length; i++ ) {
									if( apdat_.trialStatusAdd_[i] != 0 ) {
										bk = false;
									}
								}
							}
							if( bk ) {
								// ints[31] counts such idle ticks, and every 10th one advances the
								// trial. Mode 1 opens form 61 and moves to mode 2; mode 2 opens
								// form 23.
								if( ( apdat_.save_.ints[ 31 ] += 1 ) >= 10 ) {
									apdat_.save_.ints[ 31 ] = 0;
									if( apdat_.trialMode_ == 1 ) {
										apdat_.ExecEvent( 177 );
										apdat_.trialMode_ = 2;
										return base.Push( new SubForm( 61 ) );
									}
									else if( apdat_.trialMode_ == 2 ) {
										apdat_.ExecEvent( 178 );
										return base.Push( new SubForm( 23 ) );
									}
								}
							}
						}
					}
				
					Human human1 = null;
					FastVector removeHuman = null;
					int humanIndex = -1;
					// Humans are controlled from last to first, and human1 tracks the current one
					// for the catch. An exception ends this pass for the tick. The failing human
					// is removed if Check(2) holds or its type_ or customerType_ is 0, and is
					// otherwise sent to the exit.
					try {
						humanIndex = apdat_.allHumans_.elementCount - 1;
						for( ; humanIndex >= 0; humanIndex-- ) {
							Human human = human1 = (Human) apdat_.allHumans_.elementData[ humanIndex ];
							human.Control( humanIndex );
						}
					}
					catch( Exception e ) {
						if( Config.PRINT ) {
							Log.Info( e );
							apdat_.AddErrorLog( "human.control[" + humanIndex + "]でｴﾗｰが発生" );
							apdat_.AddErrorLog( "" + human1.characterIndex_ + ":" + human1.GetCharacter().name_ + ":state=" + human1.state_ + ( human1.GetFirstScript() == null ? "" : ":scr=" + human1.GetFirstScript()[0] ) );
						}
						if( human1.Check( 2 ) || human1.type_ == 0 || human1.customerType_ == 0 ) {
							apdat_.RemoveHuman( human1 );
						}
						else {
							human1.ReturnExit();
						}
					}
				
					errLine_ = 134;
					
					try {
						humanIndex = apdat_.allHumans_.elementCount - 1;
						for( ; humanIndex >= 0; humanIndex-- ) {
							Human human = human1 = (Human) apdat_.allHumans_.elementData[ humanIndex ];
							// Humans whose Update returns false are collected and removed after
							// the loop, so allHumans_ does not change during the iteration. The
							// others record their position.
							bool f = human.Update( -1 );
							if( !f ) {
								if( removeHuman == null ) {
									removeHuman = new FastVector();
								}
								removeHuman.AddElement( human );
							}
							else {
								human.RecordPosition();
							}
						}
					}
					catch( Exception e ) {
						if( Config.PRINT ) {
							Log.Info( e );
							apdat_.AddErrorLog( "human.update[" + humanIndex + "]でｴﾗｰが発生" );
							apdat_.AddErrorLog( "" + human1.characterIndex_ + ":" + human1.GetCharacter().name_ + ":state=" + human1.state_ + ( human1.GetFirstScript() == null ? "" : ":scr=" + human1.GetFirstScript()[0] ) );
						}
						if( human1.Check( 2 ) || human1.type_ == 0 || human1.customerType_ == 0 ) {
							apdat_.RemoveHuman( human1 );
						}
						else {
							human1.ReturnExit();
						}
					}
				
					errLine_ = 135;
				
					// 削除対象
					if( removeHuman != null ) {
						// Each removal has its own try, so an exception skips only that human.
						for( int i = 0; i < removeHuman.elementCount; i++ ) {
							try {
								apdat_.RemoveHuman( (Human) removeHuman.elementData[ i ] );
							}
							catch( Exception e ) {
							}
						}
					}
				
					// Orders are processed after all humans have moved and been removed.
					ProcessOrderQueue();
				
					// 建物関連判定
					errLine_ = 22;
					// Humans passing Check(8) are gathered into the reused tmpHumans_ array, which
					// grows by 5 when full, and the array is handed to every building update with
					// its count.
					tmpHumanCount_ = 0;
					for( int i = 0; i < apdat_.allHumans_.elementCount; i++ ) {
						Human human = (Human) apdat_.allHumans_.elementData[ i ];
						if( human.Check( 8 ) ) {
							if( tmpHumanCount_ >= tmpHumans_.Length ) {
								game.Human[] humans1 = new game.Human[ tmpHumans_.Length + 5 ];
								java.lang.JSystem.Arraycopy( tmpHumans_, 0, humans1, 0, tmpHumans_.Length );
								tmpHumans_ = humans1;
							}
							tmpHumans_[ tmpHumanCount_ ] = human;
							tmpHumanCount_++;
						}
					}
					bool makingRipple = false;
					// map_.update_ is false during the building updates. A building that throws is
					// removed from updateBuildings_, and i-- keeps the next entry from being
					// skipped.
					apdat_.map_.update_ = false;
					for( int i = 0; i < apdat_.map_.updateBuildings_.elementCount; i++ ) {
						try {
							Building building = (Building) apdat_.map_.updateBuildings_.elementData[ i ];
							if( building.Update( tmpHumans_, tmpHumanCount_ ) ) {
								makingRipple = true;
							}
						}
						catch( Exception e ) {
							apdat_.map_.updateBuildings_.RemoveElementAt( i );
							i--;
						}
					}
					apdat_.map_.update_ = true;
					for( int i = 0; i < apdat_.map_.modelTypeTable_[ 4 ].elementCount; i++ ) {
						Building building = (Building) apdat_.map_.modelTypeTable_[ 4 ].elementData[ i ];
						// When a building's kitchen comfort value changes, every map chip of that
						// building refreshes its influence on its surroundings.
						int com = building.GetKitchenComfortable();
						if( com != building.kitchenComfortable_ ) {
							building.kitchenComfortable_ = com;
							for( int b = 0; b < building.mapchips_.Length; b++ ) {
								for( int c = 0; c < building.mapchips_[b].Length; c++ ) {
									building.mapchips_[b][c].UpdateAroundInfluence();
								}
							}
						}
					}
					// The offscreen buffer is rebuilt once if any building update returned true.
					if( makingRipple ) {
						apdat_.frmGame_.ResetOffscreen();
					}
					// Slots are cleared so the array holds no references to humans between ticks.
					for( int i = 0; i < tmpHumanCount_; i++ ) {
						tmpHumans_[ i ] = null;
					}
				
					// 席待ち人数監視
					apdat_.save_.ints[ 37 ] = ( apdat_.save_.ints[ 37 ] + 1 ) % 20;
					if( apdat_.waitHumans_.elementCount > 0 && apdat_.save_.ints[ 37 ] == 0 ) {
						Human human = (Human) apdat_.waitHumans_.elementData[ 0 ];
						human.seat_ = human.SelectSeat();
						if( human.seat_ != null ) {
							human.ChangeState( 0 );
							human.ClearQueue();
							human.ClearScript();
							game.MapChip seat = human.seat_.mapchip_;
							human.AddCommandSetQueue( 0, (int)seat.xi_, (int)seat.yi_, 0, -1 );
							human.visit_ = human.seat_;
							human.price_ = 0;
							apdat_.waitHumans_.RemoveElementAt( 0 );
						}
					}
				
					UpdateRollLane();
				}
				
				// Popup messages update in state 0 even when skip is set.
				apdat_.UpdatePopupMessage();
			}
			else if( state_ == 1 ) {
				// State 1 only counts down the build effect wait.
				if( buildEffectWait_ > 0 ) {
					buildEffectWait_--;
				}
			}
			
			bool keyContinue = true;
			// Key() runs only on sub-frame 0 without skip; otherwise true is returned.
			if( frameCount == 0 && skip == false ) {
				keyContinue = Key();
			}
		
			try {
				// Invalid buildings are handled in every state that reaches this point. Flagged
				// ones refresh their influence, and chairs are refreshed once if any were flagged.
				// An exception is logged only when Config.PRINT is set.
				int invaliAroundBuilding = 0;
				for( int i = apdat_.map_.invalidBuildings_.elementCount - 1; i >= 0; i-- ) {
					Building building = (Building) apdat_.map_.invalidBuildings_.elementData[ i ];
					if( building.invalidAroundInfluence_ ) {
						building.UpdateAroundInfluence( true );
						invaliAroundBuilding++;
					}
				}
				if( invaliAroundBuilding > 0 ) {
					UpdateAllChair();
				}
			}
			catch( Exception e ) {
				if( Config.PRINT ) {
					Log.Info( e );
				}
			}
			// The invalid list is cleared every time, including entries that were not flagged and
			// entries not reached after an exception.
			if( apdat_.map_.invalidBuildings_.elementCount > 0 ) {
				apdat_.map_.invalidBuildings_.RemoveAllElements();
			}
			
			return keyContinue;
        }
	}
}
