namespace data
{
	using java.lang;
	using kairo.unity.util;
	using main;

	/// <summary>
	/// What can stand on a map cell: ground, roads, lanes and seats (counters), kitchens,
	/// facilities and decorations. The table is sparse: each row names its own id, and
	/// AppData.AdjustDataList puts the row at that index.
	/// </summary>
	public class ChipModel : BaseData
	{
		public const int STATE_UNFINDED = 0;
		public const int STATE_FINDED = 1;
		public const int FLAG_INIT_FIND = 1;
		/// <summary>Drawn behind everything else (the back buffer).</summary>
		public const int FLAG_BACK = 8192;

		/// <summary>The specs: 0 快適度, 1 効果, 2 料金 (yen).</summary>
		public static readonly string[] SPECNAMES = new string[]{"快適度", "効果", "料金"};

		public string name_;
		public string explain_;
		/// <summary>Shown instead of explain_ before the shop opens (app flag 2), when not empty.</summary>
		public string explain2_;
		/// <summary>-1 none, 0 empty cell, 1 ground, 2 object, 3 lane or seat, 4 kitchen.</summary>
		public int type_;
		/// <summary>The build list tab, 0 to 2 (-1 counts as 0).</summary>
		public int category_;
		/// <summary>Order within the build list.</summary>
		public int sort_;
		public int price_;
		/// <summary>The cost of removing it, -1 when it cannot be removed.</summary>
		public int removal_;
		/// <summary>Monthly upkeep.</summary>
		public int upkeep_;
		/// <summary>Frames of construction.</summary>
		public int buildWait_;
		public int sizeWidth_;
		public int sizeHeight_;
		/// <summary>Resource bank * 1000 + seb entry.</summary>
		public int seb_;
		/// <summary>The frame it is built with, -1 for 0 everywhere but the build list.</summary>
		public int frame_;
		/// <summary>{direction, frame} per way of standing, in rotation order.</summary>
		public int[][] rotate_;
		/// <summary>Per frame: {layer, priority} per drawn layer.</summary>
		public int[][][] depthLayers_;
		/// <summary>Layers drawn when the shop is seen solid; empty for all.</summary>
		public int[] solidLayers_;
		/// <summary>Per frame: lamps on it at night.</summary>
		public int[] lightingNum_;
		/// <summary>Per frame: draw the ground under it; null when never.</summary>
		public bool[] spaceTable_;
		/// <summary>Per frame: the nodes, each {id (its place in the list), type, x, y, direction, x offset, y offset, depth, arg, facing}.</summary>
		private int[][][] nodes_;
		private int[][][][] nodeTypeLists_;
		/// <summary>Per frame: the side customers sit facing, -1 when not a counter.</summary>
		private int[] counterDirects_;
		/// <summary>Per frame: {x, y} of the chair.</summary>
		private int[][] chairOffsets_;
		/// <summary>The model it merges into with its neighbours, -1 none.</summary>
		public int jointMapChip_;
		/// <summary>Models it can be built on; empty for any ground.</summary>
		public int[] buildGrounds_;
		/// <summary>Model's own numbers: lane images, plates of a kitchen, freezer room, digestion level...</summary>
		public int[] data_;
		/// <summary>Height the worker stands at.</summary>
		public int height_;
		/// <summary>Users served at once.</summary>
		public int capacity_;
		/// <summary>Entertainment level, -1 when not an entertainment.</summary>
		public int entertainment_;
		/// <summary>What a visit gives: -1 nothing, 0 appetite, 1 sushi coins, 2 satisfaction.</summary>
		public int specialEffect_;
		private int[] spec_;
		private int[] specMax_;
		/// <summary>By spec: whether it has it.</summary>
		public bool[] specEnables_;
		/// <summary>The specs shown in its info table, -1 for an empty column.</summary>
		public int[] specTable_;
		private int[] baseAffinities_;

		public int state_;
		public bool new_;
		/// <summary>Units owned but not placed (models with flag 32).</summary>
		public int haveNum_;
		private int[] bonusSpec_;
		/// <summary>By customer type: affinity rank 0 to 6.</summary>
		public int[] affinities_;
		/// <summary>By item id: times used on it.</summary>
		public int[] itemUseNum_;
		/// <summary>By item id: its effect is known.</summary>
		public bool[] itemUseFind_;

		public ChipModel()
		{
		}

		public ChipModel(int no, string src)
		{
			Load(no, src);
		}

