using PelneZa;
using PelneZa.Models;
using PelneZa.Models.Dto.Param;
using System.Threading.Tasks;

namespace FirstPage
{
    /// <summary>
    /// The user's favourites, kept on the server through the download API: a resource not yet loved
    /// is added (AddLoves), a loved one removed (RemoveLove); IsLockUp follows the server's answer.
    /// </summary>
    public static class CollectImagesManager
    {
        /// <summary>
        /// Toggles the resource's favourite; false when the server refused, leaving it as it was.
        /// </summary>
        public static async Task<bool> AddOrRemove(OnlineResDetailDto res)
        {
            var loved = res.IsLockUp || res.IsLove;
            var pars = new LLIDParams() { ll_id = res.LLID.ToString() };
            var api = LykApi.GetDownloadApi();
            if (!(loved ? await api.RemoveLove(pars) : await api.AddLoves(pars)))
                return false;

            res.IsLockUp = res.IsLove = !loved;
            return true;
        }
    }
}
