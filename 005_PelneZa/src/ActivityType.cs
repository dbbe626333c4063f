/*
 * Enumerates three activity kinds, with explicit values starting at one.
 */
namespace PelneZa
{
    /// <summary>
    /// 活动类型
    /// </summary>
    public enum ActivityType
    {
        Client = 1,

        MediaAd = 2,

        Web = 3,
    }
}
