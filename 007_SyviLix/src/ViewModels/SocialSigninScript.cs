using System;
using Caliburn.Micro;
using Newtonsoft.Json;
using PelneZa;
using SyviLix.Implements;
using System.Text;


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
					RiddlerToken riddlerToken = JsonConvert.DeserializeObject<RiddlerToken>(data);
				}
				catch (Exception)
				{
					// A payload that fails JSON parsing is decoded from Base64 and parsed
					// once more; a second failure is not caught.
					data = Encoding.UTF8.GetString(Convert.FromBase64String(data));
					RiddlerToken riddlerToken2 = JsonConvert.DeserializeObject<RiddlerToken>(data);
				}
				// The parsed callback signs in.
				IoC.Get<ISigninService>().SocialSignin(data);
			}
		}
	}
}
