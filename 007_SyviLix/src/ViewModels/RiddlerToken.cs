/*
 * Holds one token string, set by the constructor and writable afterwards.
 */
namespace SyviLix.ViewModels
{
	public class RiddlerToken
	{
		public RiddlerToken(string token)
		{
			Token = token;
		}

		public string Token
		{
			get;
			set;
		}
	}
}
