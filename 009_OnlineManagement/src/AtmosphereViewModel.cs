/*
 * Drives a multi-select filter of lighting atmospheres for an online resource search. Opening the
 * popup fetches the atmosphere list once and keeps it for later opens. Selecting builds a
 * comma-joined label and ID code from every checked item, writes the code into the image panel's
 * shared search condition and reruns the search. Both clear methods uncheck everything and reset
 * the label and condition, but only UIClearSelect searches again.
 */
using PelneZa;
using PelneZa.Models;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;

namespace OnlineManagement
{
    public class AtmosphereViewModel : Caliburn.Micro.Screen
    {
        PelneZa.DataType _dataType;
        NewOnlineResViewModel _newOnlineResVM;

        public AtmosphereViewModel(PelneZa.DataType dataType,NewOnlineResViewModel newOnlineResVM)
        {
            _dataType = dataType;
            _newOnlineResVM = newOnlineResVM;
            // Starts with the default label shown when nothing is checked; both clear paths and an
            // empty selection restore it.
            _atmosphereStr = "环境";
        }
        public async void ShowPopup()
        {
            Debug.WriteLine(nameof(ShowPopup));
            IsOpen = true;
            // A loaded list keeps its check states, so reopening skips the download.
            if (AtmosphereList != null)
            {
                return;
            }
            var info =await LykApi.GetDownloadApi().GetLigthtStyle();
            // No answer (no server) leaves the list null, so the next open tries again.
            if (info == null)
            {
                return;
            }
            AtmosphereList =new ObservableCollection<LightStyleResult>(info.atmosphere_list);
        }
        public async void SelectAtmosphere(PelneZa.Models.LightStyleResult atmosphereInfo)
        {
            Debug.WriteLine(nameof(SelectAtmosphere));
            string code = "";
            // The argument is not read; the result comes from all checked items. Example: checked
            // Name A, ID 1 and Name B, ID 3 give label "A,B" and code "1,3".
            if(AtmosphereList.Any(o=>o.IsCheck))
            {
                AtmosphereStr = string.Join(",",AtmosphereList.Where(o=>o.IsCheck).Select(o=>o.Name));
                code = string.Join(",",AtmosphereList.Where(o=>o.IsCheck).Select(o=>o.ID));
            }
            else
            {
                AtmosphereStr = "环境";
            }
            // With nothing checked the code stays empty, which drops the atmosphere filter before
            // searching.
            _newOnlineResVM.ImagePanelVm.SearchCondition.light_atmosphere = code;
            await _newOnlineResVM.ImagePanelVm.SearchAsync(null);
        }
        public void ClearSelect()
        {
            Debug.WriteLine(nameof(ClearSelect));
            // The list stays null until the first successful download, so there is nothing to
            // uncheck.
            if(AtmosphereList==null)
            {
                return;
            }
            AtmosphereList.ForEachEx(o=>o.IsCheck=false);
            AtmosphereStr = "环境";
            // This resets the condition without running a search.
            _newOnlineResVM.ImagePanelVm.SearchCondition.light_atmosphere = "";
        }
        public async void UIClearSelect()
        {
            AtmosphereList.ForEachEx(o=>o.IsCheck=false);
            AtmosphereStr = "环境";
            _newOnlineResVM.ImagePanelVm.SearchCondition.light_atmosphere = "";
            await _newOnlineResVM.ImagePanelVm.SearchAsync(null);
        }

        string _atmosphereStr;
        public string AtmosphereStr
        {
            get { return _atmosphereStr; }
            set
            {
                // Notifies only when the value actually changes, like the other two properties.
                if (_atmosphereStr != value)
                {
                    _atmosphereStr = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(AtmosphereStr)));
                }
            }
        }

        ObservableCollection<PelneZa.Models.LightStyleResult> _atmosphereList;
        public ObservableCollection<PelneZa.Models.LightStyleResult> AtmosphereList
        {
            get { return _atmosphereList; }
            set
            {
                if (_atmosphereList == value) return;
                _atmosphereList = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(AtmosphereList)));
            }
        }

        private bool isOpen = false;

        public bool IsOpen
        {
            get { return isOpen; }
            set 
            {
                if (isOpen == value) return;
                isOpen = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsOpen)));
            }
        }

    }

}
