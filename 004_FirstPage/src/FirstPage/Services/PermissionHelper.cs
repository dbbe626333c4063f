using PelneZa;
using PelneZa.Enums;

namespace FirstPage
{
    /// <summary>
    /// Checks before acting on a resource: the user must be signed in; in enterprise mode editing
    /// also needs the company's ModifyOne permission.
    /// </summary>
    public static class PermissionHelper
    {
        public static bool CheckResPermission(CommonResInfo info, bool isShowTip)
        {
            if (GlobalInfo.UserInfo != null && GlobalInfo.UserInfo.IsLogin)
                return true;
            if (isShowTip)
                GlobalInfo.Tip.ShowCenterTip("请先登录");
            return false;
        }

        public static bool CheckOperatePermission(DataType type, OperateType operate, bool isShowTip)
        {
            if (!GlobalInfo.IsEnterprise || operate != OperateType.Edit)
                return true;
            return GlobalInfo.IsHaveCompanyPermission(Permissions.ModifyOne, isShowTip);
        }
    }
}
