using LocalManagement.Models;

namespace LocalManagement.Utils.DataBase
{
    /// <summary>
    /// 个人服务 数据库服务
    /// </summary>
    public partial class PersonalMyAddDbUtil : IMyAddDb
    {
    }
}
