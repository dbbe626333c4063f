namespace PelneZa.Enums
{
    /// <summary>
    /// 对资源的操作
    /// </summary>
    public enum OperateType
    {
        Add, ADD, Edit, EDIT, Delete, DELETE, Modify, Update, UPDATE, Download, download, DownloadZip, Export, EXPORT,
        MOVE, RENAME, UpdateUserLibsetJson, Change, CloudReadDownload, Compress, Create, CreateItem, EditName, JumpExplorer,
        ManagementClassification, ModifyCNName, ModifyResAttribute, Open, open, OpenFolder, OpenLocalFile, OpenNasFile,
        Quote, ReadOnly, Execute, MOVE_UP, MOVE_DOWN, 标记为其他类型, SetTop, Sort, Transfer, Upload, UploadMyAdd, View, editRes, read
    }
}
