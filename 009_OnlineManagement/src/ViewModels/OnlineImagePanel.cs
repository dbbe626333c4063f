/*
 * Supplies each page of resources for an online image tab, choosing the call from the search
 * condition's flags in a fixed order: a handed-over list, then loaded resources with or without a
 * keyword, then liked resources, then a plain listing, then a keyword search. Plain listings and
 * searches that return items also send a browse record of the returned IDs. Loaded-resource IDs
 * come from a per-user local store or from the download operator's finished and in-progress
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PelneZa;
using PelneZa.Models;
using PelneZa.Models.DataBase;
using PelneZa.ViewModels;

namespace OnlineManagement.ViewModels
{
    public class OnlineImagePanel : PelneZa.ViewModels.ImagePanelViewModel
    {
        public OnlineImagePanel(SearchResInfo searchInfo) : base(searchInfo, true)
        {
        }

        public override async Task<ResLstDto> GetPageLst()
        {
            // A given list (a picture search's matches) is shown once; the next search asks the server.
            var given = this.SearchCondition.Ress;
            this.SearchCondition.Ress = null;
            if (given != null)
            {
                return given;
            }

            // This is checked before the plain IsLocalFile branch so that a keyword narrows the
            // loaded set. Both loaded branches return null without a server call when no IDs are
            // known.
            if (this.SearchCondition.IsLocalFile && !string.IsNullOrEmpty(this.SearchCondition.keyword))
            {
                this.SearchCondition.llids = await GetLoadedResIds();
                if (string.IsNullOrEmpty(this.SearchCondition.llids))
                {
                    return null;
                }
                return await PelneZa.OnlineHelper.InitOper.ResOper.SearchHaveLoadRes(this.SearchCondition);
            }

            if (this.SearchCondition.IsLocalFile)
            {
                this.SearchCondition.llids = await GetLoadedResIds();
                if (string.IsNullOrEmpty(this.SearchCondition.llids))
                {
                    return null;
                }
                return await PelneZa.OnlineHelper.InitOper.ResOper.GetHaveLoadRes(this.SearchCondition);
            }

            if (this.SearchCondition.IsLove)
            {
                return await PelneZa.OnlineHelper.InitOper.ResOper.GetLikeRes(this.SearchCondition);
            }

            if (string.IsNullOrEmpty(this.SearchCondition.keyword))
            {
                ResLstDto localResDto = await PelneZa.OnlineHelper.InitOper.ResOper.GetResLst(this.SearchCondition);
                if (localResDto != null && localResDto.Lst.Count > 0)
                {
                    // The last argument is 2 here and 3 in the keyword search below, so the two
                    // kinds of browse record are told apart.
                    PelneZa.OnlineHelper.InitOper.ResOper.AddBrowseRecord(string.Join(",", localResDto.Lst.Select(m => m.LLID)), this.SearchCondition.res_type.ToString(), 2);
                }
                return localResDto;
            }

            ResLstDto searchResDto = await PelneZa.OnlineHelper.InitOper.ResOper.SearchRes(this.SearchCondition);
            if (searchResDto != null && searchResDto.Lst.Count > 0)
            {
                PelneZa.OnlineHelper.InitOper.ResOper.AddBrowseRecord(string.Join(",", searchResDto.Lst.Select(m => m.LLID)), this.SearchCondition.res_type.ToString(), 3);
            }
            return searchResDto;
        }

        /// <summary>
        /// A list handed to the tab before its view first loads (a picture search's matches) stays.
        /// </summary>
        public override void LoadData()
        {
            if (this.ResList.Count == 0)
            {
                base.LoadData();
            }
        }

        private async Task<string> GetLoadedResIds()
        {
            // While a logged-in user's downloads are unfinished, the IDs come from the local store
            // for that user. int.Parse throws on a non-numeric UserId.
            if (PelneZa.OnlineHelper.InitOper.IsLogin && !PelneZa.OnlineHelper.InitOper.DownLoadOper.IsLoadFinish)
            {
                var tmpLLRes = await LykApi.GetSqlLiteDBApi().GetRes(int.Parse(GlobalInfo.UserInfo.UserId));
                if (tmpLLRes.Count > 0)
                {
                    return string.Join(",", tmpLLRes.Select(p => p.LLID));
                }
                return "";
            }

            var localLstImgId = PelneZa.OnlineHelper.InitOper.DownLoadOper.Where<LLRes>(onlineLLResHaveLoad: true).Select(m => 
            m.LLID.ToString()).ToList()
            ;
            // In-progress download keys are added so that resources still downloading count as
            // loaded. An empty list joins to an empty string, which GetPageLst treats as nothing
            // loaded.
            localLstImgId.AddRange(PelneZa.OnlineHelper.InitOper.DownLoadOper.DownLoadingDic.Keys.ToList());
            return string.Join(",", localLstImgId);
        }
    }
}
