/*
 * Models one lane piece attached to a building: it holds the sushi on it ordered by position,
 * saves and loads them as bytes, maps positions to screen coordinates from AppData.LANE_POSITION,
 * and finds neighboring lanes. GetLane links two lanes only when the offsets in AppData.LANE_PARAM
 * lead from each to the other, and GetChainLength adds up the position counts of every lane in the
 * chain stored in the map's laneChains_.
 */
using data;
using main;
using kairo.unity.util;

namespace game
{
    public class Lane
    {
        public Building building_;
        public int type_;
        /// <summary>
        /// Sushi on this lane, kept in ascending pos_ order when added through PutSushi;
        /// InsertSushi trusts its caller's index.
        /// </summary>
        public FastVector sushi_;
        public bool roll_ = false;
        public bool draw_ = false;
        /// <summary>
        /// Index into the map's laneChains_ used by GetChainLength.
        /// </summary>
        public int chain_;
        public int index_;

        /// <summary>
        /// Shared buffer returned by GetLanePosition; each call overwrites it, so copy the values
        /// before calling again.
        /// </summary>
        private int[] getLanePosition_tmp = new int[2];

        public Lane()
        {
            sushi_ = new FastVector();
        }

        public Lane(Building building)
        {
            building_ = building;
            type_ = 0;
            sushi_ = new FastVector();
        }

        public Lane(Building building, int type)
        {
            building_ = building;
            type_ = type;
            sushi_ = new FastVector();
        }

        /// <summary>
        /// Writes the type and sushi count as one signed byte each, then every sushi's own record;
        /// Deserialize reads them back in the same order.
        /// </summary>
        public void Serialize(java.io.OutputStream os)
        {
            StreamUtil.WriteByte(os, (sbyte)type_);
            StreamUtil.WriteByte(os, (sbyte)sushi_.elementCount);
            for (int i = 0; i < sushi_.elementCount; i++)
            {
                Sushi sushi = (Sushi)sushi_.elementData[i];
                sushi.Serialize(os);
            }
        }

        public void Deserialize(java.io.InputStream stream)
        {
            type_ = StreamUtil.ReadByte(stream);
            // Existing sushi are dropped first, and each loaded sushi is created with this lane as
            // its owner.
            sushi_.RemoveAllElements();
            int len = StreamUtil.ReadByte(stream);
            for (int i = 0; i < len; i++)
            {
                Sushi sushi = new Sushi(this);
                sushi.Deserialize(stream);
                sushi_.AddElement(sushi);
            }
        }

        public void Dispose()
        {
            sushi_ = null;
        }

        public int[] GetLaneParam()
        {
            return AppData.LANE_PARAM[type_];
        }

        public int GetLength()
        {
            return AppData.LANE_POSITION[type_].Length;
        }

        public int[] GetLanePosition(int pos)
        {
            // The type's offset for position pos is added to the building chip's draw coordinates.
            getLanePosition_tmp[0] = building_.mapchip_.drawX_ + AppData.LANE_POSITION[type_][pos][0];
            getLanePosition_tmp[1] = building_.mapchip_.drawY_ + AppData.LANE_POSITION[type_][pos][1];
            return getLanePosition_tmp;
        }

        public Lane GetNextLane()
        {
            return GetLane(true);
        }

        public Lane GetPrevLane()
        {
            return GetLane(false);
        }

        /// <summary>
        /// Columns 4-5 of LANE_PARAM give the cell offset to the next lane and 2-3 to the previous
        /// one. A neighbor counts only if it is a type-3 building whose own opposite offset points
        /// back to this chip; for example an exit offset of (1, 0) must meet a neighbor entry
        /// offset of (-1, 0).
        /// </summary>
        public Lane GetLane(bool next)
        {
            AppData ap = AppData.GetInstance();
            int p = 4;
            int p2 = 2;
            if (!next)
            {
                p = 2;
                p2 = 4;
            }
            MapChip mp = building_.mapchip_;
            int x = mp.xi_ + AppData.LANE_PARAM[type_][p];
            int y = mp.yi_ + AppData.LANE_PARAM[type_][p + 1];
            if (!ap.map_.CheckLot(x, y))
            {
                return null;
            }
            Building nextBuilding = ap.map_.mapchips_[y][x].GetBuilding();
            if (nextBuilding == null || nextBuilding.model_.type_ != 3)
            {
                return null;
            }
            Lane nextLane = nextBuilding.lane_;
            x += AppData.LANE_PARAM[nextLane.type_][p2];
            y += AppData.LANE_PARAM[nextLane.type_][p2 + 1];
            if (mp.xi_ == x && mp.yi_ == y)
            {
                return nextLane;
            }
            return null;
        }

        public void InsertSushi(int index, Sushi sushi)
        {
            sushi_.InsertElementAt(sushi, index);
            sushi.lane_ = this;
        }

        /// <summary>
        /// Inserts after every sushi whose pos_ is not greater than pos, keeping order and placing
        /// ties after existing ones: with positions 2, 6 and 9, putting 6 goes to index 2.
        /// </summary>
        public void PutSushi(int pos, Sushi sushi)
        {
            int s1 = 0;
            for (s1 = 0; s1 < sushi_.elementCount; s1++)
            {
                Sushi queued = (Sushi)sushi_.elementData[s1];
                if (pos < queued.pos_)
                {
                    break;
                }
            }
            sushi.pos_ = pos;
            InsertSushi(s1, sushi);
        }

        /// <summary>
        /// Sums the position counts of every lane in this lane's chain, fetched through the AppData
        /// singleton.
        /// </summary>
        public int GetChainLength()
        {
            AppData ap = AppData.GetInstance();
            int len = 0;
            Lane[] lanes = ap.map_.laneChains_[chain_];
            for (int i = 0; i < lanes.Length; i++)
            {
                len += AppData.LANE_POSITION[lanes[i].type_].Length;
            }
            return len;
        }
    }
}
