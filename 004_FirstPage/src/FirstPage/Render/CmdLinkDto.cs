/*
 * Serializable data holder for a command: its type, finish status, content, received reply and
 * on/off value, with no logic of its own.
 */
using System;

namespace FirstPage.Render
{
    /// <summary>
    /// Cmd命令
    /// </summary>
    [Serializable]
    public class CmdLinkDto
    {

        public string CmdType
        {
            get;
            set;
        }



        /// <summary>
        /// Plain int with no range checks in this class.
        /// </summary>
        public int CmdFinishStatus
        {
            get;
            set;
        }


        public string Content
        {
            get; set;
        }

        /// <summary>
        /// 用于接收回来的信息
        /// </summary>
        public string ReceiveMsg
        {
            get;
            set;
        }

        /// <summary>
        /// 1.关机；2.开机;
        /// </summary>
        public string OpenLyk
        {
            // Stored as a string, not a number.
            get; set;
        }


    }
}
