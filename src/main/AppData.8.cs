using kairo.unity.io;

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

		/// <summary>Reads the system save from record 0 of store 0, or starts one from its defaults.</summary>
		public void LoadSystem()
		{
			byte[][] record = RecordStore.ReadRecord(0, 0);
			sysSave_ = record.Length > 0 ? new SaveData(record[0]) : new SaveData(32, 8, 16, 4, 0);
			if (sysSave_.bins[1] == null)
			{
				sysSave_.bins[1] = new byte[256];
			}
		}

		public void SaveSystem()
		{
			RecordStore store = RecordStore.OpenRecordStore(0);
			store.WriteRecord(0, new byte[][] { sysSave_.ToByteArray() });
			store.CloseRecordStore();
		}
	}
}
