using PelneZa;
using PelneZa.Models;

namespace FirstPage
{
    /// <summary>
    /// Bookkeeping of a resource dragged out of the detail page: the file it was dragged as.
    /// </summary>
    public static class DragDropUtils
    {
        public static void ContinueDrag(ResDto res, string filePath)
        {
            if (res == null || string.IsNullOrEmpty(filePath))
                return;
            res.ResPath = filePath;
            GlobalInfo.Log.Info($"[drag] {res.LLID}: {filePath}");
        }
    }
}
