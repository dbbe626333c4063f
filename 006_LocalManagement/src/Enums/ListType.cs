/*
 * Four list kinds numbered 0 to 3; an unset value reads as MyOftenUse.
 */
namespace LocalManagement.Enums
{
    public enum ListType
    {
        MyOftenUse = 0,
        MyAdd = 1,
        MyCollect = 2,
        MyDown = 3,
    }
}
