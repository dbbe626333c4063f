using PelneZa;
using PelneZa.Enums;
using System;
using System.Threading.Tasks;

namespace FirstPage
{
    public static class ResourceHelper
    {
        /// <summary>
        /// Asks the local library module, through the shared service "ShowUpload", to open its
        /// upload page for the type.
        /// </summary>
        public static Task<Result> ShowUploadAsync(DataType type, LocalPageType pageType, object param, object extra)
        {
            return GlobalInfo.Service.InvokeAsync("ShowUpload", Tuple.Create(type, pageType, param, extra));
        }
    }
}
