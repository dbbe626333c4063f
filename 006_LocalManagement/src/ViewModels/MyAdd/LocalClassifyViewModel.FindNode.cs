using PelneZa;
using LocalManagement.Models;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace LocalManagement.ViewModels.MyAdd
{
    public partial class LocalClassifyViewModel : ScreenEx
    {
        /// <summary>
        /// 按照Id查找到对应的节点
        /// </summary>
        /// <param name="id">节点Id</param>
        /// <returns></returns>
        public async Task<TreeNode> FindNodeByPath(int id)
        {
            // The root is the first item without a Parent; if no such item exists, the lookup
            // yields null instead of throwing.
            Func<TreeNode> findNode = () => Items.FirstOrDefault(t => t.Parent == null)?.FindNode(id);

            TreeNode result = findNode();
            if (result == null)
            {
                //加载节点数据并尝试再次获取
                await LoadViewDataAsync();
                //再次尝试获取
                result = findNode();
            }

            // If the id is still missing after reloading, the root node is returned, which may
            // itself be null.
            if (result == null)
                result = Items.FirstOrDefault(t => t.Parent == null);

            return result;
        }

        /// <summary>
        /// Because this is async void, exceptions from the reload cannot be awaited by callers.
        /// </summary>
        public async void Load()
        {
            await LoadViewDataAsync();
        }
    }
}
