using System.Collections.Generic;
using System.Linq;
using PelneZa.Models;

namespace PelneZa.ViewModels.Detail
{
    /// <summary>
    /// 标签页的资源列表：选中的资源成为标签页的详情
    /// </summary>
    public class ResListViewModel
    {
        private readonly ResDetailViewModel owner;

        public ResListViewModel(ResDetailViewModel owner)
        {
            this.owner = owner;
        }

        public List<ResDto> ResList { get; } = new List<ResDto>();

        public int CurrentIndex { get; private set; } = -1;

        public void SetListData(params ResDto[] ress)
        {
            ResList.Clear();
            ResList.AddRange(ress.Where(t => t != null));
        }

        public void SelectCurrentIndex(int index)
        {
            CurrentIndex = index;
        }

        public void TryToUpdateDetail()
        {
            if (CurrentIndex < 0 || CurrentIndex >= ResList.Count)
                return;
            owner.ResDetail = ResList[CurrentIndex];
            owner.ResId = owner.ResDetail.LLID;
        }
    }
}
