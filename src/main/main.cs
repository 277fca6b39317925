/*
 * Runs the app's lifecycle: the constructor registers the instance, and OnCreate sets up the
 * 240x280 viewport, shows the boot form and loads key and text label tables. OnUpdate drives the
 * form manager each frame at a target rate and times out a jingle that mutes sound channel 0. It
 * turns any escaping exception into an error dialog and, when a save is loaded, a trimmed error
 * log in the system save, ending the app once no form remains.
 */
using System;

using kairo.common.cfg;
using kairo.common.util;
using kairo.unity.form;
using kairo.unity.io;
using kairo.unity.ui;
using kairo.unity.util;

using analytics;
using form;
using game;
using java.lang;
using panel;
using surface;
// Main:
using native;
using kairo.unity.media;

namespace main
{
	public class Main : IApplication
	{
		public static SoundBase jingle_ = null;
		public static int jingleWait_ = 0;

		public Main()
		{
			Init(this);
		}

		public static Main GetInstance()
		{
			return (Main)GetCurrentApp();
		}

		protected override void OnCreate()
		{
			base.OnCreate();
			AppPlugin.Init(Language.Get(), Config.PRINT, Config.BASE64_PUBLIC_KEY);
			SetViewport(240, 280);
			AppData apdat = AppData.GetInstance();

			Canvas canvas = Canvas.GetInstance();
			canvas.SetBackground(Graphics.GetColorOfRGB(0x00,0x00,0x00));

			FormManager formManager = FormManager.GetInstance();

			canvas.SetDisplayCurrent(this);

			formManager.ChangeCurrentForm(apdat.frmBoot_);

			JarInflater jarInflater = null;
			try
			{
				string[] softKey, text;
				string[][] softKeyLabels, textLabels;
				// Both tables are tab-separated lines read from record 1, and a missing file only
				// skips its table. Any failure is logged only when Config.PRINT is set, and the
				// inflater is closed either way.
				jarInflater = new JarInflater(RecordStore.ReadRecord(1, 0));
				softKey = StringUtil.LoadStringArray(jarInflater, "softkey.txt");
				
				if(softKey != null)
				{
					softKeyLabels = new string[softKey.Length][];
					for(int i = 0; i < softKeyLabels.Length; i++)
					{
						softKeyLabels[i] = StringUtil.Split(softKey[i], "\t");
					}
					Language.SetSoftLabelTable(softKeyLabels);
				}
				
				text = StringUtil.LoadStringArray(jarInflater, "text.txt");
				if(text != null)
				{
					textLabels = new string[text.Length][];
					for(int i = 0; i < textLabels.Length; i++)
					{
						// Literal \n sequences in the text become real line breaks before
						// splitting.
						text[i] = StringUtil.Replace(text[i], "\\n", "\n");
						textLabels[i] = StringUtil.Split(text[i], "\t");
					}
					Language.SetTextTable(textLabels);
				}
			}catch(Exception ioe)
			{
				if(Config.PRINT)
				{
					Log.Info(ioe);
				}
			} finally {
				if(jarInflater != null)
				{
					jarInflater.Close();
				}
			}
		}

