namespace SoldaLix.Enums
{
    /// <summary>
    /// Keys of the copy options (CopyItems). OPEN is key 2, "选中物体及材质复制": after saving, only the
    /// scene and image files are kept in the folder.
    /// </summary>
    public enum ResCopyEnum
    {
        OPEN = 2
    }
}
