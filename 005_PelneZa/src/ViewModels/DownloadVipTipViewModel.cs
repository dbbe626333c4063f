/*
 * Dialog view model with two commands, each submitting a choice under "vip_tips" through
 * CaliburnUtil.AddAndUpdate and closing the dialog only when that call returns true.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelneZa.Models;
using PelneZa.Utils;

namespace PelneZa.ViewModels
{
  public  class DownloadVipTipViewModel : Caliburn.Micro.Screen
  {
        RelayCommand vipCmd;
        RelayCommand superVipCmd;
        public DownloadVipTipViewModel()
        {
            // VipCmd sends SelectSvip "1" and SuperVipCmd sends "0"; the argument passed to the
            // command is ignored.
            vipCmd = new RelayCommand(async a=>await ExecCommand("1"));
            superVipCmd = new RelayCommand(async a => await ExecCommand("0"));
        }
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
        }

        public RelayCommand VipCmd => vipCmd;

        public RelayCommand SuperVipCmd => superVipCmd;

        async  Task ExecCommand(object a)
        {
            List<KeyValueModel<string, string>> parames = new List<KeyValueModel<string, string>>();
            parames.Add(new KeyValueModel<string, string> { Key = "SelectSvip", Value = a.ToString() });
            parames.Add(new KeyValueModel<string, string> { Key = "process", Value = "2" });
            // When AddAndUpdate returns false, the dialog stays open and no message is shown here.
            if (await CaliburnUtil.AddAndUpdate("vip_tips",parames))
            {
                CaliburnUtil.TryClose();
            }
        }
    }
}
