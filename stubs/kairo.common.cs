// Replacement for the framework's start-up refusal (kairo.common.util.NotPermitException).
namespace kairo.common.util
{
	public class NotPermitException : System.Exception
	{
		public string DisplayMessage { get { return Message; } }
	}
}
