using System.Runtime.Serialization;

namespace CloudRenderWindows.Transfer
{
    /// <summary>
    /// Error body of a US3 (UFile) reply: {"RetCode":..,"ErrMsg":".."}, read by UFileErrorSerializer.
    /// </summary>
    [DataContract]
    public class UFileError
    {
        [DataMember]
        public int RetCode { get; set; }

        [DataMember]
        public string ErrMsg { get; set; }

        public int GetRetCode()
        {
            return RetCode;
        }

        public string GetErrMsg()
        {
            return ErrMsg;
        }
    }
}
