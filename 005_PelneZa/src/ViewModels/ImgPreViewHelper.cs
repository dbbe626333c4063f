using PelneZa.Models;
using PelneZa.Views.ImagePanel;
using System.Collections.Generic;

namespace PelneZa.ViewModels
{
    /// <summary>
    /// 图片预览窗口
    /// </summary>
    public static class ImgPreViewHelper
    {
        public static void ShowImgWin(ResDto current, List<ResDto> images)
        {
            new ShowMaxImageView(current.LLID.ToString()).Show();
        }
    }
}
