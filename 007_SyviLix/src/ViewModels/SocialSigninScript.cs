using System;
using Caliburn.Micro;
using PelneZa;


namespace SyviLix.ViewModels
{
	public class SocialSigninScript : BrowserViewScriptBase
	{
		public Screen Parent
		{
			get;
			set;
		}

		public SocialSigninScript(Screen parent)
		{
			Parent = parent;
		}

		public void socialAccountCallback(string data)
		{
			// A "None" payload is ignored.
			if (!(data == "None"))
			{
				try
				{
					RiddlerToken riddlerToken = Json.Deserialize<RiddlerToken>(data);
				}
				catch (Exception)
				{
					// A payload that fails JSON parsing is decoded with Base64.request and parsed
					// once more; a second failure is not caught.
					data = Base64.request(data);
					RiddlerToken riddlerToken2 = Json.Deserialize<RiddlerToken>(data);
				}
			}
		}
	}
}
