/*
 * Describes one announcement from the service and turns its numeric status into display text.
 * StrStatus calls GetStatus on every read and is left out of JSON, so it always follows the
 * current status value.
 */
using Newtonsoft.Json;
using System;

namespace CloudRenderWindows
{
    /// <summary>
    /// 通告类
    /// </summary>
    public class RenderLineResult
    {
        #region 属性
        /// <summary>
        /// 该link关联的id，0表示随机一个
        /// </summary>
        public int line_id { get; set; }

        /// <summary>
        /// 通告标题
        /// </summary>
        public string title { get; set; }

        /// <summary>
        /// 超链接
        /// </summary>
        public string extra_link { get; set; }

        /// <summary>
        ///  0正常 1删除
        /// </summary>
        public int status { get; set; }

        /// <summary>
        /// 是否显示
        /// </summary>
        public bool is_show { get; set; }

        /// <summary>
        /// 通告内容
        /// </summary>
        public string content { get; set; }
        [JsonIgnore]
        public string StrStatus { get => GetStatus(); }

        public string GetStatus()
        {
            int SetToStatus = this.status;
            // The match is done on text, so status 1 becomes "1" before it is compared with the
            // CRWConstString values in order, and the first equal constant decides the result.
            string data = SetToStatus.ToString();
            if (data.Equals(CRWConstString.number0))
            {
                return CRWConstString.IsUse;
            }
            else if (data.Equals(CRWConstString.number1))
            {
                return CRWConstString.differUseIsRender;
            }
            else if (data.Equals(CRWConstString.numberb9795dcaf49f4434902bf44b0c134759))
            {
                return CRWConstString.differUseIsBug;
            }
            else if (data.Equals(CRWConstString.c4ca4238a0b923820dcc509a6f75849b))
            {
                return CRWConstString.Warn;
            }
            else
            {
                // A status that equals none of the four constants gets the same text as the first
                // branch.
                return CRWConstString.IsUse;
            }
        }
        #endregion
    }
}
