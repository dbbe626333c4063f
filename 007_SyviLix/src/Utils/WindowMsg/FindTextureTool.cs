/*
 * Declares a static, parameterless Handle method on FindTextureTool that takes no action.
 */
namespace SyviLix.Utils.WindowMsg
{
    public class FindTextureTool
    {
        public static void Handle()
        {
        }
    }
}
