/*
 * Carries the outcome of a save step as two independent boolean flags, Result and Continue, each a
 * plain get/set pair.
 */
namespace DownloadManagement.BlockHelper
{
    public class SaveFileResult
    {
        private bool _result;

        /// <summary>
        /// 结果
        /// </summary>
        public bool Result
        {
            get
            {
                return _result;
            }
            set
            {
                _result = value;
            }
        }

        /// <summary>
        /// Starts false until set; this class gives it no meaning beyond storing the value.
        /// </summary>
        private bool _continue;
        /// <summary>
        /// 是否中断遍历(契合某种需求)
        /// </summary>
        public bool Continue
        {
            get
            {
                return _continue;
            }
            set
            {
                _continue = value;
            }
        }
    }
}
