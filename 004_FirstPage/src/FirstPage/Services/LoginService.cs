using PelneZa;
using System;

namespace FirstPage
{
    public class LoginService
    {
        /// <summary>
        /// Runs the action once the user is logged in; nothing runs when the login is refused.
        /// </summary>
        public Action<Action> AfterLogin { get; } = async action =>
        {
            if (await GlobalInfo.Tip.EnsureLogin())
                action();
        };
    }
}
