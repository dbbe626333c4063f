using LocalManagement.Interfaces;
using LocalManagement.Models;

namespace LocalManagement.Apis.MyAdd
{
    /// <summary>
    /// 离线企业
    /// </summary>
    public class OfflineEnterpriseMyAddApi : EnterpriseMyAddApi
    {
    }
}
