/*
 * Holds one image linked to a resource through ResId, with its relative path and a cover flag
 * stored as 1 or 0. The same type also yields its own table-creation SQL from TableBuilderVip in
 * two dialects.
 */
using PelneZa;
using System;

namespace LocalManagement
{
    /// <summary>
    /// 本地资源的图片列表，被记录下来的图片类，
    /// 这里面的图片是已经确定可以被成功访问的
    /// 说明本地资源存在，可以发送过去进行下载 
    /// </summary>
    public class LocalResImg
    {
        /// <summary>
        /// 图片的主键Id 
        /// </summary>
        [IgnoreUpdate]
        [KeyAttr(IsKey = true)]
        public string Id { get; set; }

        /// <summary>
        /// 资源Id ，本地资源的Id 
        /// </summary>
        [IgnoreUpdate]
        public string ResId { get; set; }

        /// <summary>
        /// 图片的相对路径，就是向 http，接上咯 
        /// http://localhost:6899 ，用于读取路径的访问
        /// </summary>
        [IgnoreUpdate]
        public string ImageRelativePath { get; set; }

        /// <summary>
        /// 1 或者 0 ，标识这张图片是否是封面 ：第一张图片加入的时候，是封面
        /// </summary>
        public int IsCover { get; set; }


        /// <summary>
        /// Leaves Id and every other property unset, unlike the three-argument constructor, which
        /// assigns a fresh GUID.
        /// </summary>
        public LocalResImg()
        {

        }

        public LocalResImg(string resId, string imageRelativePath, bool isCover)
        {
            Id = Guid.NewGuid().ToString();
            ResId = resId; 
            ImageRelativePath = imageRelativePath;
            // The bool is stored as an int, so true becomes 1 and false becomes 0.
            IsCover = isCover ? 1 : 0;
        }

        /// <summary>
        /// 获取数据库的创建语句，提供给Web资源客户端来创建本地资源 
        /// </summary>
        /// <returns></returns>
        public static string GetCreateSql()
        {
            return TableBuilderVip.BuildTable(typeof(LocalResImg)).ToSql();
        }


        public static string GetCreateMysqlSql()
        {
            // Builds the same table definition as GetCreateSql, but renders it through ToMySql
            // instead of ToSql.
            return TableBuilderVip.BuildTable(typeof(LocalResImg)).ToMySql();
        }
    }



}
