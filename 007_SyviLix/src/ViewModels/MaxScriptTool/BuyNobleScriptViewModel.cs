/*
 * Builds a window view model that carries a title and a multi-line description and opens it
 * through the shared window manager. The static Show method is the entry point: it creates the
 * instance, fills both properties, then awaits the window opening. Each setter raises a change
 * notification so bound views refresh.
 */
using PelneZa;
using System;
using Caliburn.Micro;

namespace SyviLix.ViewModels.MaxScriptTool
{

    public class BuyNobleScriptViewModel : ScreenEx
    {
        public BuyNobleScriptViewModel(string name)
        {

        }

        private string name;

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                NotifyOfPropertyChange(() => Name);
            }
        }

        private string description;

        public string Description
        {
            get { return description; }
            set
            {
                description = value;
                NotifyOfPropertyChange(() => Description);
            }
        }

        public void BuyNoble()
        {
        }

        public void BuySuperVip()
        {
        }

        public static async void Show(string name)
        {
            BuyNobleScriptViewModel vm = new BuyNobleScriptViewModel(name);
            vm.Name = "开通贵族";
            vm.Description = "什么是贵族？\r\n 盔甲、马匹、头冠的华丽外表，\r\n 是声音在彰显他们的身份，\r\n 充满财富与才智的宣誓，\r\n 成为他们华丽的篇章。\r\n";

            // Show is async void, so callers cannot await the window opening.
            await GlobalInfo.WindowManager.ShowWindowAsync(vm);

        }


    }
}
