/*
 * Loads a user's log records for display: when the view loads, the screen calls
 * TcpHttpService.UserLogsAsync with type 1, deserializes the returned JSON data and adds each
 * entry to the bound collection. TotalPage is taken from the same response, and Record maps each
 * JSON entry, turning its add_time value into a DateTime.
 */
using Caliburn.Micro;
using PelneZa;
using PelneZa.Extensions;
using PelneZa.Models;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;

namespace SyviLix.ViewModels.Lottery
{
    public class RecordsViewModel : Screen
    {
        #region Binding

        public bool PreviousEnabled { get; set; } = true;
        public bool NextEnabled { get; set; } = true;

        public int CurrentPage { get; set; }
        public int TotalPage { get; set; }
        public ObservableCollection<Record> RecordCollections { get; set; }
        #endregion

        public RecordsViewModel()
        {
            DisplayName = "下注记录";
        }

        protected override void OnViewLoaded(object view)
        {
            Loaded();
        }

        /// <summary>
        /// async void lets OnViewLoaded start the request without awaiting it, and the collection
        /// is replaced on each call, so records from an earlier load are discarded.
        /// </summary>
        private async void Loaded()
        {
            RecordCollections = new ObservableCollection<Record>();

            var para = new { type = 1 };
            var webResult = await TcpHttpService.UserLogsAsync(para);

            // Only an OK code is parsed, so any other code leaves the collection empty and
            // TotalPage unchanged.
            if (webResult.Code == (int)ErrorCode.OK)
            {
                //JSON解析
                var result = JsonConvert.DeserializeObject<JsonRootObject>(webResult.Data);
                TotalPage = result.total;
                var records = result.record;
                // A missing record list is skipped and leaves the collection empty.
                if (records != null)
                {
                    records.ForEach(number =>
                    {
                        RecordCollections.Add(number);
                    });
                }
            }
        }

        /// <summary>
        /// 上一页
        /// </summary>
        public void Previous()
        {

        }

        public void Next()
        {

        }

        private void Operation()
        {


        }
    }

    public class Record
    {
        [JsonProperty("log_id")]
        public int Id { get; set; }

        [JsonProperty("log_content")]
        public string Content { get; set; }

        public int add_time { get; set; }

        public DateTime Time
        {
            get
            {
                // Scaling by 1000L uses long arithmetic, so an add_time of 3,000,000 becomes
                // 3,000,000,000 without overflowing int.
                var time = DateTimeExtensions.LongTimestampToDateTime(add_time * 1000L);

                return time;
            }
        }
    }
}
