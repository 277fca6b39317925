using kairo.unity.io;
using kairo.unity.media;

namespace main
{
	public partial class AppData
	{
		private static AppData instance_;

		/// <summary>The form shown first, while the program loads.</summary>
		public form.BootForm frmBoot_;
		/// <summary>The game being played; null until one is started or loaded.</summary>
		public SaveData save_;
		/// <summary>What outlives a game: config values, slot summaries, high scores, the error log.</summary>
		public SaveData sysSave_;

		public static AppData GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new AppData();
				apdat_ = instance_;
				instance_.Init();
			}
			return instance_;
		}

		private void Init()
		{
			canvas_ = kairo.unity.ui.Canvas.GetInstance();
			frmBoot_ = new form.BootForm();
			LoadSystem();
		}

		/// <summary>The BGM and SE settings (sysSave_.ints[3] and [4], 0 to 5 in the config window)
		/// a new system save starts with.</summary>
		private const int DEFAULT_VOLUME = 3;

		/// <summary>Reads the system save from record 0 of store 0, or starts one from its defaults,
		/// and gives the sound player its volumes: the setting times 51, as the config window does.</summary>
		public void LoadSystem()
		{
			byte[][] record = RecordStore.ReadRecord(0, 0);
			if (record.Length > 0)
			{
				sysSave_ = new SaveData(record[0]);
			}
			else
			{
				sysSave_ = new SaveData(32, 8, 16, 4, 0);
				sysSave_.ints[3] = DEFAULT_VOLUME;
				sysSave_.ints[4] = DEFAULT_VOLUME;
			}
			if (sysSave_.bins[1] == null)
			{
				sysSave_.bins[1] = new byte[256];
			}
			SoundPlayer player = SoundPlayer.GetInstance();
			player.SetVolume(0, sysSave_.ints[3] * 51);
			player.SetVolume(1, sysSave_.ints[4] * 51);
		}

		public void SaveSystem()
		{
			RecordStore store = RecordStore.OpenRecordStore(0);
			store.WriteRecord(0, new byte[][] { sysSave_.ToByteArray() });
			store.CloseRecordStore();
		}
	}
}
