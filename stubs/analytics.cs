// Analytics stand-in (namespace analytics): nothing is sent.
namespace analytics
{
	public static class AnalyticsTracker
	{
		public static void DispatchPageView() { }
	}
}
