/*
 * Draws one frame of a SubForm according to its type_: message dialogs, the main and sub menus,
 * talk and event windows, settings, manual, news, clear points, the build palette, the staff list
 * and staff detail pages. Before drawing, it decides whether this form may draw at all from its
 * wait state and its place in formMan_'s form stack. While waiting, it can draw the form beneath
 * it instead. Each branch also registers its touch areas through surface.GameView.AddTouch on
 * every call. Some branches advance frame_, frame2_, eventAnim_ or list2_ as they draw, so the
 * draw rate also drives their animation.
 */
using System;
using kairo.unity.ui;
using kairo.unity.form;
using kairo.common.cfg;
using kairo.unity.util;
using kairo.unity.graph;
using data;
using game;
using main;
namespace form{
	
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// Returns early, without drawing anything, when the form is hidden, waiting, covered by
		/// non-menu forms, or an inactive sub menu. Any type_ not handled here is passed to _draw2.
		/// </summary>
		private void _draw(Graphics g)
		{
			
			// Exceptions from drawing the form beneath are caught and dropped. Drawing then goes
			// on to the wait check below, which returns while wait_ is above zero anyway.
			try{
				// While this form waits with waitArg_ at 1, the form one below it in the stack is
				// drawn in its place. Index 0 has nothing below it, so nothing is drawn for it.
				if(wait_>0&&waitArg_==1){
					
					int ii=formMan_.GetFormIndex(this);
					if(ii>0){
						FormBase f=formMan_.GetForm(ii-1);
						SubForm sf=null;
						// Forms whose GetId() is 4 are SubForms. Only those get waitArg_ set to 1
						// for their Draw call, which lets them skip the stack check below. It is
						// set back to 0 afterwards, not to its earlier value.
						if(f.GetId()==4){
							sf=(SubForm)f;
						}
						if(sf!=null){
							sf.waitArg_=1;
						}
						f.Draw(g);
						if(sf!=null){
							sf.waitArg_=0;
						}
					}
				}
			}catch(Exception){
				
			}
			
			if(untilActiveHide_||wait_>0) return;
			// A non-menu form that is not on top draws only if the top form is a SubForm menu or a
			// SubForm of the same type_, and every form between the top and this one is a SubForm
			// menu. Example: for the stack [this, menuA, menuB(top)], i starts at 1, menuA passes,
			// i=0 finds this, and drawing goes on.
			if(waitArg_==0&&!IsMenu()&&!apdat_.IsTopForm(this)){
				//自分がその状態でなく、いま表示しているフォームが捜査状態でメニューの場合。ドロー出来ない
				FormBase f=formMan_.GetTopForm();
				if(f.GetId()!=4)return;
				if(!((SubForm)f).IsMenu()&&((SubForm)f).type_!=type_)return;
				for(int i=formMan_.GetFormsNum()-2;i>=0;i--){
					f=formMan_.GetForm(i);
					if(f==this)break;
					if(f.GetId()!=4||!((SubForm)f).IsMenu()){
						return;
					}
				}
			}
			// Sub menus draw only while Active(). The main menu draws even when inactive.
			if(IsMenu()&&type_!=TYPE_MAIN_MENU&&!Active())return;
			// The same font object is used to measure button widths in the dialog branch and is
			// resized in the main menu branch.
			Font font=g.GetFont(null);
			if(type_==TYPE_DIALOG||type_==TYPE_SAVE||type_==TYPE_NO_MYMENU){
				DrawWindow(g,210,110,"メッセージ",6+5+1,9,28,WNDFLAG_BOX);
				TextLayout.Draw(g,text_,30,105,180,32, Graphics.GetColorOfRGB(6,6,6),6,34);
				// A save dialog shows its buttons only once saveState_ reaches 2. The other dialog
				// types always show them.
				if(type_!=TYPE_SAVE||saveState_==2){
					// textWidth is the widest button label plus 2. Every highlight and touch box
					// uses it, so all buttons get the same width.
					float textWidth=0;//選択肢の最大width
					for (int i = 0; i < selectButtons_.Length; i++) {
						float w=font.StringWidthF(selectButtons_[i]);
						if(textWidth<w) textWidth=w;
			    	}
					textWidth+=2;
					for (int i = 0; i < selectButtons_.Length; i++) {
			    		// Buttons are spaced 65px apart and centred on x=120. With
			    		// three buttons they sit at 55, 120 and 185.
			    		int x=120-(selectButtons_.Length-1)*65/2+i*65;
		    			// The highlight starts 9px left of the text's half width and is
		    			// textWidth+18 wide, 4px wider on each side than the touch box below.
		    			if(i==select_){
		    				g.SetColor(Graphics.GetColorOfRGB(255,157,187));
		    				g.FillRect(x-textWidth/2-5-4, 153, textWidth+10+8, 16);
						}
			    		g.SetColor(Graphics.GetColorOfRGB(37,35,54));
			    		g.DrawString(selectButtons_[i],x,155,2);
						// A lone button is registered without a rectangle. With several buttons,
						// each one gets its own box whose value ORs the button index into 0x20000.
						if(selectButtons_.Length==1){
							surface.GameView.AddTouch(2);
						}else{
							surface.GameView.AddTouch(g,2,(int)(x-textWidth/2-5), 154, (int)(textWidth+10), 14, 0x20000 | i);
						}
					}
				}
			}else if(type_==TYPE_MAIN_MENU){
				// The menu panel is drawn shifted left by x_ and by a Graph.Easing value driven by
				// frame_+1. Element 4 of the sprite data from seb[20] feeds that easing, so the
				// panel moves as frame_ grows.
				int[] sea=apdat_.resGame_.seb[20].GetSprite(0,0);
				// The panel is capped at the game height minus 24. In pad mode 2 it loses another
				// 46 pad pixels, converted to game units: with a pad scale of 2 and a view scale
				// of 1, 92 more are removed.
				int maxHeight=view_.GetGameHeight() -24;
				if(pad_.GetMode()==2){
					maxHeight-=(int)(46*pad_.GetScaleRatio()/view_.GetScaleRatio());
				}
				apdat_.DrawSebScale(g, 0-x_
				                    -Graph.Easing(sea[4],0,4, frame_+1,50),
				                    24-g.GetOriginY(),apdat_.resGame_.seb[20], 0, -1, maxHeight);
				// The info boxes and the status footer are drawn only while this main menu is the
				// top form.
				if(apdat_.IsTopForm(this)){
				
					// These hold the positions of the menu entries whose first value is 26, 18 or
					// 12, or -1 if absent. If a value appears twice, the later entry wins.
					int idx_seat=-1,idx_trial=-1,idx_prepare=-1;
					for (int i = 0; i < menus_.Length; i++) {
						if(menus_[i][0]==26)idx_seat=i;
						if(menus_[i][0]==18)idx_prepare=i;
						if(menus_[i][0]==12)idx_trial=i;
					}
					// With entry 12 selected, a ten-row list panel is drawn at absolute
					// coordinates. The origin is reset here and restored after the loop.
					if(menus_[select_][0]==12){
						int ox=g.GetOriginX();
						int oy=g.GetOriginY();
						g.SetOrigin(0,0);
						int markets=10;
						int x=90;
						int y=28;
						int width=147;
						// Ten rows of 16px plus padding give a box height of 10+160+4+2 = 176.
						int boxHeight=(10+markets*16+4+2);
						g.SetColor(149, 76, 11);
						g.FillRect(x,y,width,boxHeight);
						g.SetColor(32, 32, 32);
						g.DrawRect(x, y, width, boxHeight);//外枠
						g.SetColor(87, 44, 23);
						g.DrawRect(x, y, width-1, 0);
						apdat_.DrawBox(g,x+2,y+2,x+width-1,y+boxHeight-1);
						int left_x=x+2+1;
						int right_x=x+width-3-1;
						int mid_x=right_x-35;
						int mid_x2=right_x-2;
						x+=8;
						int linePut2=y+4+2;
						// Rows 0 and 5 are headings. Rows 1 to 4 read clist1_[0] entries 0 to 3,
						// and rows 6 to 9 read clist1_[1] entries 0 to 3. For example, i=7 gives
						// table 1 and idx 1.
						for(int i=0;i<markets;i++){
							if(i==0){
								g.SetColor(Graphics.GetColorOfRGB(60,100,200));
								g.DrawString(LF("10,,+1"), "売上枚数TOP4", left_x+6, linePut2, 17);
								g.SetColor(AppData.COLOR_RULED_LINE);
								g.DrawLine(left_x, linePut2+13, left_x+80, linePut2+13);
								// Each heading adds one extra pixel, and row 5 also adds a 4px
								// gap. Together they push the rows below it down.
								linePut2++;
							}else if(i==5){
								linePut2+=4;
								g.SetColor(Graphics.GetColorOfRGB(60,100,200));
								g.DrawString(LF("10,,+1"), "流れている皿", left_x+6, linePut2, 17);
								g.SetColor(AppData.COLOR_RULED_LINE);
								g.DrawLine(left_x, linePut2+13, left_x+80, linePut2+13);
								linePut2++;
							}else{
								int table=0;
								int idx;
								if(i<5){
									table=0;
									idx=i-1;
								}else{
									table=1;
									idx=i-5-1;
								}
								// Rows without an entry stay blank but still advance 16px.
								if(idx<clist1_[table].Length){
									int[] l1=clist1_[table][idx];
									Recipe r=(Recipe)ary1_.elementData[l1[0]];
									// A table 0 row appears only when the recipe's info_[0] is
									// positive, and a table 1 row only when l1[2] is positive.
									// That same value is the number drawn on the row.
									if( (table==0 && r.info_[0]>0) || (table==1 && l1[2]>0)){
										int point_adj_x=x+8;
										int point_adj_y=linePut2+8;
										apdat_.resGame_.DrawSeb(g, point_adj_x, point_adj_y, 9,r.plate_);
										apdat_.DrawMiniCooks(g, point_adj_x, point_adj_y, r.cookType_, r.contents_,true);
										g.SetColor(30,30,30);
										g.DrawString(LF("10,,+1"), r.name_, x+20, linePut2, 17);
										if(table==0){
											apdat_.DrawNumImage(g, 41, r.info_[0], mid_x+(mid_x2-mid_x)/2+14-7, linePut2+1, 0, 4);
										}else if(table==1){
											apdat_.DrawNumImage(g, 41, l1[2], mid_x+(mid_x2-mid_x)/2+14-7, linePut2+1, 0, 4);
										}
										// Outside Japanese, the season mark switches between
										// frames 0 and 1 every 10 loop counts.
										if(r.CheckBestSeason()){
											if(Jp()){
												apdat_.resCom_.DrawSeb(g,right_x-9-2,linePut2-2,62);
											}else{
												apdat_.resCom_.DrawSeb(g,right_x-9-1,linePut2-2,62,loopCounter_/10%2);
											}
										}
									}
								}
							}
							linePut2+=16;
						}
						g.SetOrigin(ox,oy);
					}else{
						// The box starts at x 85, moved 5px right on screens wider than 240. Its
						// width mx comes from ClampMax applied to 161 and the space left of x with
						// an 8px margin.
						int x=85;if(view_.GetGameWidth()>240)x+=5;
						//ボックスの横幅決定
						int mx=AppData.ClampMax(161,view_.GetGameWidth()-x-8);
						// The font size is saved here, set to 10 for the info boxes, and restored
						// before the branch ends.
						int olds=font.GetSize();
						font.SetSize(10,true);
						// Each info box lines up with its menu entry at 8+(menuHeight_-1)*index.
						// With menuHeight_ 21 and index 2, that is 48.
						int sy=menuHeight_-1;
						if(idx_seat!=-1){
							int iy=8+sy*idx_seat;//メニューアイコンy座標
							// A value of -1 in save_.ints[40] means no contest box is shown.
							// Otherwise ints[40] indexes contestData_, and ints[38]==0 picks the
							// first of the two texts.
							if(apdat_.save_.ints[40] != -1){
								ContestData c=apdat_.contestData_[apdat_.save_.ints[40]];
								apdat_.DrawSebScale(g,x,iy-4,apdat_.resGame_.seb[2],0,mx,-1);
								g.SetColor(Graphics.GetColorOfRGB(255,255,255));
								String s=(apdat_.save_.ints[38]==0 ? LT("<0> 本日",c.name_) :  LT("<0> 来月",c.name_));
								TextLayout.Draw(LF("10"),g,s,x+4,iy,mx-8,12, g.GetColor(), 0, 34);
							}
						}
						if(idx_trial!=-1){
							int iy=8+sy*idx_trial;//メニューアイコンy座標
							if(apdat_.trialRecipe_!=null){
								apdat_.DrawSebScale(g,x,iy-4,apdat_.resGame_.seb[2],0,mx,-1);
								apdat_.resCom_.DrawSeb(g,x+3,iy-1,50,0);
								apdat_.resGame_.DrawSeb(g,x+3+8,iy-1+10,9,Recipe.GetPlate(apdat_.trialRecipe_.valueRank_));
								apdat_.DrawMiniCooks(g,x+3, iy-1, apdat_.trialRecipe_.cookType_, apdat_.trialRecipe_.contents_,false);
								// The label is centred at lx+rx/2, which is x+18+(mx-18)/2. With
								// mx 161 that is x+89.
								int lx=x+18;
								int rx=mx-18;
								g.SetColor(Graphics.GetColorOfRGB(255,255,255));
								g.DrawString(LF("10"), apdat_.trialRecipe_.name_+" "+(Jp()? "" : " ")+apdat_.GetTrialRatio()+"%", lx+rx/2,iy+1,2);
							}
						}
						if(idx_prepare!=-1){
							// This picks the plan in state 2 or 5 with the fewest steps left
							// (developTimeMax_-developTime_). On a tie the earlier plan is kept.
							int gdayMin=Int32.MaxValue;
							PlanData p=null;
							for(int i=0;i<apdat_.planData_.Length;i++){
								if(apdat_.planData_[i].state_==2 || apdat_.planData_[i].state_==5){
									int pr=apdat_.planData_[i].developTimeMax_-apdat_.planData_[i].developTime_;
									if(pr<gdayMin){
										gdayMin=pr;
										p=apdat_.planData_[i];
									}
								}
							}
							if(p!=null){
								int iy=8+sy*idx_prepare;//メニューアイコンy座標
								apdat_.DrawSebScale(g,x,iy-4,apdat_.resGame_.seb[2],0,mx,-1);
								apdat_.DrawIcon(g,x+2, iy-2,p.icon_);
								int lx=x+18;
								int rx=mx-18;
								g.SetColor(Graphics.GetColorOfRGB(255,255,255));
								// The percentage uses integer division, so 3 of 8 shows as 37%.
								g.DrawString(LF("10"),p.name_+" "+p.developTime_*100/p.developTimeMax_+"%", lx+rx/2,iy+1,2);
							}
						}
						font.SetSize(olds,true);
					}
					// sgwidth is the game width without the side soft areas. The footer layout is
					// designed for 240 units.
					int sox=view_.GetSideSoftWidth();//X原点
					int sgwidth;//ゲーム画面幅
					sgwidth=view_.GetGameWidth()-sox*2;
					bool resetScale=false;
					int height=view_.GetGameHeight();
					// On narrower screens the footer is drawn under a scale of sgwidth/240 in
					// local coordinates, as if it were 240 wide. resetScale later ends the local
					// coordinates first and then pops the matrix, the reverse of this order.
					if(sgwidth<240){//小さすぎるとき
						g.PushMatrix( kairo.unity.ui.Matrix.ScaleTemporary(sgwidth/240f,sgwidth/240f,0,0) );
						g.BeginLocalCoordination(ref sox,ref height);
						sgwidth=240;
						resetScale=true;
					}
					// Design x positions are multiplied by swidthr. At sgwidth 320 it is 1.333, so
					// 215 becomes 286. In the scaled case it is 1.
					float swidthr=((float)sgwidth)/ (float)(240);
					int origin_x=g.GetOriginX();
					int origin_y=g.GetOriginY();
					g.SetOrigin(0,0);
					apdat_.DrawSebScale(g, sox, height-22, apdat_.resGame_.seb[50], 0, sgwidth, -1);
					int offset_y=height-22;
					apdat_.DrawNumImage(g, 83, apdat_.GetShopPopularity(), sox+(int)((180+35)*swidthr), offset_y+5, 0, 2);
					// Outside Japanese, both customer numbers move 10 design units to the right.
					apdat_.DrawNumImage(g, 82, apdat_.GetEatInsideCustomers(), sox+(int)((47+(Jp()? 0:10))*swidthr), offset_y+4+3, 0, 4);
					apdat_.DrawNumImage(g, 82, apdat_.GetSeatTotal(), sox+(int)((85+26+(Jp()? 0:10))*swidthr), offset_y+4+3, 0, 4);
					g.SetOrigin(origin_x,origin_y);
					if(resetScale){
						g.EndLocalCoordination();
						g.PopMatrix();
					}
				}
				// The main menu uses DrawMenu style 0 and passes whether mode_ is 0. The sub menus
				// below use style 1, except the command menu, which uses style 2. All of them
				// register the same 4/22 touch area.
				DrawMenu(g,0,mode_==0);
				surface.GameView.AddTouch(4,22, TouchOption.Create(2));
			}else if(type_==TYPE_SHOP_MENU){
				DrawMenu(g,1);
				surface.GameView.AddTouch(4,22, TouchOption.Create(2));
			}else if(type_==TYPE_INFO_MENU){
				DrawMenu(g,1);
				surface.GameView.AddTouch(4,22, TouchOption.Create(2));
			}else if(type_==TYPE_SYSTEM_MENU){
				DrawMenu(g,1);
				surface.GameView.AddTouch(4,22, TouchOption.Create(2));
			}else if(type_==TYPE_CONSUL_MENU){
				DrawMenu(g,1);
				surface.GameView.AddTouch(4,22, TouchOption.Create(2));
			}else if(type_==TYPE_COMMAND_MENU){
				DrawMenu(g,2);
				surface.GameView.AddTouch(4,22, TouchOption.Create(2));
			}else if(type_==TYPE_SAVE_MENU){
				DrawMenu(g,1);
				surface.GameView.AddTouch(4,22, TouchOption.Create(2));
			} else if(type_==TYPE_TALK){
				// humanCharaIndex_ picks the speaker. The mark from seb[27] appears only once
				// textLay_ reports that the text is finished.
				Character p=apdat_.characters_[humanCharaIndex_];
				apdat_.DrawWindow(g, 204, 132, 0, "会話ウィンドウ");
				apdat_.DrawBox(g, 26,81,213,158);
				apdat_.resCom_.seb[10].Draw(g,166,154, apdat_.resCom_.img, -1);
				textLay_.Draw(g,36,90);
				if(textLay_.IsEnd()){
					apdat_.resCom_.seb[27].Draw(g,201, 151, apdat_.resCom_.img, -1);
				}
				g.SetColor(Graphics.GetColorOfRGB(7,7,7));
				g.DrawString(p.name_, 104,166, 2);
				int dir=8;
				int count=loopCounter_;
				// A character whose talk_ is -1 is drawn as a body facing 8. Otherwise talk_ picks
				// a resident sprite that loops over all frames of resident seb[0].
				if(p.talk_==-1){
					apdat_.DrawHuman(g, 186, 179, dir, apdat_.GetBodyFrame(dir,count), p.id_);
				}else{
					apdat_.DrawResident(g, 186, 179, 0, loopCounter_ % apdat_.resResident_.seb[0].GetMaxFrame(), p.talk_);
				}
				surface.GameView.AddTouch(2);
			}else if(type_==TYPE_EVENT){
				// The event window is drawn only when this form is on top. Because frame_ and
				// frame2_ are advanced here, the animation stops while it is covered.
				if(!apdat_.IsTopForm(this)){return;}
				apdat_.DrawWindow(g, 200, 170, 0, "イベント");
				apdat_.DrawBox(g, 26,54, 212, 199);
				int eidx=eventIds_[page_];
				int py=56;
				resEvents_[eidx].seb[0].DrawFrame(g,29f,py+2, resEvents_[eidx].img,frame2_,-1);
				// frame2_ wraps around the frame count of the event image, and frame_ counts the
				// draws since the window opened.
				frame2_=(frame2_+1)%resEvents_[eidx].seb[0].GetMaxFrame();
				frame_++;
				// The text clip grows 3px per frame up to 49px, revealing the event
				// text gradually.
				int height=frame_*3;
				if(height>=49)height=49;
				g.SetClip(28f,py+90,182,height);
				TextLayout.Draw(g,eventTexts_[page_],28f,py+90, 182, 44, Graphics.GetColorOfRGB(37,35,54), 4, 34);
				// The character sprites below are clipped to the picture area, 178 by 78, above
				// the text.
				g.SetClip(30f,py+2+1, 178,78);
				
				// Events 0 and 1 bounce their sprites using the y offsets in hane. Each
				// eventAnim_[i] is a counter for sprite i, and each table entry lasts two draws. A
				// negative counter holds hane[0], and a counter past the end holds the last entry.
				// For example, a count of 7 gives hane[3].
				if(eidx==0 || eidx==1){
					int[] hane;
					if(eidx==0){
						hane=new int[]{10,9,8,7,6,5,4,3,2,1,0,0,0,0,0,0,1,2,3,4,4,3,2,1,0};
					}else{
						hane=new int[]{0,0,1,1,2,2,3,4,4,5,5,6,6,7,7,6,5,4,3,2,1,1,1,2,3};
					}
					for(int i=0;i<eventAnim_.Length;i++){
						int ay=hane[0];
						if(eventAnim_[i]>=0){
							if(hane.Length>eventAnim_[i]/2){
								ay=hane[eventAnim_[i]/2];
							}else{
								ay=hane[hane.Length-1];
							}
						}
						resEvents_[eidx].seb[1].DrawFrame(g,74+i*46,py+82+ay, resEvents_[eidx].img,i,-1);
						eventAnim_[i]++;
					}
				}
				g.ClearClip();
				// The continue mark appears from the 17th draw onward, after the text clip has
				// reached its full 49px (17×3 = 51).
				if(frame_>=17){
					apdat_.resCom_.seb[27].Draw(g,203, py+145, apdat_.resCom_.img, -1);
				}
				surface.GameView.AddTouch(2);
			}else if(type_==TYPE_CONFIG){
				int addy=0;
				// For languages other than ja-JP and en-US, the window is 24px shorter and the
				// currency row is skipped. Because continue also skips y+=24, the remaining rows
				// stay packed together.
				if(Language.GetLanguageCode()!="ja-JP"&&Language.GetLanguageCode()!="en-US"){
					addy=24;
				}
				int[] nums=DrawWindow(g,210,210-addy,"設定",4,4,39,80,WNDFLAG_BOX);
				int x=nums[WNDRET_BOX_LEFT]+10;
				int y=nums[WNDRET_BOX_TOP]+10;
				int x2=x+65;
				int x3=nums[WNDRET_BOX_RIGHT]-15;
				for(int i=0;i<CONFIG_NAMES.Length;i++){
					
					if(Language.GetLanguageCode()!="ja-JP"&&Language.GetLanguageCode()!="en-US"&&i==CONFIG_CURRENCY){
						continue;
					}
					// This is the highlight width of the row label. Outside Japanese the highlight
					// is always 56 wide.
					int w=36;
					if(i==CONFIG_BGM||i==CONFIG_SE){
						w=54;
					}else if(i==CONFIG_CURRENCY||i==CONFIG_ORIENTATION){
						w=48;
					}
					if(select_==i){
						g.SetColor(159,189,255);
						if(Jp()){
							g.FillRect(x-1, y-1, w+2, 14);
						}else{
							g.FillRect(x-1, y-1, 56, 14);
						}
					}
					int x1=x+30;
					// The label's touch box runs from x -120 to x1 and carries the row index ORed
					// into 0x20000, so touching the label selects the row.
					surface.GameView.AddTouch(g,6,-120,y-6,120+x1,24,0x20000 | i);
					g.SetColor(30,30,30);
					g.DrawString(CONFIG_NAMES[i], x, y);
					// v is the stored value of this row. For reversed rows it is flipped between 0
					// and 1 so that the option layout stays the same.
					int v=GetTouchValue(CONFIG_VALUES[i],0);
					if(CONFIG_VALUE_REVERSE[i]){
						v=(v+1)%2;
					}
					// Volume rows show v as a number. They have a touch area on each side carrying
					// 0x10010 and 0x10012, and a drag area between x2+25 and x3-25 bound to the
					// row's value.
					if(i==CONFIG_BGM || i==CONFIG_SE){
						g.SetColor(30,30,30);
						g.DrawString(v, x2-12, y, 4);
						surface.GameView.AddTouch(g,21,x1,y-6,x2+20-x1,24,0x20000 | i,TouchOption.Create().ExtendValues(0x10010));
						surface.GameView.AddTouch(g,20,x3-20,y-6,240,24,0x20000 | i,TouchOption.Create().ExtendValues(0x10012));
						surface.GameView.AddTouch(g,19,x2+25,y-6,x3-x2-50,24,CONFIG_VALUES[i],TouchOption.Drag(g.GetOriginX()+x2+25,g.GetOriginY(),x3-x2-50,0,6,0).Flag(4).ExtendValues(0x20000 | i));
					}else{
						for (int j = 0; j < CONFIG_VALUE_NAMES[i].Length; j++) {
							// Each option gets one of two equal slots between x2 and x3, and its
							// highlight is 54px wide around the slot centre.
							int[] nums2=apdat_.GetEvenlyDivisionArea(x2,x3,2,j,2);
							bool spec=false;
							// In the orientation row, option 0 is lit when v is -1 and option 1
							// for any other value.
							if(i==CONFIG_ORIENTATION){
								if(j==0 && v==-1)spec=true;
								if(j==1 && v!=-1)spec=true;
							}else{
								if(v==j)spec=true;
							}
							if(spec){
	    						g.SetColor(159,189,255);
								g.FillRect((nums2[0]+nums2[1])/2-26-1, y-1, 54, 14);
							}
							
							g.SetColor(30,30,30);
							// Speed option 0 is greyed out and gets no touch area while
							// sysSave_.ints[11] is 0. Orientation option 0 is greyed under
							// ADMOB_ENABLE and TRIAL_VERSION but stays touchable.
							if(i==CONFIG_SPEED && j==0 && apdat_.sysSave_.ints[11]==0){
								g.SetColor(128,128,128);
							}
							if(i==CONFIG_ORIENTATION && j==0 && Config.ADMOB_ENABLE && Config.TRIAL_VERSION){
								g.SetColor(128,128,128);
							}
							g.DrawString(CONFIG_VALUE_NAMES[i][j], (nums2[0]+nums2[1])/2, y, 2);
							if(i==CONFIG_SPEED && j==0 && apdat_.sysSave_.ints[11]==0){
								continue;
							}
							// val2 is the value a touch stores. Orientation option 1 stores
							// app_.GetOrientation(), and reversed rows store the flipped index so
							// that it matches the flipped display.
							int val2=-1;
							if(i==CONFIG_ORIENTATION){
								if(j==0){
									val2=-1;
								}else{
									val2=app_.GetOrientation();
								}
							}else{
								val2=j;
								if(CONFIG_VALUE_REVERSE[i]){
									val2=(val2+1)%2;
								}
							}
							// The first option's touch box reaches left to x1, and the second
							// reaches 240px to the right, so touches beside the options still
							// count.
							if(j==0){
								surface.GameView.AddTouch(g,6,x1,y-6,nums2[1]+2-x1,24, Tv(CONFIG_VALUES[i],val2),TouchOption.Create().ExtendValues(0x20000 | i));
							}else{
								surface.GameView.AddTouch(g,6,nums2[0]-2, y-6,240,24, Tv(CONFIG_VALUES[i],val2),TouchOption.Create().ExtendValues(0x20000 | i));
							}
						}
						// The arrows bob by (loopCounter_%20)/5, which is 0 to 3 pixels.
						apdat_.resCom_.DrawSeb(g,x2-7-(loopCounter_ %20)/5,y+4+3, 1,3);
						apdat_.resCom_.DrawSeb(g,x3+(loopCounter_ %20)/5,y+4+3, 1,1);
					}
					y+=24;
				}
				// The help text below the box follows select_.
				y=GetBoxFooterY(nums[WNDRET_BOX_BOTTOM]);
				if(select_==CONFIG_QUALITY){
					g.SetColor(Graphics.GetColorOfRGB(30,30,30));
					g.DrawString("速度優先にすると一部の演出や", nums[WNDRET_BOX_LEFT]+15, y, 17);
					g.DrawString("表示が削除されます", nums[WNDRET_BOX_LEFT]+15, y+18, 17);
				}else if(select_==CONFIG_SPEED){
					g.SetColor(Graphics.GetColorOfRGB(30,30,30));
					g.DrawString("ゲームの動作速度を変更します", nums[WNDRET_BOX_LEFT]+15, y, 17);

					g.SetColor(Graphics.GetColorOfRGB(200,0,0));
					g.DrawString("ｹﾞｰﾑをｸﾘｱすると変更できます", nums[WNDRET_BOX_LEFT]+15, y+18);
				}else if(select_==CONFIG_BGM||select_==CONFIG_SE){
					g.SetColor(Graphics.GetColorOfRGB(30,30,30));
					g.DrawString("ゲーム中のボリュームを", nums[WNDRET_BOX_LEFT]+15, y, 17);
					g.DrawString("設定します", nums[WNDRET_BOX_LEFT]+15, y+18, 17);
				}else if(select_==CONFIG_CURRENCY){
					g.SetColor(Graphics.GetColorOfRGB(30,30,30));
					g.DrawString("お金の表記を変更できます", nums[WNDRET_BOX_LEFT]+15, y, 17);
					g.DrawString("\\100 = $1というレートです", nums[WNDRET_BOX_LEFT]+15, y+18, 17);
				}else if(select_==CONFIG_ORIENTATION){
					if(Config.ADMOB_ENABLE && Config.TRIAL_VERSION){
						g.SetColor(Graphics.GetColorOfRGB(200,0,0));
						g.DrawString("横画面モードは", nums[WNDRET_BOX_LEFT]+15, y, 17);
						g.DrawString("正式版でご利用頂けます!!", nums[WNDRET_BOX_LEFT]+15, y+18, 17);
					}else{
						g.SetColor(Graphics.GetColorOfRGB(30,30,30));
						g.DrawString("本体の向きに合わせて", nums[WNDRET_BOX_LEFT]+15, y, 17);
						g.DrawString("画面を回転するか設定します", nums[WNDRET_BOX_LEFT]+15, y+18, 17);
					}
				}
			}else if(type_==TYPE_MANUAL){
				int addx=0;
				// Outside Japanese the window is 40px wider, and each page arrow moves 20px
				// outward.
				if(!Jp())addx=40;
				apdat_.DrawWindow(g, 180+addx, 180, 0, "遊び方 "+(page_+1)+"/"+apdat_.manualTexts_.Length);
				surface.GameView.AddTouch(g,1,44-frame_ % 20 / 5-addx/2,37,apdat_.resCom_.seb[1],3,16);
				surface.GameView.AddTouch(g,1,193+frame_ % 20 / 5+addx/2,37,apdat_.resCom_.seb[1],1,18);
				apdat_.DrawBox(g,37-addx/2, 55, 203+addx/2,202);
				// The last manual page draws an animated credits scene instead of textLay_.
				if(page_ == apdat_.manualTexts_.Length-1){
					g.SetColor(Graphics.GetColorOfRGB(30,30,30));
					g.DrawString("このゲームについて", 120, 70, 2);
					int py=145;
					apdat_.DrawResident(g, 90, py-2, 2, loopCounter_ % apdat_.resResident_.seb[2].GetMaxFrame(), 0);
					apdat_.DrawHuman(g, 75, py+5, 83, (loopCounter_/3)%apdat_.resBody_.seb[83].GetMaxFrame(), 7,0,-1);
					apdat_.resGame_.DrawSeb(g, 120, py+0, 9,0);
					apdat_.DrawHuman(g, 120, py,10+loopCounter_/2%4, 3,117,0,-1,4);
					apdat_.resGame_.DrawSeb(g, 155, py - 2, 34,loopCounter_/3%2);
					g.DrawString(LT("海鮮!!すし街道")+(Config.TRIAL_VERSION? " "+LT("Lite") :""), 120, 162, 2);
					g.DrawString("(C)カイロソフト",120,178,2);
				}else{
					textLay_.Draw(g, 48 - addx/2, 70);
				}

				surface.GameView.AddTouch(2,TouchOption.Create(2));
			}else if(type_==TYPE_NEWS){
				int[] nums=DrawWindow(g,180,180,"魚河岸ﾍｯﾄﾞﾗｲﾝ",8,37,8,WNDFLAG_BOX,page_,pagesNum_);
				int miny=GetBoxHeaderY(nums[WNDRET_BOX_TOP]);
				g.SetColor(30,30,30);
				// The month and week are stored from zero, so 1 is added to each for display.
				String str=LT("<0>月 <1>週",""+(apdat_.save_.ints[2]+1)+"\t"+(apdat_.save_.ints[3]+1));
				g.DrawString(str, 120+58, miny, 4);
				apdat_.resCom_.seb[21].DrawFrame(g,40,miny+14,apdat_.resCom_.img,0,-1);
				apdat_.resCom_.seb[21].DrawFrame(g,200,miny+12,apdat_.resCom_.img,1,-1);
				// Page offsets step by 108 (page_*18*6), so page 2 starts at 216.
				textLay_.Draw(g, 47, nums[WNDRET_BOX_TOP]+9,page_*18*6);
				surface.GameView.AddTouch(2,TouchOption.Create(2));
			}else if(type_==TYPE_WAIT||type_==TYPE_ENDING){
			}else if(type_==TYPE_CLEARPOINT){
				// Clear points are grouped into pages whose end indexes are in POINT_PAGE. Entries
				// up to select_ are shown, so raising select_ reveals one more entry each time.
				int[] nums=DrawWindow(g,228,170,"クリアポイント"
				                      ,8,24,21,WNDFLAG_BOX);
				int sy=0;
				int left=nums[WNDRET_BOX_LEFT]+10;
				int right=nums[WNDRET_BOX_RIGHT]-10;
				int miny=0;
				miny=GetBoxHeaderY(nums[WNDRET_BOX_TOP]);
				g.SetColor(Graphics.GetColorOfRGB(30,30,30));
				// The page is labelled by a letter counted from 'A'.
				g.DrawString(LT("ｸﾘｱﾎﾟｲﾝﾄの計算")+" "+(char)('A'+page_),120,miny,2);
				miny=nums[WNDRET_BOX_TOP]+10;
				// A page starts where the previous page ended. For example, with page_=1 and
				// POINT_PAGE[0]=4, drawing starts at entry 4.
				int eni=0;
				if(page_>0){
					eni=POINT_PAGE[page_-1];
				}
				for(;eni<=select_ && eni<POINT_PAGE[page_];eni++){
					
					// The page's last entry is drawn centred in the footer, and the loop stops
					// there.
					if(eni==POINT_PAGE[page_ ]-1){//最終行
						g.SetColor(Graphics.GetColorOfRGB(30,30,30));
						g.DrawString(edItems_[eni],120,GetBoxFooterY(nums[WNDRET_BOX_BOTTOM]),2);
						break;
					}
					g.SetColor(Graphics.GetColorOfRGB(60,100,200));
					g.DrawString(edItems_[eni],left,miny+sy*16,17);
					// An entry with 2 in POINT_LINES takes an extra 16px row, so its extra content
					// and its point value fall on the second line.
					if(POINT_LINES[eni]==2)
						sy++;
					if(eni==6){
						g.SetColor(Graphics.GetColorOfRGB(0,0,60));
						g.DrawString(mapchip_== null? "該当無し": mapchip_.GetModel().name_,38,miny+sy*16,17);
					}
					if(eni==7){
						apdat_.resCom_.DrawSeb(g,38,miny+sy*16-1,50);
						apdat_.DrawMiniCooks(g,38,miny+sy*16-1, apdat_.bestRecipe_.cookType_, apdat_.bestRecipe_.contents_);
						g.SetColor(Graphics.GetColorOfRGB(0,0,60));
						g.DrawString(apdat_.bestRecipe_.name_,58,miny+sy*16,17);
					}
					g.SetColor(Graphics.GetColorOfRGB(0,0,60));
					g.DrawString(LT("= + <0>P" ,AppData.CommaSeparate(edEffectPoints_[eni])),right,miny+sy*16,4);
					sy++;
				}
				miny=GetBoxFooterY(nums[WNDRET_BOX_BOTTOM]);
				// The next command appears only once select_ reaches the page end, which means
				// every entry has been revealed.
				if(select_==POINT_PAGE[page_]){
					DrawCommand(g,"次へ",nums[WNDRET_BOX_RIGHT]-1,miny, 4,true,1,false);
				}
				surface.GameView.AddTouch(2);
			}else if(type_==TYPE_BUILD){
				int baseX=-26;
				int baseY=4;
				// frame_ stops at 3, so the palette opens over three draws at scales of 1/3, 2/3
				// and full (zoom 333, 666, 1000).
				frame_++;
				if(frame_>3){
					frame_=3;
				}
				int px=baseX+64;
				int py=baseY+24;
				int scale=frame_;
				g.SetColor(87,44,23);
				g.DrawRect(px,py,166*scale/3,186*scale/3);
				String[] tabNames=new String[]{"環境","施設","ｲﾝﾃﾘｱ"};
				int[] tabCategories=new int[]{0,1,2};
				for(int i=0;i<tabNames.Length;i++){
					int zoom=1000*frame_/3;
					int tx=baseX+66+53*i;
					// With a null graphics object, DrawSeb only returns the tab rectangle. The
					// code uses it to fill a background first and then draws the tab over it. Tab
					// 2's background is 5px wider.
					int[] rect=apdat_.DrawSeb(null,tx,baseY+20+6,apdat_.resCom_.seb[59],apdat_.resCom_.img,i==buildCategory_?1:0,zoom,zoom);
					if(i==2){
						rect[2]+=5;
					}
					g.SetColor(250,195,49);
					g.FillRect(rect[0]-1,rect[1]-1,rect[2]+2,rect[3]+2);
					apdat_.DrawSeb(g,tx,baseY+20+6,apdat_.resCom_.seb[59],apdat_.resCom_.img,i==buildCategory_?1:0,zoom,zoom);
					if(i==buildCategory_){
						g.SetColor(0,0,0);
						g.DrawStringBold(LF("10,,+1"),tabNames[i],tx+26+1,baseY+31-1,Graphics.GetColorOfRGB(255,255,255),2);
					}else{
						g.SetColor(153,153,153);
						g.DrawString(LF("10,,+1"),tabNames[i],tx+26+1,baseY+31-1,2);
					}
					// A tab gets the new mark when any non-null chip model in its category has
					// new_ set.
					bool hasNew=false;
					for(int j=0;j<apdat_.chipModels_.Length;j++){
						if(apdat_.chipModels_[j]==null||!apdat_.chipModels_[j].new_){
							continue;
						}
						if(apdat_.chipModels_[j].category_==tabCategories[i]){
							hasNew=true;
							break;
						}
					}
					if(hasNew){
						apdat_.resCom_.DrawSeb(g,tx+3,baseY+29,20);
					}
				}
				// The grid shows six slots, two per row, starting at scrollValue_*2. Row 2 uses
				// sprite frame 4 and the other rows use 2, plus 1 when the slot is selected.
				for(int i=0;i<6;i++){
					int col=i%2;
					int row=i/2;
					int zoom=1000*frame_/3;
					int spriteFrame=row==2?4:2;
					int selected=select_==scrollValue_*2+i?1:0;
					int bx=baseX+69+78*col-2;
					int by=baseY+49+54*row-3;
					int[] rect=apdat_.DrawSeb(null,bx,by,apdat_.resCom_.seb[59],apdat_.resCom_.img,spriteFrame+selected,zoom,zoom);
					if(col==0){
						rect[0]--;
						rect[2]++;
					}
					if(col==1){
						rect[2]+=7;
					}
					if(row==2){
						rect[3]++;
					}
					g.SetColor(250,195,49);
					g.FillRect(rect[0]-1,rect[1]-1,rect[2]+2,rect[3]+2);
					apdat_.DrawSeb(g,bx,by,apdat_.resCom_.seb[59],apdat_.resCom_.img,spriteFrame+selected,zoom,zoom);
					surface.GameView.AddTouch(g,11,baseX+66+78*col,baseY+46+54*row,79*frame_/3,56*frame_/3,0x20000 | (scrollValue_*2+i),TouchOption.Create(16).Margin(col==0?10:0,0,0,0));
					int index=scrollValue_*2+i;
					if(index<buildList_[buildCategory_].Length){
						g.SetClip(baseX+69+78*col,baseY+49+54*(i/2)-1,73*frame_/3,51*frame_/3);
						px=baseX+69+78*col+9-2;
						py=baseY+49+54*row+44-2-25;
						int[] item=buildList_[buildCategory_][index];
						// An item[0] of -1 or -2 marks the two special entries named in the
						// footer. Otherwise item[1] indexes chipModels_.
						if(item[0]==-1){
							apdat_.resGame_.seb[5].Draw(g,px,py,apdat_.resGame_.img,-1);
						}else if(item[0]==-2){
							apdat_.resGame_.seb[64].Draw(g,px-6,py+10,apdat_.resGame_.img,-1);
						}else{
							ChipModel model=apdat_.chipModels_[item[1]];
							int wn=model.GetWidthNum(model.frame_)-1;
							int hn=model.GetHeightNum(model.frame_)-1;
							// Multi-tile models are offset so that they stay centred. For 2×1
							// tiles (wn 1, hn 0), cx=px+15 and cy=py+3.
							int cx=px-(-wn+hn)*30/2;
							int cy=py-(-wn-hn)*15/4;
							Character chara=null;
							if(model.type_==4){
								chara=apdat_.characters_[6];
							}else if(model.id_==13){
								chara=apdat_.characters_[2];
							}
							// Type 3 models are drawn three times along the diagonal, ±30 by ±15,
							// and the last copy uses frame 6.
							if(model.type_==3){
								apdat_.DrawChipModel(g,model,cx-30,cy-15,false,model.frame_,true,null,null,loopCounter_);
								apdat_.DrawChipModel(g,model,cx,cy,false,model.frame_,true,chara,null,loopCounter_);
								apdat_.DrawChipModel(g,model,cx+30,cy+15,false,6,true,chara,null,loopCounter_);
							}else{
								apdat_.DrawChipModel(g,model,cx,cy,false,model.frame_,true,chara,null,loopCounter_);
							}
							if(apdat_.chipModels_[model.id_].new_){
								apdat_.resCom_.DrawSeb(g,baseX+69+78*col+2,baseY+49+54*(i/2)+3,20);
							}
							// For models with flag 32, item[0] is shown as a count after a colon.
							if(model.Check(32)){
								px=baseX+69+78*col+73;
								py=baseY+(49+54*(i/2));
								apdat_.DrawNumImage(g,26,":"+item[0],px-2,py+3,2,4);
							}
						}
						g.ClearClip();
					}
				}
				for(int i=0;i<3;i++){
					int tx=baseX+66+53*i;
					surface.GameView.AddTouch(g,3,tx,baseY+20+6,54,20,0x50000 | i,TouchOption.Create().Margin(0,0,30,0));
				}
				// The scrollbar is given the row count, rounded up: 7 items give 4 rows, with 3
				// visible at once.
				surface.GameView.AddTouch(g,14,baseX+64+164-6+1,baseY+46+1,3,163,0x40000,TouchOption.Create(new int[]{(buildList_[buildCategory_].Length+1)/2,3,0x20000}));
				surface.GameView.AddTouch(g,18,baseX+64+10-loopCounter_%20/5-5,baseY+31+4,apdat_.resCom_.seb[1],3,16,TouchOption.Create().Margin(20,5,20,5));
				surface.GameView.AddTouch(g,18,baseX+64+164-10+loopCounter_%20/5,baseY+31+4,apdat_.resCom_.seb[1],1,18,TouchOption.Create().Margin(5,20,20,5));
				int left=view_.GetSideSoftWidth();
				int right=left+view_.GetGameWidth()-view_.GetSideSoftWidth()*2;
				int footerWidth=right-left;
				float ratio=footerWidth/240f;
				int origin_x=g.GetOriginX();
				int origin_y=g.GetOriginY();
				g.SetOrigin(0,0);
				int footerY=view_.GetGameHeight()-22;
				apdat_.DrawSebScale(g,left,footerY,apdat_.resGame_.seb[8],0,footerWidth,-1);
				// The footer names the selected item and its price. The price is red when
				// CheckMoney fails, and the -2 entry costs 5000. The -1 entry has no price but
				// shows save_.ints[34] when it is positive.
				if(select_<buildList_[buildCategory_].Length){
					int[] item=buildList_[buildCategory_][select_];
					String name="";
					int price=-1;
					if(item[0]==-1){
						name="撤去";
					}else if(item[0]==-2){
						name="配置替え";
						price=5000;
					}else{
						ChipModel model=apdat_.chipModels_[item[1]];
						name=model.name_;
						price=model.price_;
					}
					g.SetColor(Graphics.GetColorOfRGB(0,0,0));
					g.DrawString(name,left+8f*ratio,footerY+6,17);
					if(price!=-1){
						g.SetColor(Graphics.GetColorOfRGB(0,0,0));
						if(!apdat_.CheckMoney(price)){
							g.SetColor(Graphics.GetColorOfRGB(200,0,0));
						}
						g.DrawString(YEN(price),right-8f*ratio,footerY+6,4);
					}
					if(item[0]==-1 && apdat_.save_.ints[34]>0){
						g.SetColor(60,100,200);
						g.DrawString("KUMAXﾊﾝﾏｰ",right-35f*ratio,footerY+6,4);
						g.SetColor(0,0,0);
						g.DrawString(LT("<0>本",(long)apdat_.save_.ints[34]),right-8f*ratio,footerY+6,4);
					}
				}
				g.SetOrigin(origin_x,origin_y);
				// The cursor is placed relative to the first visible slot.
				int selCol=(select_-scrollValue_*2)%2;
				int selRow=(select_-scrollValue_*2)/2;
				apdat_.resCom_.seb[6].Draw(g,baseX+135+78*selCol,80+54*selRow-2,apdat_.resCom_.img,-1);
			} else if(type_==TYPE_MEMBERLIST){
				int lx=218;
				
				int ty=21;
				int view=6;
				// tabs_[page_] picks the column set: mode 0 shows level and salary, and mode 1
				// shows the MAIN_STATUS values.
				int[] nums=DrawWindow(g,lx,186,"職人管理 ",8,24,ty,WNDFLAG_BOX,page_,tabs_.Length);
				int sx=nums[WNDRET_BOX_LEFT]+10;
				int line=GetBoxHeaderY(nums[WNDRET_BOX_TOP]);
				int mode=tabs_[page_];
				DrawScroll(g,nums,list1_.Length,view,0,0x20000);
				g.SetColor(Graphics.GetColorOfRGB(60,100,200));
				g.DrawString(LF("10,-2,+1"),"名前",nums[WNDRET_BOX_LEFT]+30,line, 17);
				if(mode==0){
					g.DrawString(LF("10,,+1"),"Lv", nums[WNDRET_BOX_LEFT]+125,line, 4);
					g.DrawString(LF("10,,+1"),"月給", nums[WNDRET_BOX_RIGHT]-10,line, 4);
				}else if(mode==1){
					for (int i = 0; i < Character.MAIN_STATUS.Length; i++) {
						int st=Character.MAIN_STATUS[i];
						// Status columns are right-aligned 36px apart, counting back from the
						// right edge of the box.
						int hx=nums[WNDRET_BOX_RIGHT]-6-(Character.MAIN_STATUS.Length-i-1)*36;
						if(!Jp() && st==2)hx-=2;
						g.DrawString(LF("10,,+1"), Character.STATUSNAME[st], hx-12,line, 2);
					}
				}
				line=nums[WNDRET_BOX_TOP]+9;
				
				int row=scrollValue_;
				// Up to six rows are drawn from scrollValue_, 19px apart, stopping at the end of
				// list1_.
				for(;row<scrollValue_+view;row++){
					if(row>=list1_.Length) {
						break;
					}
					int idx=list1_[row];
					Character p=apdat_.characters_[idx];
					int fontColor=(Graphics.GetColorOfRGB(30,30,30));
					// The selection highlight and the cursor are drawn only when the selected list
					// value is above -10.
					if(select_==row && list1_.Length>0 && list1_[select_]>-10){
						g.SetColor(AppData.COLOR_SELECT_BG);
						g.FillRectPoint(nums[WNDRET_BOX_LEFT]+30-1,line-1, nums[WNDRET_BOX_RIGHT]-10+1, line+12+1);
						fontColor=AppData.COLOR_SELECT_TEXT;
					}
					surface.GameView.AddTouch(g,11,sx-1,line-1,nums[WNDRET_BOX_RIGHT]-10-sx+1, 14 , 0x20000 | row);
					apdat_.DrawHuman(g,sx+5,line+12,1,1,p.id_);
					if(mode==0){
						g.SetColor(fontColor);
						g.DrawString(LF("10,,+1"),p.name_,nums[WNDRET_BOX_LEFT]+30,line, 17);
						apdat_.DrawNumImage(g,24,p.level_,nums[WNDRET_BOX_LEFT]+125,line,0,4);
						g.SetColor(fontColor);
						g.DrawString(LF("10,,+1"),YEN(p.money_),nums[WNDRET_BOX_RIGHT]-10,line, 4);
					}else if(mode==1){
						g.SetColor(fontColor);
						g.DrawString(LF("10,,+1"),p.omit_,nums[WNDRET_BOX_LEFT]+30,line, 17);
						
						g.SetColor(fontColor);
						
						for (int i = 0; i < Character.MAIN_STATUS.Length; i++) {
							int st=Character.MAIN_STATUS[i];
							int x=nums[WNDRET_BOX_RIGHT]-10-(Character.MAIN_STATUS.Length-i-1)*36;
							g.SetColor(fontColor);
							int val=p.status_[st];
							g.DrawString(LF("10,,+1"), java.lang.JString.ValueOf(val),x, line, 4);
						}
					}
					if(select_==row && list1_.Length>0 && list1_[select_]>-10){
						apdat_.resCom_.seb[7].Draw(g, sx-10,line+6, apdat_.resCom_.img, -1);
					}
					
					line+=19;
				}
				line=GetBoxFooterY(nums[WNDRET_BOX_BOTTOM]);
				g.SetColor(Graphics.GetColorOfRGB(60,100,200));
				g.DrawString("決定キーで詳細を見ます", 120,line, 2);
			}  else if(type_==TYPE_EMPLOY ||type_==TYPE_LAYOFF||type_==TYPE_COOK_INFO || type_==TYPE_COOK_SETTING || type_==TYPE_LEVELUP_COOKSELECT){
				String title="職人の雇用";
				if(type_==TYPE_LAYOFF){
					title="職人の解雇";
				}
				if(type_==TYPE_COOK_SETTING){
					title="調理場に設定する職人";
				}
				if(type_==TYPE_LEVELUP_COOKSELECT){
					title="職人選択";
				}
				if(type_==TYPE_COOK_INFO){
					title="職人情報";
				}
				int [] nums=null;
				{
					nums=DrawWindow(g,218,166,title,8,24,21,WNDFLAG_BOX,page_,list1_.Length);
				}
				int sx=nums[WNDRET_BOX_LEFT]+10;
				int py=GetBoxHeaderY(nums[WNDRET_BOX_TOP]);
				// On these detail pages, page_ indexes list1_ to choose the character.
				Character p=apdat_.characters_[list1_[page_]];
				
				py=GetBoxHeaderY(nums[WNDRET_BOX_TOP]);
				g.SetColor(60,100,200);
				g.DrawString("月給",110+20,py, 17);
				g.SetColor(30,30,30);
				g.DrawString(YEN(p.money_),nums[WNDRET_BOX_RIGHT]-5,py, 4);
				g.SetColor(Graphics.GetColorOfRGB(30,30,30));
				g.DrawString(p.name_,nums[WNDRET_BOX_LEFT]+(110+20-nums[WNDRET_BOX_LEFT])/2,py, 2);
				py=nums[WNDRET_BOX_TOP]+12;
				// While a new character is shown in the employ view, list2_ for that id goes up by
				// one on every draw.
				if(p.new_ && type_==TYPE_EMPLOY){
					apdat_.resCom_.DrawSeb(g,sx-10,nums[WNDRET_BOX_TOP]-1,20);
					list2_[p.id_]++;
				}
				int dir=8;
				int lx2=120;
				int x5=nums[WNDRET_BOX_LEFT]+(lx2-nums[WNDRET_BOX_LEFT])/2;
				apdat_.DrawHuman(g, x5,py+54+12-2, dir, apdat_.GetBodyFrame(dir,loopCounter_), p.id_);
				apdat_.resCom_.DrawSebAnchor(g,x5,py+4,15,4);
				apdat_.DrawNumImage(g, 24,p.level_,x5+5,py+4);
				for(int i=0;i<Character.MAIN_STATUS.Length;i++ ){
					int st=Character.MAIN_STATUS[i];
					int y4=py+i*18;
					g.SetColor(60,100,200);
					g.DrawString(Character.STATUSNAME[st],lx2,y4, 17);
					g.SetColor(30,30,30);
					g.DrawString(java.lang.JString.ValueOf(p.status_[st]),nums[WNDRET_BOX_RIGHT]-10,y4, 4);
				}
				py=nums[WNDRET_BOX_BOTTOM]-18;


				if(type_==TYPE_LAYOFF){
					g.SetColor(Graphics.GetColorOfRGB(60,100,200));
					TextLayout.Draw(LF("10"),g,p.layoffComment_, nums[WNDRET_LEFT]+5,py, nums[WNDRET_WIDTH]-10,12, g.GetColor(), 0, 34);
				}else if(type_==TYPE_EMPLOY){
					g.SetColor(Graphics.GetColorOfRGB(60,100,200));
					TextLayout.Draw(LF("10"),g,p.employComment_, nums[WNDRET_LEFT]+5,py, nums[WNDRET_WIDTH]-10,12, g.GetColor(), 0, 34);
				}else if(type_ == TYPE_COOK_SETTING){
					Building b=mapchip_.GetBuilding();
					Human h=null;
					if(b.human_!=null)h=b.human_;
					Character selected=apdat_.characters_[list1_[page_]];
					g.SetColor(Graphics.GetColorOfRGB(60,100,200));
					// If the selected workshop already holds this character, that is stated.
					// Otherwise the code searches the buildings in modelTypeTable_[4] for one
					// whose human_ is this character, and shows its map cell.
					if(h!=null && h.characterIndex_ == p.id_){
						g.DrawString("現在設定されています", 120, py, 2);
					}else{

						Human humanPos=apdat_.SearchHuman(selected.id_);
						Building humanSet=null;
						for (int i = 0; i < apdat_.map_.modelTypeTable_[4].elementCount; i++) {
							Building b2=(Building)apdat_.map_.modelTypeTable_[4].elementData[i];
							if(b2.human_!=null){
								if(b2.human_ == humanPos){
									humanSet=b2;break;
								}
							}
						}
						
						if(humanSet!=null){
							g.DrawString(LT("(<0>,<1>)の調理場にいます",""+humanSet.mapchip_.xi_+"\t"+humanSet.mapchip_.yi_), 120, py, 2);
						}
					}
				}else if(type_ == TYPE_LEVELUP_COOKSELECT){
					
					apdat_.resCom_.DrawSeb(g,nums[WNDRET_BOX_LEFT]+15, py-2, 79);

					int rx=145;
					// The coin number uses sprite 72 when save_.ints[45] is below the cost, and
					// sprite 25 otherwise.
					if(Language.GetLanguageCode()=="en-US")rx=nums[WNDRET_BOX_RIGHT]-18;
					g.SetColor(Graphics.GetColorOfRGB(60,100,200));
					g.DrawString("すしｺｲﾝを", rx-26, py, 4);
					if(p.CheckLevelMax()){
						g.SetColor(Graphics.GetColorOfRGB(30,30,30));
						g.DrawString("--", rx, py, 4);
					}else{
						if(apdat_.save_.ints[45]< p.GetLevelupData()){
							apdat_.DrawNumImage(g, 72,p.GetLevelupData(),rx,py,0,4);
						}else{
							apdat_.DrawNumImage(g, 25,p.GetLevelupData(),rx,py,0,4);
						}
					}
					g.SetColor(Graphics.GetColorOfRGB(60,100,200));
					g.DrawString("消費して", 148, py, 17);
				}else if(type_==TYPE_COOK_INFO){
					Human humanResi=apdat_.SearchHuman(p.id_);
					g.SetColor(60,100,200);
					// The checks run in order: travelling (state 2), then trial mode, then not
					// assigned, then the assigned workshop and its cell.
					if(p.state_==2){
						g.DrawString("修業中の旅に出ています", 120, py, 2);
					}else if(humanResi != null && humanResi.CheckTrialMode()){
						g.DrawString("創作寿司の開発中です", 120, py, 2);
					}else if(humanResi == null || humanResi.workshop_==null){
						g.DrawString("調理場に割り振られていません", 120, py, 2);

					}else if(humanResi != null && humanResi.workshop_!=null){
						MapChip mc=humanResi.workshop_.mapchip_;
						TextLayout.Draw(g,LT("<0>(<1>,<2>) で働きます",humanResi.workshop_.model_.name_+"\t"+mc.xi_+"\t"+mc.yi_), nums[WNDRET_BOX_LEFT]+5,py,(nums[WNDRET_BOX_WIDTH]-10),12, g.GetColor(),0,2);
					}
				}
				py=GetBoxFooterY(nums[WNDRET_BOX_BOTTOM]);
				// val receives the command rectangle from DrawCommand and is registered for touch
				// only when a command was drawn. The greyed level-up command still gets its touch
				// area.
				int[] val=null;
				g.SetColor(Graphics.GetColorOfRGB(30,30,30));
				if(type_==TYPE_EMPLOY){
					val=DrawCommand(g,"雇用する",120,py, 2,true,10,true);
				}else if(type_==TYPE_LAYOFF){
					val=DrawCommand(g,"解雇する",120,py, 2,true,10,true,Graphics.GetColorOfRGB(255,0,0));
				}else if(type_==TYPE_COOK_SETTING){
					val=DrawCommand(g,"設定する",120,py, 2,true,10,true);
				}else if(type_==TYPE_LEVELUP_COOKSELECT){
					if(p.CheckLevelMax()){
						g.SetColor(30,30,30);
						g.DrawString("最大レベルに達しています",120,py, 2);
					}else{
						if(apdat_.save_.ints[45]< p.GetLevelupData() || 
						   apdat_.CheckLastTrialMember(p)){
							g.SetColor(128,128,128);
						}else{
							g.SetColor(30,30,30);
						}
						val=DrawCommand(g,"修業に出す",120,py, 2,true,10,true);
					}
				}else if(type_==TYPE_COOK_INFO){
					g.SetColor(60,100,200);
					g.DrawString(LT("職人は最大 <0>人まで雇えます",(long)apdat_.save_.ints[52]), 120, py, 2);
				}
				if(val!=null){
					surface.GameView.AddTouch(g,2,val[0],val[1],val[2],val[3]);
				}
			} else{
				// Any other form type is drawn by _draw2.
				_draw2(g);
			}
			
		}
	}
}
