/*
 * Names the batch edit kinds for BatchSetResInfoAsync, numbered 1 to 6; default 0 names none.
 */
namespace LocalManagement.Enums
{
    public enum InspirationEditType
    {
        ModifyName = 1,
        AppendTags = 2,
        RemoveTags = 3,
        ModifyClassify = 4,
        ModifyGroup = 5,
        AppendName = 6,
    }
}
