using System;

namespace LocalManagement.ViewModels.MyAdd.Batch
{
    /// <summary>
    /// 名称相似度
    /// </summary>
    public static class CompareHelper
    {
        /// <summary>
        /// 按编辑距离算出的相似度，0 到 1
        /// </summary>
        public static decimal Levenshtein(string a, string b)
        {
            a = a ?? "";
            b = b ?? "";
            var maxLength = Math.Max(a.Length, b.Length);
            if (maxLength == 0)
                return 1m;

            var d = new int[a.Length + 1, b.Length + 1];
            for (var i = 0; i <= a.Length; i++) d[i, 0] = i;
            for (var j = 0; j <= b.Length; j++) d[0, j] = j;
            for (var i = 1; i <= a.Length; i++)
                for (var j = 1; j <= b.Length; j++)
                    d[i, j] = Math.Min(Math.Min(d[i - 1, j] + 1, d[i, j - 1] + 1), d[i - 1, j - 1] + (a[i - 1] == b[j - 1] ? 0 : 1));

            return 1m - (decimal)d[a.Length, b.Length] / maxLength;
        }
    }
}