		/// <summary>
		/// Columns (tab-separated): id, name, explanation, explanation before opening, flags,
		/// type, category, sort, price, removal cost, upkeep, build wait, size "w,h", seb, frame,
		/// rotation "direction,frame&amp;...", depth layers "layer,priority&amp;...@..." (per frame),
		/// solid layers "l1,l2,...", lamps per frame "n0,n1,...", ground under it per frame
		/// "1,0,..." (empty: never), nodes "id,type,x,y,dir,ox,oy,depth,arg,facing&amp;...@..."
		/// (per frame), counter direction per frame "d0,d1,...", chair offsets "x,y&amp;..." (per
		/// frame), joint model, build grounds "m1,m2,...", data "d0,d1,...", height, capacity,
		/// entertainment, special effect, specs "s0,s1,s2", spec maxima "m0,m1,m2", specs it has
		/// "1,0,1", spec table "c0,c1", affinities "a0,...,a7" (by customer type).
		/// </summary>
		public void Load(int no, string src)
		{
			id_ = no;

			int n = 0;
			string[] b = kairo.unity.util.StringUtil.Split(src, "\t");

			id_					= JInteger.ParseInt(b[n++]);
			name_				= b[n++];
			explain_			= b[n++];
			explain2_			= b[n++];
			flag_				= JInteger.ParseInt(b[n++]);
			type_				= JInteger.ParseInt(b[n++]);
			category_			= JInteger.ParseInt(b[n++]);
			sort_				= JInteger.ParseInt(b[n++]);
			price_				= JInteger.ParseInt(b[n++]);
			removal_			= JInteger.ParseInt(b[n++]);
			upkeep_				= JInteger.ParseInt(b[n++]);
			buildWait_			= JInteger.ParseInt(b[n++]);
			int[] size			= ReadInts(b[n++]);
			seb_				= JInteger.ParseInt(b[n++]);
			frame_				= JInteger.ParseInt(b[n++]);
			rotate_				= ReadInts2(b[n++]);
			depthLayers_		= ReadInts3(b[n++]);
			solidLayers_		= ReadInts(b[n++]);
			lightingNum_		= ReadInts(b[n++]);
			string space		= b[n++];
			nodes_				= ReadInts3(b[n++]);
			counterDirects_		= ReadInts(b[n++]);
			chairOffsets_		= ReadInts2(b[n++]);
			jointMapChip_		= JInteger.ParseInt(b[n++]);
			buildGrounds_		= ReadInts(b[n++]);
			data_				= ReadInts(b[n++]);
			height_				= JInteger.ParseInt(b[n++]);
			capacity_			= JInteger.ParseInt(b[n++]);
			entertainment_		= JInteger.ParseInt(b[n++]);
			specialEffect_		= JInteger.ParseInt(b[n++]);
			spec_				= ReadInts(b[n++]);
			specMax_			= ReadInts(b[n++]);
			specEnables_		= ReadBools(b[n++]);
			specTable_			= ReadInts(b[n++]);
			baseAffinities_		= ReadInts(b[n++]);

			sizeWidth_ = size[0];
			sizeHeight_ = size[1];
			spaceTable_ = space.Trim().Length == 0 ? null : ReadBools(space);
			lightingNum_ = Fit(lightingNum_, depthLayers_.Length);

			//種類ごとのノード一覧
			nodeTypeLists_ = new int[nodes_.Length][][][];
			for (int f = 0; f < nodes_.Length; f++) {
				int types = 0;
				for (int i = 0; i < nodes_[f].Length; i++) {
					types = System.Math.Max(types, nodes_[f][i][1] + 1);
				}
				nodeTypeLists_[f] = new int[types][][];
				for (int t = 0; t < types; t++) {
					int count = 0;
					for (int i = 0; i < nodes_[f].Length; i++) {
						if (nodes_[f][i][1] == t) {
							count++;
						}
					}
					nodeTypeLists_[f][t] = new int[count][];
					count = 0;
					for (int i = 0; i < nodes_[f].Length; i++) {
						if (nodes_[f][i][1] == t) {
							nodeTypeLists_[f][t][count++] = nodes_[f][i];
						}
					}
				}
			}
		}

		//データ

		/// <summary>Needs the item table loaded (its length sizes the per-item arrays).</summary>
		public void NewGame()
		{
			state_ = Check(FLAG_INIT_FIND) ? STATE_FINDED : STATE_UNFINDED;
			new_ = false;
			haveNum_ = 0;
			bonusSpec_ = new int[spec_.Length];
			affinities_ = AppData.ArrayCopy(baseAffinities_);
			itemUseNum_ = new int[apdat_.itemData_.Length];
			itemUseFind_ = new bool[apdat_.itemData_.Length];
		}

