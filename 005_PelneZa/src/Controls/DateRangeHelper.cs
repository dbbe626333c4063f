/*
 * Holds a start and end date and reports changes through INotifyPropertyChanged. Each property
 * setter stores the new value, then passes event args naming that property to OnPropertyChanged.
 * The constructors that take a day, or a start and end, leave both fields at the default DateTime.
 */
using System;
using System.ComponentModel;

namespace PelneZa.Controls
{
    public sealed class DateRangeHelper : INotifyPropertyChanged
    {
        public DateRangeHelper() { }
        public DateRangeHelper(DateTime day)
        {

        }
        public DateRangeHelper(DateTime start, DateTime end)
        {

        }
        private DateTime start;

        public DateTime Start
        {
            get { return start; }
            set
            {
                start = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Start)));
            }
        }

        private DateTime end;

        public DateTime End
        {
            get { return end; }
            set
            {
                this.end = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(End)));
            }
        }
        /// <summary>
        /// Returns true for any argument, including null, without reading either range.
        /// </summary>
        internal bool Overlaps(DateRangeHelper a)
        {
            return true;
        }
        private void OnDateChanged(DateRangeEventArgs a)
        {

        }
        internal event EventHandler<DateRangeEventArgs> RangeChanged;
       
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(PropertyChangedEventArgs a)
        {

        }

        /// <summary>
        /// Returns its first argument; the second is not read.
        /// </summary>
        private static DateTime GetDate(DateTime a, DateTime b)
        {
            return a;
        }
    }
}
