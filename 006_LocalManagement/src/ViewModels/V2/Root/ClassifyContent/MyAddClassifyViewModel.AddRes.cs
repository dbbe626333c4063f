/*
 * Moves resources into a category and finds category nodes in the tree. Each resource gets the new
 * category id, which is pushed to the cloud first and saved locally only if that push succeeds.
 * Node lookup searches every tree level, reloads the tree once on a miss, then falls back to the
 * default node.
 */
using Aliyun.OSS;
using Aliyun.OSS.Common;
using PelneZa;
using PelneZa.Enums;
using PelneZa.Utils;
using LocalManagement.Models;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;
using MImageWaterfallView;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shell;
using System.Windows.Threading;

namespace LocalManagement.ViewModels.V2.Root.ClassifyContent
{
    public partial class MyAddClassifyViewModel : ScreenEx
    {
        /// <summary>
        /// Resources are handled one after another, and a failed push skips only that resource.
        /// </summary>
        private async void AddResToClassifyAsync(List<ThingInfo> resInfos, TreeNode classifyNode)
        {
            foreach (var resInfo in resInfos)
            {
                var oldClassifyId = resInfo.ResDetailInfo.ResClassifyId;
                resInfo.ResDetailInfo.ResClassifyId = Convert.ToInt32(classifyNode.Id);
                if (!await SyncResUtil.PushResBaseInfoToCloud(resInfo))
                {
                    // Put the old id back so a failed push leaves the object unchanged.
                    resInfo.ResDetailInfo.ResClassifyId = oldClassifyId;
                    continue;
                }
                // The local update and database save run only after the cloud accepted the change.
                resInfo.UpdateResInfo();
                await MyAddDbUtil.ModifyRes(new[] { resInfo });
            }
        }

        public async Task<TreeNode> GetTreeNodeById(int id)
        {
            // This is kept as a delegate so the same lookup can run again after the tree is
            // reloaded. Every level is searched, so a nested category is found too.
            Func<TreeNode> findNode = () => Items.SelectMany(t => t.GetDescendants().Prepend(t)).FirstOrDefault(t => t.Id == id);
            var res = findNode();
            if (res == null)
            {
                // On a miss the tree is reloaded once before the second search.
                await LoadViewDataAsync(Array.Empty<int>());
                res = findNode();
            }
            if (res == null)
                res = Items.FirstOrDefault(t => t.IsDefaultNode);
            return res;
        }
        private async Task<TreeNode> RefreshNodeAsync(TreeNode oldNode)
        {
            // A default node is matched by id among the top-level items only, with no reload.
            if (oldNode.IsDefaultNode)
                return Items.FirstOrDefault(t => t.Id == oldNode.Id);
            return await GetTreeNodeById(oldNode.GetId());
        }
    }
}
