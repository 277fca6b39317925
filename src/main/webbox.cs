/*
 * Wraps the native web view plugin so it can be placed in game coordinates; Create returns null
 * when the plugin reports failure.
 */
using native;
using kairo.unity.ui;
using surface;

namespace main
{
	public class WebBox
	{
		public WebBox()
		{
			WebBoxPlugin.Create();
		}

		public static WebBox Create()
		{
			bool old = WebBoxPlugin.Create();
			if(!old){
				return null;
			}else{
				return new WebBox();
			}
		}

		public void SetViewRect(int x, int y, int width, int height)
		{
			SetViewRect(null, x, y, width, height);
		}

		/// <summary>
		/// Adds the graphics origin, scales by the view's percent ratio and adds the view offset;
		/// +0.01f keeps exact products from rounding down. Example: x 100 at ratio 150 becomes view
		/// X + 150.
		/// </summary>
		public void SetViewRect(Graphics g, int x, int y, int width, int height)
		{
			if(g != null)
			{
				x += g.GetOriginX();
				y += g.GetOriginY();
			}
			GameView view = GameView.GetInstance();
			x = view.GetX() + (int)(x * view.GetScaleRatio() / 100f + 0.01f);
			y = view.GetY() + (int)(y * view.GetScaleRatio() / 100f + 0.01f);
			width = (int)(width * view.GetScaleRatio() / 100f + 0.01f);
			height = (int)(height * view.GetScaleRatio() / 100f + 0.01f);
			
			WebBoxPlugin.SetViewRect(x, y, width, height);
		}

		public void LoadUrl(string url)
		{
			WebBoxPlugin.LoadUrl(url);
		}

		public void Dispose()
		{
			WebBoxPlugin.Dispose();
		}

		public bool Visible()
		{
			return WebBoxPlugin.Visible();
		}

		public void SetVisible(bool visible)
		{
			WebBoxPlugin.SetVisible(visible);
		}

	} // class WebBox

} // namespace
