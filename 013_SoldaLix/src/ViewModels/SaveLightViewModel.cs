/*
 * Saves a light-case resource from a dialog window: the SaveLight command runs a chain of checks
 * (login, image, name, category, selection), writes the scene into a resource folder, optionally
 * prunes that folder, records the resource in the database and closes the window. InitLightData
 * fills the dropdown lists whose selections the save reads. The inClick flag, set at the start of
 * OnSaveLight and cleared in its finally block, stops a second click from starting a parallel save
 * while the first is awaiting.
 */
using SoldaLix.Enums;
using SoldaLix.Models;
using SoldaLix.Utils;
using SoldaLix.Views;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace SoldaLix.ViewModels
{
    public class SaveLightViewModel : SaveModelViewModel
    {
        /// <summary>
        /// Set while a save runs and reset in finally, so a save that fails or returns early still
        /// allows the next click.
        /// </summary>
        private bool inClick = false;

        public SaveLightViewModel()
        {
            DataType = DataType.LightCase;
            SaveLight = new RelayCommand(OnSaveLight);
        }

        /// <summary>
        /// 获取需要初始化的数据
        /// </summary>
        public void InitLightData()
        {
            // InitFilterStyles is the place in this class that sets SelFilterStyle, whose Id
            // OnSaveLight writes into the saved record.
            GetMaxExportVersionList();
            InitFilterStyles();
            GetMaxSelectionRenderer();
            GetCopyList();
        }



        private RelayCommand saveLight;

        /// <summary>
        /// 保存光影
        /// </summary>
        public RelayCommand SaveLight
        {
            get => saveLight;
            private set
            {
                saveLight = value;
            }
        }

        /// <summary>
        /// 保存光影
        /// </summary>
        /// <param name="c"></param>
        async void OnSaveLight(object c)
        {
            // The command parameter must be the owning window so it can be closed on success; any
            // other argument makes the click do nothing.
            System.Windows.Window w = c as System.Windows.Window;
            if (w == null)
            {
                return;
            }
            // Checked before the try, so an ignored repeat click never reaches the finally block
            // and cannot clear the running save's flag.
            if (inClick) return;

            try
            {
                inClick = true;//按钮防止多次点击

                // A zero handle stops the save; a non-zero handle is passed on to SaveResInfoToDb.
                IntPtr hwnd = await LiuYunKuUtil.IsLogin();
                if (hwnd == IntPtr.Zero)
                {
                    return;
                }

                if (string.IsNullOrEmpty(ImageUrl))
                {
                    MainMessageBox.ShowDialog("NOT_FIND_IMAGE_TIP".Tran(), "TIP".Tran());
                    return;
                }

                if (string.IsNullOrEmpty(ModelName))
                {
                    MainMessageBox.ShowDialog("MAR_TOP_INPUT_NAME".Tran(), "TIP".Tran());
                    return;
                }

                // mDir becomes the name derived from ModelName by GetValidPath, passed to
                // SaveMaxScenes and stored as the record's Name; resDir is the folder from
                // GetResSaveDir.
                string mDir = null, resDir = null;
                //优先用户选择的分类
                if (SelClassify != null)
                {
                    mDir = GlobalInfo.GetValidPath(ModelName);
                }
                else//没有选择分类
                {
                    MainMessageBox.ShowDialog("NOT_FIND_CLASSIFY_TIP".Tran(), "TIP".Tran());
                    return;
                }

                //判断当前选中的对象为灯光世界对象方可开始工作
                if (!await MaxUtil.IsSelectModel())
                {
                    return;
                }

                var dir = await LiuYunKuUtil.GetResSaveDir();
                resDir = dir;
                if (string.IsNullOrWhiteSpace(resDir))
                {
                    return;
                }

                // A failed scene save returns without any message from this method.
                if (!await MaxUtil.SaveMaxScenes(resDir, mDir, SelMaxVersion))
                {
                    return;
                }

                // Only the top level of resDir is scanned; a file is deleted unless it is the
                // chosen image or its lowercased extension is listed, so "Scene.MAX" stays and
                // "scene.bak" is removed.
                if (SelCopy == (int)ResCopyEnum.OPEN)
                {
                    var cs = new List<string>
                    {
                        ".max",
                        ".jpg",
                        ".png",
                        ".jpeg"};
                    string[] files = Directory.GetFiles(resDir);
                    for (int i = 0; i < files.Length; ++i)
                    {
                        string file = files[i];
                        // The exact string comparison keeps the image only when ImageUrl matches
                        // the full path that GetFiles returns.
                        if (file == ImageUrl)
                        {
                            continue;
                        }
                        if (!cs.Contains(Path.GetExtension(file).ToLower()))
                        {
                            FileHelper.DeleteFile(file);
                        }
                    }
                }

                var resInfo = new SoldaLixResInfo
                {
                    Name = mDir,
                    Remarks = KeyWords,
                };

                resInfo.ResPath = resDir;
                resInfo.ImageUrl = ImageUrl;
                // If Id cannot be converted, the exception is caught below and shown as an error,
                // and nothing is saved to the database.
                resInfo.ClassifyId = Convert.ToInt32(SelClassify.Id);
                resInfo.ClassifyName = SelClassify.Name;
                resInfo.OpenType = GlobalInfo.OpenType;
                resInfo.ImageSourceType = ImageSourceType;
                resInfo.DataType = DataType.LightCase;
                resInfo.StyleId = SelFilterStyle.Id;
                resInfo.RendererId = SelRenderer;
                resInfo.MaxVersion = SelMaxVersion;
                //保存到数据库
                if (!await LiuYunKuUtil.SaveResInfoToDb(hwnd, resInfo))
                {
                    MainMessageBox.ShowDialog("SAVE_FAILED_TIP".Tran(), "TIP".Tran());
                    return;
                }

                MainMessageBox.ShowDialog("OPERATION_SUCCESS_TIPS".Tran(), "TIP".Tran());
                // The window closes only on success; every failure path leaves it open so the
                // input can be corrected.
                w.Close();
            }
            catch (Exception ex)
            {
                // Catching here keeps exceptions from escaping the async void handler, where they
                // could not be observed by a caller.
                MainMessageBox.ShowDialog($"{"ERROR_OPERATION".Tran()}{ex.Message}", "TIP".Tran());
            }
            finally
            {
                inClick = false;//按钮防止多次点击
            }
        }

        void InitFilterStyles()
        {
            // Clearing first means calling InitLightData again does not duplicate entries; the ids
            // 1 to 5 become the record's StyleId.
            FilterStyleItems.Clear();
            FilterStyleItems.Add(new ComBoxItemInfo(1, "MAP_NORMAL".Tran(), "MAP_NORMAL".Tran()));
            FilterStyleItems.Add(new ComBoxItemInfo(2, "MAP_SOFT".Tran(), "MAP_SOFT".Tran()));
            FilterStyleItems.Add(new ComBoxItemInfo(3, "MAP_NOTSMOOTH".Tran(), "MAP_NOTSMOOTH".Tran()));
            FilterStyleItems.Add(new ComBoxItemInfo(4, "MAP_CONTRAST".Tran(), "MAP_CONTRAST".Tran()));
            FilterStyleItems.Add(new ComBoxItemInfo(5, "MAP_BRIGHTNESS".Tran(), "MAP_BRIGHTNESS".Tran()));
            SelFilterStyle = FilterStyleItems.First();//赋值成第一个
        }
    }
}
