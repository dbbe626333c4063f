using PelneZa;
using PelneZa.Enums;
using System;
using System.Threading.Tasks;

namespace FirstPage
{
    public static class ResourceHelper
    {
        /// <summary>
        /// Asks the client, through the shared service "ShowUpload", to open the upload page for
        /// the type; no module in this tree serves it yet, so the call finds no host.
        /// </summary>
        public static Task<Result> ShowUploadAsync(DataType type, LocalPageType pageType, object param, object extra)
        {
            return GlobalInfo.Service.InvokeAsync("ShowUpload", Tuple.Create(type, pageType, param, extra));
        }
    }
}
