/*
 * Search mode of a list: 0 none, 1 keyword, 2 image; defaults to NotSearch.
 */
namespace LocalManagement.Enums
{
    public enum ListSearchType
    {
        NotSearch = 0,
        SearchKeyword = 1,
        SearchImage = 2,
    }
}
