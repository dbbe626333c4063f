using System;
using Caliburn.Micro;
using Newtonsoft.Json;
using PelneZa;
using SyviLix.Implements;


namespace SyviLix.ViewModels
{
	/// <summary>
	/// Handles account callbacks from the browser page and hands the payload to the sign-in
	/// service.
	/// </summary>
	public class WechatSigninScript
	{
		public ISigninService vm
		{
			get;
			set;
		}

		public WechatSigninScript(ISigninService viewModel)
		{
			vm = viewModel;
		}

		public void socialAccountCallback(string data)
		{
			// The literal "None" means no account data came back, so nothing happens.
			if (!(data == "None"))
			{
				RiddlerToken riddlerToken = null;
				try
				{
					riddlerToken = JsonConvert.DeserializeObject<RiddlerToken>(data);
				}
				catch (Exception)
				{
					// If the payload isn't plain JSON, it is decoded from Base64 and
					// parsed again; a second failure propagates to the caller.
					data = KuWebHelper.MyHelper.DecryptFromBase64(data);
					riddlerToken = JsonConvert.DeserializeObject<RiddlerToken>(data);
				}
				if (riddlerToken != null)
				{
					// The decoded text, not the parsed token, goes to the sign-in service.
					vm.SocialSignin(data);
				}
			}
		}
	}
}
