/*
 * Boots main.Main with Create and then one Frame per step, checking the texts that Graphics and
 * Canvas hold: the loading text, then the title, and the error path when a form's Update throws. A
 * further test checks that the web box is placed using the drawing origin in force when its
 * rectangle is set.
 */
using System;
using kairo.unity.form;
using kairo.unity.ui;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
	[Fact]
	public void TheStartShowsTheBootFormThenTheTitleWithItsSoftLabels()
	{
		main.Main app = new main.Main();
		app.Create();
		app.Frame();
		Assert.Contains("Now Loading...", Graphics.GetInstance().GetTexts());
		app.Frame();
		app.Frame();
		Assert.Contains("最初から", Graphics.GetInstance().GetTexts());
		Assert.Equal("戻る", Canvas.GetInstance().GetSoftLabelR());
	}

	private class Failing : FormBase
	{
		public Failing() : base(5) { }
		public override bool Update() { throw new InvalidOperationException("broken form"); }
	}

	[Fact]
	public void AnErrorInAFormShowsTheErrorDialogAndWithTheKeyHeldSpForm()
	{
		main.Main app = new main.Main();
		app.Create();
		form.FormManager forms = form.FormManager.GetInstance();
		forms.Push(new Failing());
		app.Frame();
		Assert.Contains(Dialog.shown_, d => d.StartsWith("ｴﾗｰ"));
		Assert.Equal(0, forms.GetFormsNum());
		Assert.True(app.terminated_);

		forms.Push(new Failing());
		// With key 2048 held on the next frame, the throwing form leaves an SpForm on top, and
		// that form's next frame shows the exception's message.
		Canvas.GetInstance().SetNextKeys(2048);
		app.Frame();
		Assert.IsType<form.SpForm>(forms.GetTopForm());
		app.Frame();
		Assert.Contains(Graphics.GetInstance().GetTexts(), t => t.Contains("broken form"));
	}
}

public class WebBoxTests
{
	[Fact]
	public void TheWebViewIsCreatedAndPlacedAtTheRectangleMovedByTheDrawingOrigin()
	{
		main.WebBox box = main.WebBox.Create();
		Graphics g = Graphics.GetInstance();
		g.SetOrigin(30, 40);
		// Origin (30, 40) plus (5, 6) gives the (35, 46) asserted below; resetting the origin
		// afterwards does not move the view.
		box.SetViewRect(g, 5, 6, 100, 50);
		g.SetOrigin(0, 0);
		box.SetVisible(true);

		Assert.Equal(new int[] { 35, 46, 100, 50 }, native.WebBoxPlugin.rect_);
		Assert.True(box.Visible());
	}
}
