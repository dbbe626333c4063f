namespace LocalManagement.Apis
{
    /// <summary>
    /// 资源接口
    /// </summary>
    public static class ResApi
    {
        /// <summary>
        /// 在线资源的类别名：下载目录下存放该资源文件的文件夹名。
        /// No endpoint for the category lookup is known in this tree, so the resource's own id names
        /// the folder, as local_res_id does for local resources.
        /// </summary>
        public static string GetResCategoryStr(int ll_id)
        {
            return ll_id.ToString();
        }
    }
}
