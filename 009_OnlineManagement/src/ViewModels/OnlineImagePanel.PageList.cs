/*
 * Builds one page of image results by choosing a query route from the current SearchDto. Local
 * searches first gather a comma-joined id list and attach it to the search, while random, plain
 * and keyword requests go straight to Commands.Instance. Plain and keyword listings that return
 * items are saved as a browse record tagged 2 or 3, the same value stored in SearchType. The local
 * checks run before IsRandom, so a local random search never reaches GetRandomLst.
 */
using PelneZa;
using PelneZa.Models;
using PelneZa.ViewModels;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PelneZa.Models.DataBase;
namespace OnlineManagement.ViewModels
{
    public class OnlineImagePanel : ImagePanelViewModel
    {
        public override async Task<ResLstDto> GetPageLst()
        {
            LoadAction?.Invoke();
            var search = SearchDto;
            if (search.IsLocal && !string.IsNullOrEmpty(search.KeyWord))
            {
                search.Ids = await GetTargetData();
                // An empty id list returns null without querying, so callers must handle a null
                // page.
                if (string.IsNullOrEmpty(search.Ids))
                {
                    return null;
                }
                return await Commands.Instance.SearchLocalByKeyWord(search);
            }
            if (search.IsLocal && string.IsNullOrEmpty(search.KeyWord))
            {
                search.Ids = await GetTargetData();
                if (string.IsNullOrEmpty(search.Ids))
                {
                    return null;
                }
                return await Commands.Instance.SearchLocal(search);
            }
            if (search.IsRandom)
            {
                return await Commands.Instance.GetRandomLst(search);
            }
            if (string.IsNullOrEmpty(search.KeyWord))
            {
                SearchType = 2;
                var res = await Commands.Instance.GetLst(search);
                // A null or empty result saves no browse record, and SearchType is still updated.
                if (res != null && res.Lst.Count > 0)
                {
                    DataBaseHelper.SaveBrowseRecord(string.Join(",", res.Lst.Select((o) => o.Id)), search.Key, 2);
                }
                return res;
            }
            else
            {
                SearchType = 3;
                var res = await Commands.Instance.SearchByKeyWord(search);
                if (res != null && res.Lst.Count > 0)
                {
                    DataBaseHelper.SaveBrowseRecord(string.Join(",", res.Lst.Select((o) => o.Id)), search.Key, 3);
                }
                return res;
            }
        }

        /// <summary>
        /// Logged in and online, ids come from the user's PersonSqlliteDB records, otherwise from
        /// DataBaseHelper records plus cache keys. For example, records 4 and 9 with cache key "a"
        /// give "4,9,a".
        /// </summary>
        private async Task<string> GetTargetData()
        {
            string ids = "";
            if (MainWindow.IsLogin && !MainWindow.IsOffline)
            {
                List<LLRes> localdata = await new PersonSqlliteDB().GetLLResLst(MainWindow.LoginDto.Id);
                if (localdata.Count > 0)
                {
                    ids = string.Join(",", localdata.Select((o) => o.Id));
                }
            }
            else
            {
                List<string> paths = DataBaseHelper.GetLLResLst(true).Select((o) => o.Id.ToString()).ToList();
                // Cache keys are appended without removing ids already present.
                paths.AddRange(DataBaseHelper.CacheDic.Keys.ToList());
                ids = string.Join(",", paths);
            }
            return ids;
        }
    }
}
