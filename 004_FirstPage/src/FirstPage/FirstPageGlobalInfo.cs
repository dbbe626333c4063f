/*
 * Submits a reply comment and returns the new comment's com_id. It sends the send event's Images
 * list together with llid, com_id and the text as quote. It returns 0 when the text is empty, the
 * response is null or the response is not OK.
 */
using FirstPage.Model;
using FirstPage.Views;
using RalriLia.Shared.Render;
using PelneZa;
using PelneZa.Controls;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace FirstPage
{
    public class FirstPageGlobalInfo
    {
        public static async Task<int> ReplyComment(SendContentEventArgs a, string comId, int llid)
        {
            // 0 is returned on every failure path.
            int loadCommId = 0;
            // Null or empty text returns before any request, so replies with images but no text
            // are never sent.
            if (string.IsNullOrEmpty(a.TextContent))
            {
                System.Console.WriteLine("设置按钮不可用");
                return loadCommId;
            }
            // The dictionary maps the com_type key to the image list, and the anonymous object
            // supplies llid, com_id and quote.
            var dr = await GlobalInfo.Web.HttpUploadFile<CommentSubmitResult>(ResUrl.comment, new Dictionary<string, List<string>>()
            {
                {"com_type",a.Images}
            }, new
            {
                llid = llid,
                com_id = comId,
                quote = a.TextContent
            });
            if (dr != null && !dr.IsOk)
            {
                System.Console.WriteLine(dr.msg);
                return loadCommId;
            }
            if (dr != null)
            {
                if (dr.IsOk)
                {
                    // On success the result is taken from dr.data.com_id.
                    loadCommId = dr.data.com_id;
                }
                else
                {
                    System.Console.WriteLine(dr.msg);
                }
            }
            else
            {
                System.Console.WriteLine("请求返回结果为空");
            }
            return loadCommId;
        }
    }
}
