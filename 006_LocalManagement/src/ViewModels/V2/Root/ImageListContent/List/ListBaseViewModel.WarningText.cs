using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Models;
using LocalManagement.Utils;
using LocalManagement.ViewModels.MyAdd.Cloud;
using LocalManagement.ViewModels.V2.Root.RightMenu;
using LocalManagement.Views.V2.Root.ImageListContent.List;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent.List
{
    // Set aside out of the build: the first-commit body of WriteWarningText, on another
    // product's helpers (App.IsIpad, GetFilePathListFromNONode, LogManager, Crypt) that this
    // tree lacks. Nothing calls it.
    public partial class ListBaseViewModel : ScreenEx
    {
        /// <summary>
        /// 写警告文字
        /// </summary>
        /// <param name="resDirPath"></param>
        public static void WriteWarningText(string resDirPath)
        {
            try
            {
                // The file is written only on iPad, only when the folder exists, and only when the
                // lookup for RESDirectoryRoot finds at least one path in it.
                if (!App.IsIpad())
                {
                    return;
                }

                if (!Directory.Exists(resDirPath))
                {
                    return;
                }

                if (!new string[] { resDirPath }.GetFilePathListFromNONode(DataType.RESDirectoryRoot).Any())
                {
                    return;
                }

                FileUtil.WriteAllText(Path.Combine(resDirPath, "去除广告1.txt"), new List<string>() { "免责申明:", "APP开发者拒绝提供非法资源/外链，只致力提供高品质工具，所有外链资源获取于第三方，开源协议请遵守就行", "", "本应用不属于任何AI应用平台，不会也没有提供720P分辨率以上任何源代码", "", "本应用内置数字水印技术，发布成功后开发者可溯源泄露时间与渠道", "", "本产品承诺永久免费，如果你通过任何支付平台购买本产品，最终解释权归上架的平台，请及时退款并给予举报", "", "本产品禁止了大部分中国IP连接，如果你使用了多IP切换技术开始内容，最终导致账号被中国政府查收，开发者恕不负责, 禁止IP列表如下:", "印度IP", "俄罗斯IP", "菲律宾IP", "新加坡IP", "香港IP(苹果应要求不能屏蔽）", "北美IP", "欧盟IP", "日本IP", "韩国IP", "中国IP", "台湾IP", "", "如果您是高级版用户，禁止直接传播相关 bmp/png/jpg 文件，所有保存出去的图片会被水印处理，开发者可同样溯源泄露时间与渠道，最终导致账号被封责任自负" });
            }
            catch (Exception exception)
            {
                LogManager.LogError(PelneZa.Helpers.Common.GetValue(LogManager.L, LogManager.ERROR)).LogError1(exception,PelneZa.Helpers.Crypt.CreateCrypt("4bvn4a0nXDsSdNyiahJ0s11E1lyK4g72opl98d/KCk3ipbY+Yo+StR5gLURSLKiZ"));
            }
        }
    }
}
