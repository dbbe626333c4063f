using System;
using System.Threading.Tasks;
using Caliburn.Micro;
using PelneZa;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.ViewModels.MyAdd.Filter;

namespace LocalManagement.ViewModels.MyAdd
{
    public partial class MyAddListViewModel : ScreenEx
    {
        /// <summary>
        /// 下一页数据
        /// </summary>
        public async Task GotoResListNextPage()
        {
            MyAddListViewModel that = this;
            // Once the last page has arrived no further request is made, so repeated scroll
            // triggers at the end of the list cost nothing.
            if (that.listParam2.IsDataEnd)
                return;

            // The page index is advanced before the request, so the request fetches the page after
            // the last one loaded.
            that.listParam2.PageIndex++;

            //获取数据
            await that.RequestListAsync(that.listParam2);
        }

        /// <summary>
        /// 获取我的需求的里列表及其内容
        /// </summary>
        /// <param name="listParam"></param>
        private async Task HandMyListAsync(ListParamInfo listParam)
        {
            MyAddListViewModel that = this;

            // Wrapping the request in the shared task queue makes loads run one after another.
            await that.taskStack.Schedule(new Func<Task>(() => that.RequestListAsync(listParam)));
        }
    }
}
