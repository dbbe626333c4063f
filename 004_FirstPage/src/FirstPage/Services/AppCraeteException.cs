using PelneZa;

namespace FirstPage
{
    public enum ErrMessageEnum
    {
        OpenFail
    }

    /// <summary>
    /// Reports a failed operation to the user (tip) and to the log, with its error code.
    /// </summary>
    public class AppCraeteException
    {
        public static AppCraeteException Instance { get; } = new AppCraeteException();

        public void HintOrCreate(ErrMessageEnum type, int code, string detail)
        {
            GlobalInfo.Log.Info($"[{type}] {code} {detail}");
            GlobalInfo.Tip.ShowCenterTip(type == ErrMessageEnum.OpenFail ? "打开失败" : type.ToString());
        }
    }
}
