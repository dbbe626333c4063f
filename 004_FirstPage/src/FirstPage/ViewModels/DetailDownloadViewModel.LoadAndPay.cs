/*
 * Loads a local folder's contents into the view model's lists and opens a payment dialog for the
 * current resource. LoadData stops early when FilePaht is missing; otherwise it rebuilds
 * MaxVersionsModel and appends directories, then files, to FileItems. PayBuy wraps LLID and
 * ResType in a one-item list and passes it to ChargeDownloadViewModel with a price and dialog
 * size.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Controls;
using Caliburn.Micro;
using PelneZa;
using PelneZa.Enums;
using PelneZa.Model;
using PelneZa.Models;
using PelneZa.Utils;
using PelneZa.ViewModels;
using FirstPage.Model;

namespace FirstPage.ViewModels
{
    public partial class DetailDownloadViewModel : Screen
    {
        private async Task LoadData()
        {
            List<string> filenames = new List<string>();
            // A missing folder returns before MaxVersionsModel is cleared, so both lists keep
            // their earlier contents.
            if (!Directory.Exists(FilePaht))
            {
                return;
            }

            MaxVersionsModel.Clear();
            foreach (var x in PelneZa.Utils.BaseInfo.SortVersions)
            {
                // Each entry's display text is Item1 converted to a string.
                MaxVersionsModel.Add(new CommonModel(x.Item1, "" + x.Item1, true, true, x.Item2));
            }

            List<string> directories = new List<string>();
            directories.AddRange(Directory.GetDirectories(FilePaht));
            filenames.AddRange(Directory.GetFiles(FilePaht));

            // Directories go in before files, so folders come first in FileItems.
            foreach (var directory in directories)
            {
                var directoryItemModel = GetFileInfo(directory);
                FileItems.Add(directoryItemModel);
            }

            foreach (var file in filenames)
            {
                var fileItemModel = GetFileInfo(file);
                FileItems.Add(fileItemModel);
            }
        }
        public async void PayBuy()
        {
            var ls = new List<ResDto>();
            var resDto = new ResDto();
            resDto.LLID = LLID;
            resDto.ResType = ResType;
            ls.Add(resDto);
            // The price stays 1 when no pay type is selected.
            int price = 1;
            if (CurrentPayType != null)
            {
                price = CurrentPayType.Value;
            }

            int width = 530;
            // The dialog is widened from 530 to 783 only for mobile without scan.
            if (NotEnoughtMoneyDownload.IsMobile && !NotEnoughtMoneyDownload.IsScan)
            {
                width = 783;
            }

            var parameters = new Dictionary<string, object>();
            parameters.Add("width", width);
            parameters.Add("height", 406);
            parameters.Add("medId", "liuyunku");
            parameters.Add("color", "#384353");
            parameters.Add("hideBackAndClose", true);
            // PayBuy is async void, so callers cannot await it or catch its exceptions.
            await new WindowManager().ShowDialogAsync(new ChargeDownloadViewModel(ls,price,DownSourceEnum.PC,DownWayEnum.DirectPath, DownChannelEnum.LiuYunKu), null, parameters);
        }
    }
}
