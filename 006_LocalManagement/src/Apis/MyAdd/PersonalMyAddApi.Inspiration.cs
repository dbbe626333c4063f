/*
 * Posts inspiration requests to the server through the inherited HttpPostAsync helper and turns
 * each reply into a bool read from its IsOk flag. One call uploads an inspiration file's details
 * into a collection, one moves a class up or down, and one posts an id to one of two endpoints
 * chosen by a flag. The methods share no state beyond that helper and need no particular call
 * order.
 */
using System;
using System.Threading.Tasks;
using LocalManagement.Interfaces;
using LocalManagement.Models.Api.Inspiration;
using PelneZa;
using LocalManagement.Models;
using System.Web;

namespace LocalManagement.Apis.MyAdd
{
    public partial class PersonalMyAddApi : IMyAddApi
    {
        /// <summary>
        /// 添加个人积累的灵感
        /// </summary>
        public async Task<bool> AddInspiration(int coll_id, int is_cover, int index, string file_url, string file_hash, int file_width, int file_height, string file_ext, long file_size)
        {
            // The anonymous object's property names are the field names sent, so renaming one
            // changes the request. The reply is typed as WebResult<SyncResult>, but only IsOk is
            // read and the payload is dropped.
            var result = await HttpPostAsync<WebResult<SyncResult>>(UrlMyAdd.UploadInspiration,
                new
                {
                    coll_id = coll_id,
                    index = index,
                    is_cover = is_cover,
                    file_url = file_url,
                    file_hash = file_hash,
                    file_width = file_width,
                    file_height = file_height,
                    file_ext = file_ext,
                    file_size = file_size,
                }
                );
            // A false result means the call could not be sent or the server did not report
            // success; any other exception from the post is not caught here and reaches the caller.
            if (result.IsOk)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 升降几页灵感添加类
        /// </summary>
        public async Task<bool> UpOrDownClass(int classId, bool isUp)
        {
            // isUp true sends type "up" and false sends "down"; classId goes out under the field
            // name id.
            var result = await HttpPostAsync<WebResult>(UrlMyAdd.UpOrDownClass,
                new
                {
                    id = classId,
                    type = isUp ? "up" : "down",
                }
                );

            if (result.IsOk)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 几页灵感积累上线
        /// </summary>
        public async Task<bool> ToOnlineInspirationMyAdd(bool isOnline, int id)
        {
            string url;
            object data = null;
            // True posts to UpdateDownResUseCount and false to UpdateLocalResUseCount. The payload
            // is the same single id field either way, so only the URL differs.
            if (isOnline)
            {
                url = UrlMyAdd.UpdateDownResUseCount;
                data = new
                {
                    id = id,
                };
            }
            else
            {
                url = UrlMyAdd.UpdateLocalResUseCount;
                data = new
                {
                    id = id,
                };
            }
            var result = await HttpPostAsync<WebResult>(url,
                data
                );

            // The returned bool only mirrors IsOk, so no other detail from the reply reaches the
            // caller.
            if (result.IsOk)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
