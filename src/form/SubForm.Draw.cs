/*
 * Draws the sub form at an origin taken from its stored position. When either game dimension
 * exceeds 240, the origin shifts by rules that depend on the base form's id and this form's type.
 * The drawing runs through _draw inside a GL render pass that the finally block always closes.
 */
namespace form {
public partial class SubForm : MyFormBase {
	public override void Draw(kairo.unity.ui.Graphics g) {
		base.Draw(g);
		if (type_ == TYPE_MAIN_MENU || submenuParent_ != null) {
			UpdateMenuLayout();
		}
		int drawX = x_;
		int drawY = y_;
		if (formMan_.GetForm(0) == apdat_.frmGame_) {
			drawY += configData_[type_][2];
		}
		if (view_.GetGameWidth() > 240 || view_.GetGameHeight() > 240) {
			kairo.unity.form.FormBase baseForm = formMan_.GetForm(0);
			int baseId = baseForm.GetId();
			bool keepPosition = baseId == 2 && IsMenu() && type_ != TYPE_COMMAND_MENU;
			if (!keepPosition) {
				if (baseId == 1 && type_ == TYPE_SAVE_MENU) {
					drawX += (view_.GetGameWidth() - 240) / 2;
					if (view_.GetGameHeight() > 240) {
						// For example, a height of 290 adds 40 - 20 = 20, and any height of 310 or
						// more adds the full 40.
						drawY += 40 - main.AppData.Clamp(310 - view_.GetGameHeight(), 0, 40);
					}
				} else if (baseId == 1 && view_.GetGameHeight() > 240) {
					drawY += 40;
				} else if (type_ == TYPE_CONFIG) {
					drawX += (view_.GetGameWidth() - 240) / 2;
					drawY += (view_.GetGameHeight() - 240) / 2;
					if (drawY + 213 >= view_.GetGameHeight()) {
						// This replaces the whole computed Y, including y_ and any earlier offset.
						drawY = (view_.GetGameHeight() - 216) / 2;
					}
				} else {
					drawX += (view_.GetGameWidth() - 240) / 2;
					drawY += (view_.GetGameHeight() - 240) / 2;
				}
			}
		}
		g.BeginGLRender(true);
		g.SetSharpnessEnable(true, 1, 48, 48);
		g.SetOrigin(drawX, drawY);
		try {
			_draw(g);
		} finally {
			g.SetOrigin(0, 0);
			g.SetSharpnessEnable(false);
			g.EndGLRender(false);
			// Touch components are cleared only when touchInvalidTime_ is set and less than 500 ms
			// have passed since it.
			if (touchInvalidTime_ != 0L && java.lang.JSystem.CurrentTimeMillis() - touchInvalidTime_ < 500L) {
				surface.GameView.GetInstance().ClearTouchComponent();
			}
		}
	}
} }
