// Sound stand-in (kairo.unity.media): there is no sound device here, so nothing plays (a sound is
// always stopped, as one that has finished); volumes are kept.
namespace kairo.unity.media
{
	public class SoundBase
	{
		/// <summary>0 stopped, as a sound that has finished playing.</summary>
		public int GetState() { return 0; }
		public void Stop() { }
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

		/// <summary>No device to play on: the sound stays stopped.</summary>
		public void Play(SoundBase sound) { }
		public void SetVolume(int channel, int volume) { volumes_[channel] = volume; }
		public int GetVolume(int channel) { return volumes_[channel]; }
	}
}
