using PelneZa;

namespace FirstPage
{
    /// <summary>
    /// Operation log of the backend: a user's rating of a resource.
    /// </summary>
    public static class OperateLogApi
    {
        public static WebResult<object> OperateStars(int llid, int stars)
        {
            return GlobalInfo.Web.Post<WebResult<object>>("api/operateLog/stars", new { llid, stars }, true);
        }
    }
}
