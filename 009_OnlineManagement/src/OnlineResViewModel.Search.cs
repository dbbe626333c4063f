/*
 * Search clears the default detail strings and sets IsOpen to false, passes the current search
 * text to the image panel with an empty GIF path, updates the model count label, and then awaits
 * the image panel refresh; ValChangeText fetches suggestion strings for the same search text and
 * replaces the suggestion list.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using PelneZa;
using PelneZa.Models;
using PelneZa.Utils;
using OnlineManagement.Models;
using OnlineManagement.ViewModels;

namespace OnlineManagement
{
    public partial class OnlineResViewModel:Screen,IApp,IHandle<Result<object>>
    {
        /// <summary>
        /// Being async void, this returns to its caller at the first incomplete await, and callers
        /// cannot await it or catch its exceptions.
        /// </summary>
        public async void Search()
        {
            IsOpen = false;
            DefaultCost = string.Empty;
            DefaultFileInfo = string.Empty;
            DefaultLight2StyleInfo = string.Empty;
            DefaultLightStyleInfo = string.Empty;
            DefaultLight3StyleInfo = string.Empty;
            DefaultStyleInfo = string.Empty;
            ImagePanelVm.WebpUIElement.SearchText = StrSearch;
            ImagePanelVm.WebpUIElement.GIFPath = "";
            McVm.ClassTxtInfo = $"模型: {CurrentResDtoLst.Count} 个";

            // Only model, texture and picture types switch to the image search panel; for other
            // types both visibilities keep whatever values they already had.
            if (this.dataTypeTag == DataType.Model || this.dataTypeTag == DataType.Texture || this.dataTypeTag == DataType.Picture)
            {
                this.VisImageSearch = Visibility.Visible;
                this.VisImageInfo = Visibility.Collapsed;
            }

            await ImagePanelVm.RefreshAsync(null);
        }

        public async Task ValChangeText()
        {
            var lst = await MgrEnt.Instance.GetSearchInfo(StrSearch);
            // Each call assigns a new collection built from the fetched list rather than refilling
            // the existing one.
            SearchInfoLst=new ObservableCollection<string>(lst);
        }
    }
}