		public void Deserialize(java.io.InputStream stream)
		{
			state_				= StreamUtil.ReadByte(stream);
			new_				= StreamUtil.ReadBoolean(stream);
			haveNum_			= StreamUtil.ReadInt(stream);
			bonusSpec_			= apdat_.SbyteArrayToInt(StreamUtil.Read(stream, true));
			affinities_			= apdat_.SbyteArrayToInt(StreamUtil.Read(stream, true));
			itemUseNum_			= apdat_.SbyteArrayToInt(StreamUtil.Read(stream, true), apdat_.itemData_.Length);
			itemUseFind_		= apdat_.SbyteArrayToBoolean(StreamUtil.Read(stream, true), apdat_.itemData_.Length);
		}

		public void Serialize(java.io.OutputStream os)
		{
			StreamUtil.WriteByte(os, (sbyte)state_);
			StreamUtil.WriteBoolean(os, new_);
			StreamUtil.WriteInt(os, haveNum_);
			StreamUtil.Write(os, apdat_.IntToByteArray(bonusSpec_), true);
			StreamUtil.Write(os, apdat_.IntToByteArray(affinities_), true);
			StreamUtil.Write(os, apdat_.IntToByteArray(itemUseNum_), true);
			StreamUtil.Write(os, apdat_.BooleanToByteArray(itemUseFind_), true);
		}

		/// <summary>Units owned in all: those not placed and those on the map.</summary>
		public int GetTotalStock()
		{
			return haveNum_ + apdat_.map_.modelTable_[id_].elementCount;
		}

		//判定

		/// <summary>Customers use it (a facility or seat, with nodes and affinities).</summary>
		public bool CheckUse()
		{
			return Check(256);
		}

		public bool CheckDestruction()
		{
			return removal_ >= 0;
		}

		public bool CheckRotate()
		{
			return rotate_.Length > 1;
		}

		public bool CheckEnableSpec()
		{
			for (int i = 0; i < specEnables_.Length; i++) {
				if (specEnables_[i]) {
					return true;
				}
			}
			return false;
		}

		/// <summary>A visit gives something (specialEffect_).</summary>
		public bool CheckSpecialEffectVisit()
		{
			return specialEffect_ != -1;
		}

		/// <summary>How much an appetite facility digests (data_[0]); 2 and up digests twice as much.</summary>
		public int GetDigestionLevel()
		{
			return data_.Length > 0 ? data_[0] : 0;
		}

		//スペック

		public int GetInitialSpec(int spec)
		{
			return spec_[spec];
		}

		public int GetBonusSpec(int spec)
		{
			return bonusSpec_[spec];
		}

		public void SetBonusSpec(int spec, int value)
		{
			bonusSpec_[spec] = value;
		}

		public int GetSpec(int spec)
		{
			return GetInitialSpec(spec) + GetBonusSpec(spec);
		}

		/// <summary>Beyond this, item gains count a fifth.</summary>
		public int GetSpecMax(int spec)
		{
			return specMax_[spec];
		}

		//形

		public int GetRotateDirect(int frame)
		{
			for (int i = 0; i < rotate_.Length; i++) {
				if (rotate_[i][1] == frame) {
					return rotate_[i][0];
				}
			}
			return 0;
		}

		/// <summary>Cells across in the frame: turned a quarter, width and height swap.</summary>
		public int GetWidthNum(int frame)
		{
			return GetRotateDirect(frame) % 2 == 0 ? sizeWidth_ : sizeHeight_;
		}

		public int GetHeightNum(int frame)
		{
			return GetRotateDirect(frame) % 2 == 0 ? sizeHeight_ : sizeWidth_;
		}

		public int GetCounterDirect(int frame)
		{
			if (frame < 0 || frame >= counterDirects_.Length) {
				return -1;
			}
			return counterDirects_[frame];
		}

		public int[] GetChairOffset(int frame)
		{
			return chairOffsets_[frame];
		}

		public int[][] GetNodeList(int frame)
		{
			if (frame < 0 || frame >= nodes_.Length) {
				return new int[0][];
			}
			return nodes_[frame];
		}

		/// <summary>The nodes of one type in the frame.</summary>
		public int[][] GetNodeList(int frame, int type)
		{
			if (frame < 0 || frame >= nodeTypeLists_.Length || type >= nodeTypeLists_[frame].Length) {
				return new int[0][];
			}
			return nodeTypeLists_[frame][type];
		}

		/// <summary>
		/// The node with the id in the frame, null when it has none. A node's id (its [0]) is its
		/// place in the frame's list, as GetNodeList(frame)[id] and Building.GetNodePosition use it.
		/// </summary>
		public int[] GetNode(int frame, int id)
		{
			int[][] list = GetNodeList(frame);
			if (id < 0 || id >= list.Length) {
				return null;
			}
			return list[id];
		}

		//描画

		public kairo.unity.ui.ResourceManager GetResource()
		{
			return apdat_.resChip_[seb_ / 1000];
		}

		public kairo.unity.ui.Seb GetSeb()
		{
			return GetResource().seb[seb_ % 1000];
		}
	}
}