		protected override void OnUpdate()
		{
			AppData apdat = AppData.GetInstance();
			Canvas canvas = Canvas.GetInstance();
			FormManager formManager = FormManager.GetInstance();
			
			try
			{
				// The rate is reset to 20 every frame, so the debug overrides below last only
				// while their key is held.
				formManager.SetTargetFps(20);

				formManager.Execute();

				if(jingle_ != null)
				{
					// Once the jingle reports state 3 or 0, jingleWait_ counts frames down.
					// Because of the post-decrement, a wait of 20 restores the volume on the 21st
					// such frame.
					if(jingle_.GetState() == 3 || jingle_.GetState() == 0)
					{
						if(jingleWait_-- <= 0)
						{
							SetJingle(null);
						}
					}
				}

				if(Config.FPS_UNLIMITED)
				{
					formManager.SetTargetFps(120);
				}
				if(Config.DEBUG_FAST && canvas.CheckKeyState(16))
				{
					formManager.SetTargetFps(400);
				}
				if(Config.DEBUG_SLOW && canvas.CheckKeyState(1024))
				{
					formManager.SetTargetFps(2);
				}
				// Unity's frame rate follows the form manager's target, with vsync off so that
				// targetFrameRate takes effect.
				UnityEngine.QualitySettings.vSyncCount = 0;
				UnityEngine.Application.targetFrameRate = formManager.GetTargetFps();
			}catch(NotPermitException ne)
			{
				Dialog dialog = new Dialog(0, "確認");
				dialog.SetText(Language.LT("起動できません。")+"<br>"+ne.DisplayMessage);
				dialog.Show();
				formManager.RemoveAllForms();
				if(formManager.GetFormsNum() == 0)
				{
					Terminate();
				}
			}catch(Exception ne)
			{
				if(Config.PRINT)
				{
					Log.Info(ne);
				}

				// Without a loaded save, the error is only shown. With one, the exception and the
				// form stack are appended to sysSave_.strs[10], cut to its last 1024 characters,
				// and saved, ignoring any save failure.
				if(apdat.save_ == null)
				{
					bool spform = false;
					Dialog dialog = new Dialog(0, "ｴﾗｰ");
					dialog.SetText("エラーが発生しました。" + (Config.DEBUG ? "\n"+ne : ""));
					dialog.Show();
					// Holding key bit 2048 while the error appears replaces all forms with an
					// SpForm for the exception instead of just clearing them.
					if((canvas.GetKeypadState() & 2048) != 0)
					{
						spform = true;
					}

					if(spform)
					{
						formManager.RemoveAllForms();
						formManager.Push(new SpForm(ne));
					}else
					{
						formManager.RemoveAllForms();
					}
				}else
				{
					string forms = "";
					for(int i = 0; i < formManager.GetFormsNum(); i++)
					{
						forms += formManager.GetForm(i) + "\n";
					}
					apdat.sysSave_.strs[10] += ne.ToString() + ":" + forms;
					if(StringEx.Length(apdat.sysSave_.strs[10]) > 1024)
					{
						apdat.sysSave_.strs[10] = StringEx.SubstringJ(apdat.sysSave_.strs[10], StringEx.Length(apdat.sysSave_.strs[10]) - 1024);
					}
					try
					{
						apdat.SaveSystem();
					}catch(Exception)
					{
					}

					bool spform = false;

					Dialog dialog = new Dialog(0, "ｴﾗｰ");
					dialog.SetText("エラーが発生しました。" + (Config.DEBUG ? "\n"+ne : ""));
					dialog.Show();
					if((canvas.GetKeypadState() & 2048) != 0)
					{
						spform = true;
					}

					if(spform)
					{
						formManager.RemoveAllForms();
						formManager.Push(new SpForm(ne));
					}else
					{
						formManager.RemoveAllForms();
					}
				}

				// Formが完全に存在しなくなった場合はシステム終了。
				if(formManager.GetFormsNum() == 0)
				{
					Terminate();
				}
			}
		}

		protected override void OnDraw()
		{

			try{
				FormManager formManager = FormManager.GetInstance();
				formManager.OnDraw();
			}catch(System.Exception e)
			{
				Log.Info(e);
			}
		}

		protected override void OnResume()
		{
		}

		protected override void OnSuspend()
		{
			AnalyticsTracker.DispatchPageView();
		}

		protected override void OnDestroy()
		{
			
			AppPlugin.Finish();
		}

		/// <summary>
		/// Channel 0 volume is 0 while a jingle is set; clearing it restores sysSave_.ints[3] * 51,
		/// so a setting of 2 gives 102. wait is the number of frames OnUpdate waits after the
		/// jingle stops.
		/// </summary>
		public static void SetJingle(SoundBase sound, int wait = 20)
		{
			AppData apdat = AppData.GetInstance();
			SoundPlayer player = SoundPlayer.GetInstance();

			jingle_ = sound;
			jingleWait_ = wait;

			if(jingle_ == null)
			{
				player.SetVolume(0, apdat.sysSave_.ints[3] * 51);
			}else
			{
				player.SetVolume(0, 0);
			}
		}

		public static SoundBase GetJingle()
		{
			return jingle_;
		}

		public override FormManagerBase GetFormManager()
		{
			return FormManager.GetInstance();
		}
	} // class Main

} // namespace
