/*
 * Loads the list's next page by advancing the shared currentListParam and requesting it, unless
 * the data has ended; another path defers a list request to taskStack.
 */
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
            // Returning before the increment keeps the page index unchanged after the end is
            // reached.
            if (currentListParam.IsDataEnd)
                return;

            // Changed in place on the shared parameter, so page 3 becomes 4 before the request.
            currentListParam.PageIndex++;

            //获取数据
            await RequestListAsync(currentListParam);
        }

        /// <summary>
        /// 获取我的需求的里列表及其内容
        /// </summary>
        /// <param name="listParam"></param>
        private async Task HandMyListAsync(ListParamInfo listParam)
        {

            // Wrapping the call in a Func hands taskStack a request that has not started yet.
            await taskStack.Schedule(new Func<Task>(() => RequestListAsync(listParam)));
        }
    }
}
