/*
 * Routed event argument types that report a selection change, carrying either a single old and new
 * date or old and new collections of dates.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace PelneZa.Controls
{
    public class SelectedDateChangedEventArgs : RoutedEventArgs
    {
        public DateTime NewDate
        {
            get;
            set;
        }

        public DateTime OldDate
        {
            get;
            set;
        }
    }

    public class SelectedDatesChangedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Both collections stay null unless whoever raises the event assigns them.
        /// </summary>
        public ObservableCollection<DateTime> NewDates
        {
            get;
            set;
        }

        public ObservableCollection<DateTime> OldDates
        {
            get;
            set;
        }
    }
}
