/*
 * Links a user id to a resource id. The two static methods return CREATE TABLE text for
 * ll_user_res.
 */
namespace PelneZa.Models.DataBase
{
    public class LLUserRes
    {
        #region 数据库相关
        public int UserID { get; set; }

        public int Id { get; set; }

        /// <summary>
        /// 同 <see cref="UserID"/>
        /// </summary>
        public int UserId { get => UserID; set => UserID = value; }

        public int LLID { get; set; }
        public static string GetCreateSql()
        {
            return @"CREATE TABLE `ll_user_res` (
  `ll_id_user` INT NOT NULL DEFAULT 0,
  `ll_uid` VARCHAR(11) NOT NULL DEFAULT '',
  PRIMARY KEY (`ll_id_user`, `ll_uid`));";
        }
        public static string GetCreateMysqlSql()
        {
            return @"CREATE TABLE ll_user_res(
    ll_id_user int not null default 0,
    ll_uid CHAR(11) not null DEFAULT ''
);";
        }
        #endregion
    }
}
