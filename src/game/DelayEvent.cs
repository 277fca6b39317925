namespace game
{
	using StreamUtil						= kairo.unity.util.StreamUtil;

	/// <summary>
	/// A script run later. GameForm counts wait_ down once a frame, starting only when the clock
	/// reaches hour_ unless that is -1, and then runs AppData.GetDelayScript(delayId_) from line_
	/// with args_ (tab-separated) and argi_, rideChara_ being the event's character (save int 9).
	/// </summary>
	public class DelayEvent
	{
		public int delayId_;
		public int line_;
		public int wait_;
		public int hour_;
		public int rideChara_;
		public string args_;
		public int[] argi_;

		public DelayEvent(int delayId, int line, int wait, int hour, int rideChara, string args, int[] argi)
		{
			delayId_ = delayId;
			line_ = line;
			wait_ = wait;
			hour_ = hour;
			rideChara_ = rideChara;
			args_ = args;
			argi_ = argi;
		}

		/// <summary>
		/// Reads what Serialize writes.
		/// </summary>
		public DelayEvent(java.io.InputStream stream)
		{
			delayId_ = StreamUtil.ReadInt(stream);
			line_ = StreamUtil.ReadInt(stream);
			wait_ = StreamUtil.ReadInt(stream);
			hour_ = StreamUtil.ReadInt(stream);
			rideChara_ = StreamUtil.ReadInt(stream);
			args_ = StreamUtil.ReadString(stream);
			argi_ = null;
			int count = StreamUtil.ReadInt(stream);
			if(count >= 0)
			{
				argi_ = new int[count];
				for(int i=0;i<count;i++)
					argi_[i] = StreamUtil.ReadInt(stream);
			}
		}

		/// <summary>
		/// The ints delayId_, line_, wait_, hour_ and rideChara_, args_ as a string (null kept),
		/// then the count of argi_ (-1 for null) and its ints.
		/// </summary>
		public void Serialize(java.io.OutputStream os)
		{
			StreamUtil.WriteInt(os, delayId_);
			StreamUtil.WriteInt(os, line_);
			StreamUtil.WriteInt(os, wait_);
			StreamUtil.WriteInt(os, hour_);
			StreamUtil.WriteInt(os, rideChara_);
			StreamUtil.WriteString(os, args_);
			if(argi_ == null)
			{
				StreamUtil.WriteInt(os, -1);
				return;
			}
			StreamUtil.WriteInt(os, argi_.Length);
			for(int i=0;i<argi_.Length;i++)
				StreamUtil.WriteInt(os, argi_[i]);
		}
	}
}
