/*
 * Queues map chips and other game objects into depth-sorted draw lists, then renders the frame.
 * InsertGameObjectMapChip picks a depth and a set of z-list bits for each layer of a chip model.
 * GetZListBitsFront decides those bits for front-clipped drawing. The two insert helpers then fan
 * one object out into every list whose bit is set. Draw clamps the scale and runs _draw. In the
 * contest state _draw paints a centred panel, otherwise it defers to _drawGame. Draw then lays a
 * fade overlay over the whole screen.
 */
using System;
using kairo.unity.ui;
using kairo.unity.util;
using UnityEngine;
using kairo.common.cfg;
using kairo.unity.graph;

using main;
using game;
using data;

namespace form{
    public partial class GameForm : MyFormBase
    {
        /// <summary>
        /// The object id packs model id, row and column as id*10000+yi*100+xi, so model 3 at row 5,
        /// column 7 gets 30507. A model id of CHIPMODEL_ID_NONE queues nothing.
        /// </summary>
        public void InsertGameObjectMapChip(int x, int y, int depth, int flag, MapChip mc, int modelId, int frame, int[] frontClips, int alpha, bool offscreen){
            if(modelId==IntDef.CHIPMODEL_ID_NONE) return;
            ChipModel cm = apdat_.chipModels_[modelId];
            int zListBits = 0;


            bool back = ((cm.flag_ & ChipModel.FLAG_BACK)!=0);
            kairo.unity.ui.Seb seb = apdat_.resChip_[cm.seb_ / 1000].seb[cm.seb_ % 1000];
            int[] rect = apdat_.GetBRectSeb(seb, x, y, frame);

            // When the time effect is on, the two water frames checked here are split into two
            // layers with consecutive depths. The first layer uses the chip's own alpha. The
            // second takes the alpha of the diagonal neighbour chip, which is up-right for WATER00
            // and down-left for WATER11. No frame-layer loop runs after this split.
            if(cm.id_==IntDef.CHIPMODEL_ID_WATER){
                if(frame==IntDef.CHIPMODEL_FRAME_WATER00 ||
                   frame==IntDef.CHIPMODEL_FRAME_WATER11){
                    if(apdat_.IsTimeEffectEnable()){
                        zListBits = GetZListBitsFront(frontClips, rect);
                        // If the chip's bounds miss the front clip, or there is no clip, nothing
                        // is queued.
                        if(zListBits==0) return;
                        int depth2=cm.depthLayers_[frame][0][IntDef.CHIPMODEL_LAYER_IDX_PRIORITY]+depth;
                        int alpha2=alpha;
                        if(frame==IntDef.CHIPMODEL_FRAME_WATER00){
                            alpha2 = apdat_.map_.mapchips_[(int)mc.yi_-1][(int)mc.xi_+1].alpha_;
                        }else if(frame==IntDef.CHIPMODEL_FRAME_WATER11){
                            alpha2 = apdat_.map_.mapchips_[(int)mc.yi_+1][(int)mc.xi_-1].alpha_;
                        }
                        InsertGameObjectLayer(zListBits, IntDef.GAMEOBJ_TYPE_CHIP, cm.id_*10000+mc.yi_*100+mc.xi_, depth2, cm.seb_,
                                              frame, x, y, flag, IntDef.CHIPMODEL_LAYER_TERRAIN00|IntDef.CHIPMODEL_LAYER_TERRAIN10, alpha);
                        InsertGameObjectLayer(zListBits, IntDef.GAMEOBJ_TYPE_CHIP, cm.id_*10000+mc.yi_*100+mc.xi_, depth2+1, cm.seb_,
                                              frame, x, y, flag, IntDef.CHIPMODEL_LAYER_TERRAIN11|IntDef.CHIPMODEL_LAYER_TERRAIN21, alpha2);
                        return;
                    }
                }
            }
            // zListBits is not reset between iterations, so a layer that falls through every
            // assignment below reuses the bits left by an earlier layer, or the initial 0.
            for(int i=0; i<cm.depthLayers_[frame].Length; i++){
                int layerDepth=cm.depthLayers_[frame][i][IntDef.CHIPMODEL_LAYER_IDX_PRIORITY];
                int alpha2=alpha;

                if(back){
                    if(frontClips==null){
                        zListBits = IntDef.ZLISTID_BIT0;
                    }
                    // Back chips are pushed 100000 depth units further back.
                    layerDepth-=1000*100; //バックバッファは奥にずらす
                }else if(layerDepth<=IntDef.CHIPMODEL_PRIORITY_FRONT){
                    //フロントフラグはなくても前面に書く（暫定調整）
                    if(cm.id_==IntDef.CHIPMODEL_ID_WATER){
                        if(frame==IntDef.CHIPMODEL_FRAME_WATER01 ||
                           frame==IntDef.CHIPMODEL_FRAME_WATER10){
                            // With the time effect on, WATER01 takes its alpha from the left
                            // neighbour and WATER10 takes it from the chip above.
                            if(apdat_.IsTimeEffectEnable()){
                                if(frame==IntDef.CHIPMODEL_FRAME_WATER01){
                                    alpha2 = apdat_.map_.mapchips_[(int)mc.yi_][(int)mc.xi_-1].alpha_;
                                }else if(frame==IntDef.CHIPMODEL_FRAME_WATER10){
                                    alpha2 = apdat_.map_.mapchips_[(int)mc.yi_-1][(int)mc.xi_].alpha_;
                                }
                            }
                        }
                    }
                    if(frontClips==null){
                        zListBits = IntDef.ZLISTID_BIT0;
                    }
                    // Front layers get a net shift of +915000, which is +1015000 followed by
                    // -100000.
                    layerDepth+=1015000;
                    layerDepth-=1000*100; //バックバッファは奥にずらす
                }else if(cm.id_==IntDef.CHIPMODEL_ID_FORE){
                    zListBits = GetZListBitsFront(frontClips, rect);
                }else if(//以下数値重要
                         modelId==IntDef.CHIPMODEL_ID_WATER && 
                         ( (1<<frame) & 2499 ) != 0
                        ){
                    zListBits = GetZListBitsFront(frontClips, rect);
                }else if(frontClips==null){
                    zListBits = IntDef.ZLISTID_BIT0;
                }

                // A layer with no target list is skipped, and the later layers are still
                // processed.
                if(zListBits==0) continue;

                layerDepth+=depth;
                InsertGameObjectLayer(zListBits, IntDef.GAMEOBJ_TYPE_CHIP, cm.id_*10000+mc.yi_*100+mc.xi_, layerDepth, cm.seb_,
                                      frame, x, y, flag, cm.depthLayers_[frame][i][IntDef.CHIPMODEL_LAYER_IDX_LAYER], alpha2);
            }
        }
        /// <summary>
        /// Treats both arrays as x, y, width, height and tests them for overlap, counting touching
        /// edges as overlap. It returns ZLISTID_BIT0 on a hit. It returns 0 on a miss or when the
        /// clip is null.
        /// </summary>
        public int GetZListBitsFront(int[] frontClips,int[] rect){
            if(frontClips==null) return 0;

            int zListBits=0;
            if(frontClips[0] <=  rect[0]+rect[2] &&
               frontClips[1] <=  rect[1]+rect[3] &&
               frontClips[0]+frontClips[2] >=  rect[0] &&
               frontClips[1]+frontClips[3] >= rect[1]){
                zListBits=IntDef.ZLISTID_BIT0;
            }
            return zListBits;
        }
        public void InsertGameObjectLayer(int zlistBits, int type, int id, int depth, int seb, int frame, int x, int y, int flag, int layer, int alpha) {
            // Each set bit i, starting at ZLISTID_BIT0, queues one copy into draw list i.
            for(int i=0; i<IntDef.ZLISTID_MAX; i++) {
                if (BitUtil.Check(zlistBits, IntDef.ZLISTID_BIT0<<i)) {
                    apdat_.InsertGameObject(i, type, id, depth, seb, frame, x, y,flag, layer, alpha);
                }
            }
        }
        public void InsertGameObject(int zlistBits, int type, int id, int depth, int seb, int frame, int x, int y, int flag, int alpha) {
            for(int i=0; i<IntDef.ZLISTID_MAX; i++) {
                if (BitUtil.Check(zlistBits, IntDef.ZLISTID_BIT0<<i)) {
                    // Differs from InsertGameObjectLayer only in passing -1 as the layer.
                    apdat_.InsertGameObject(i, type, id, depth, seb, frame, x, y, flag ,-1, alpha);
                }
            }
        }
        public override void Draw(Graphics g) {
            base.Draw(g);

            VIEW_W = view_.GetGameWidth();
            VIEW_H = (view_.GetGameHeight()-VIEW_Y);

            errFunc_=2;
            errLine_=0;
            // The allowed range runs up to 40 above GetScaleMax. SetScale is called only when
            // clamping changed the value.
            int scale = AppData.Clamp(scale_, GetScaleMin(), GetScaleMax()+40);
            if(scale!=scale_){
                SetScale(scale);
            }
            try{
                _draw(g);
            }catch(Exception e){
                // errLine_ is logged so the failing point inside _draw can be located, and the
                // exception is then rethrown.
                if(Config.PRINT) Log.Info("errLine="+errLine_);
                throw e;
            }
            if(fadeType_!=-1){
                int alpha=0;
                if(fadeType_==IntDef.FADE_TO_BLACK){
                    // Over FADE_COUNT frames, fading to black eases the overlay alpha from 0 to
                    // 255, and any other fade type eases it from 255 to 0. Nothing is drawn at
                    // alpha 0.
                    alpha = Graph.Easing(0, 255, IntDef.FADE_COUNT, fadeFrame_);
                }else{
                    alpha = Graph.Easing(255,0, IntDef.FADE_COUNT, fadeFrame_);
                }
                if(alpha!=0){
                    g.SetRenderMode(Graphics.RENDER_ALPHA, alpha, 255-alpha);
                    g.SetColor(0,0,0);
                    g.FillRect(0,0, view_.GetGameWidth(), view_.GetGameHeight());
                    g.SetRenderMode(Graphics.RENDER_NORMAL,255,0);
                }
            }
            errFunc_=-1;
        }
        public void _draw(Graphics g){
            if(state_==IntDef.GAMESTATE_CONTEST_ID){
                try{
                    // Any failure while drawing the dimmed background is ignored, so the contest
                    // panel is still drawn.
                    if(offGameScreen_!=null){
                        g.DrawScaledImage(offGameScreen_.Image, 0,VIEW_Y, VIEW_W, VIEW_H,
                                      0,VIEW_Y, GetGameWidth(), GetGameHeight());
                    }
                    DrawTopBar(g);
                    g.SetColor(0,0,0,128);
                    g.FillRect(0,0, view_.GetGameWidth(), view_.GetGameHeight());
                }catch(Exception){
                }
                // Centres a 240x240 panel, so a width of 480 gives ox 120. The 242x242 fill at -1
                // leaves a 1-pixel black border around it.
                int ox = (view_.GetGameWidth()-240)/2;
                int oy = (view_.GetGameHeight()-240)/2;
                g.BeginGLRender(true);
                g.SetOrigin(ox, oy);
                g.SetColor(0,0,0);
                g.FillRect(-1,-1,242,242);
                DrawContest(g);
                g.SetOrigin(0,0);
                g.EndGLRender(false);
            }else{
                _drawGame(g);
            }
        }
    }
}
