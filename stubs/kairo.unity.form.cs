// Stand-in for the framework's application and form classes (kairo.unity.form): the app life cycle
// that Unity drives, and the form stack the game's screens and windows live on. Touches the host
// taps reach the top form just before its update (see surface.GameView).
using System;
using System.Collections.Generic;
using kairo.unity.ui;

namespace kairo.unity.form
{
	public delegate void OnFinishMethod(object result);

	/// <summary>The application: the host creates it and calls its life cycle each frame.</summary>
	public abstract class IApplication
	{
		private static IApplication current_;
		public bool terminated_;
		public int viewWidth_ = 240, viewHeight_ = 240;

		public static void Init(IApplication app) { current_ = app; }
		public static IApplication GetCurrentApp() { return current_; }
		public void SetViewport(int width, int height) { viewWidth_ = width; viewHeight_ = height; }
		public void Terminate() { terminated_ = true; }

		/// <summary>The screen's orientation: 1 portrait (the view is at least as high as wide), 2 landscape.</summary>
		public int GetOrientation() { return viewHeight_ >= viewWidth_ ? 1 : 2; }
		/// <summary>The host's screen does not turn, so there is no orientation to go back to.</summary>
		public void ResetOrientation() { }

		protected virtual void OnCreate() { }
		protected virtual void OnUpdate() { }
		protected virtual void OnDraw() { }
		protected virtual void OnResume() { }
		protected virtual void OnSuspend() { }
		protected virtual void OnDestroy() { }
		public abstract FormManagerBase GetFormManager();

		// What the host calls, in place of the engine's player loop.
		public void Create() { OnCreate(); }
		public void Frame()
		{
			Canvas.GetInstance().BeginFrame();
			OnUpdate();
			Graphics.GetInstance().BeginFrame();
			surface.GameView.GetInstance().BeginFrame();
			OnDraw();
		}
		public void Destroy() { OnDestroy(); }
	}

	/// <summary>A screen or window. Only the top form of the stack is updated; all are drawn.</summary>
	public class FormBase
	{
		private int id_;

		public FormBase(int id) { id_ = id; }
		public int GetId() { return id_; }
		public virtual bool Init() { return true; }
		/// <summary>One frame of the form; false ends the form.</summary>
		public virtual bool Update() { return true; }
		public virtual void Draw(Graphics g) { }
		public virtual bool Resume() { return true; }
		public virtual bool Finish() { return true; }
		public virtual bool OnTouchEvent(TouchEvent e) { return false; }
		public virtual int GetTouchValue(int type, int index) { return 0; }
		public virtual void SetTouchValue(int type, int value) { }
	}

	/// <summary>The form stack: index 0 is the base form, the last one is on top.</summary>
	public class FormManagerBase
	{
		protected List<FormBase> forms_ = new List<FormBase>();
		private int targetFps_ = 20;
		private bool pause_;

		public void ChangeCurrentForm(FormBase form)
		{
			RemoveAllForms();
			Push(form);
		}

		public bool Push(FormBase form)
		{
			return Push(GetTopForm(), form);
		}

		/// <summary>Puts the form just above parent (on top when parent is not on the stack).</summary>
		public bool Push(FormBase parent, FormBase form)
		{
			int index = forms_.IndexOf(parent);
			forms_.Insert(index >= 0 ? index + 1 : forms_.Count, form);
			form.Init();
			return true;
		}

		/// <summary>Removes the top form and resumes the one below it.</summary>
		public FormBase Pop()
		{
			if (forms_.Count == 0)
			{
				return null;
			}
			FormBase top = forms_[forms_.Count - 1];
			forms_.RemoveAt(forms_.Count - 1);
			top.Finish();
			if (forms_.Count > 0)
			{
				forms_[forms_.Count - 1].Resume();
			}
			return top;
		}

		/// <summary>Removes the form wherever it is; the one below resumes when it was on top.</summary>
		public bool Pop(FormBase form)
		{
			if (form == GetTopForm())
			{
				return Pop() != null;
			}
			if (!forms_.Remove(form))
			{
				return false;
			}
			form.Finish();
			return true;
		}

		public void RemoveAllForms()
		{
			while (forms_.Count > 0)
			{
				Pop();
			}
		}

		public int GetFormsNum() { return forms_.Count; }
		public FormBase GetForm(int index) { return index >= 0 && index < forms_.Count ? forms_[index] : null; }
		public int GetFormIndex(FormBase form) { return forms_.IndexOf(form); }
		public FormBase GetTopForm() { return GetForm(forms_.Count - 1); }
		public FormBase GetCurrentForm() { return GetTopForm(); }
		public void SetTargetFps(int fps) { targetFps_ = fps; }
		public int GetTargetFps() { return targetFps_; }
		public int GetFps() { return targetFps_; }
		public bool IsPause() { return pause_; }

		/// <summary>Gives the top form the touches since the last frame and updates it; a form whose
		/// update answers false is popped.</summary>
		public void Execute()
		{
			surface.GameView.GetInstance().DeliverTouches(GetTopForm());
			FormBase top = GetTopForm();
			if (top != null && !top.Update() && GetTopForm() == top)
			{
				Pop();
			}
		}

		/// <summary>Each form owns the touch areas it registers while drawn.</summary>
		public void DrawAllForms(Graphics g)
		{
			try
			{
				foreach (FormBase form in forms_.ToArray())
				{
					surface.GameView.drawingForm_ = form;
					form.Draw(g);
				}
			}
			finally
			{
				surface.GameView.drawingForm_ = null;
			}
		}

		public void OnDraw()
		{
			DrawAllForms(Graphics.GetInstance());
		}
	}
}
