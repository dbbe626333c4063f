using LocalManagement.Interfaces;
using LocalManagement.Models;

namespace LocalManagement.Apis.MyAdd
{
    /// <summary>
    /// 离线个人
    /// </summary>
    public class OfflinePersonalMyAddApi : PersonalMyAddApi
    {
    }
}
