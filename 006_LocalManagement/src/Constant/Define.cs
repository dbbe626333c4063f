namespace LocalManagement
{
    public static class Define
    {
        /// <summary>
        /// Folder, under a drive, where the personal library keeps the images of local resources.
        /// </summary>
        public const string LOCAL_RES_IMG_STORAGE_PATH = "jaltemex-相关数据/jaltemex-图片";
    }
}
