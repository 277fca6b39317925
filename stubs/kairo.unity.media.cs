// Sound stand-in (kairo.unity.media): there is no sound device here, so nothing plays; volumes are kept.
namespace kairo.unity.media
{
	public class SoundBase
	{
		/// <summary>0 stopped, as a sound that has finished playing.</summary>
		public int GetState() { return 0; }
	}

	public class SoundPlayer
	{
		private static SoundPlayer instance_;
		private readonly int[] volumes_ = new int[8];

		public static SoundPlayer GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new SoundPlayer();
			}
			return instance_;
		}

		public void SetVolume(int channel, int volume) { volumes_[channel] = volume; }
		public int GetVolume(int channel) { return volumes_[channel]; }
	}
}
