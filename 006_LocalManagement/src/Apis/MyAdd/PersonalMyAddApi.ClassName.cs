/*
 * Wraps the remote class-name (tag) endpoints, covering listing, renaming, moving and pulling a
 * resource. Each method builds a payload, either an anonymous object or a property dictionary, and
 * sends it through HttpPostAsync with the same trailing flag. It then reduces the returned
 * WebResult to a plain value. The methods share no state here and need no call order.
 */
using PelneZa;
using LocalManagement.Interfaces;
using LocalManagement.Models.Api;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LocalManagement.Apis.MyAdd
{
    /// <summary>
    /// 个人信息接口
    /// </summary>
    public partial class PersonalMyAddApi : IMyAddApi
    {
        /// <summary>
        /// 获取类名列表
        /// </summary>
        /// <param name="dataType"></param>
        /// <returns></returns>
        public async Task<List<Tuple<int, string>>> GetClassNameList(DataType dataType)
        {
            //发出http请求
            var result = await HttpPostAsync<WebResult<List<object>>>(UrlMyAdd.TagList, new { type = (int)dataType }, true);

            //new()运算符
            List<Tuple<int, string>> tuples = new List<Tuple<int, string>>();

            //在类名列表里添加有用的类名信息
            if (result.IsOk && result.data != null)
            {
                //遍历接口返回的类的列表
                foreach (var item in result.data)
                {
                    //全部类型公用结构
                    if (CoreUtil.TryGetProperty<int>(item, ResourceStrings.ResourceLookup.GetResource(54802), out var tagId)
                        && CoreUtil.TryGetProperty<string>(item, ResourceStrings.ResourceLookup.GetResource(54832), out var tagName))
                    {
                        // An item is skipped silently when either property is missing or can't be
                        // read as the expected type, so the list may be shorter than result.data.
                        tuples.Add(Tuple.Create(tagId, tagName));
                    }
                }
            }
            // A failed request or null data yields an empty list rather than null, so callers
            // can't tell a failure from having no classes.
            return tuples;
        }

        /// <summary>
        /// 更改类名
        /// </summary>
        /// <param name="classId"></param>
        /// <param name="newName"></param>
        /// <returns></returns>
        public async Task<bool> ChangeClassName(int classId, string newName)
        {
            //发出http请求
            var result = await HttpPostAsync<WebResult>(UrlMyAdd.EditClassName, new { tagId = classId, nameTag = newName}, true);

            // Only the success flag reaches the caller, and any server message is dropped.
            return result.IsOk;
        }

        /// <summary>
        /// 移动类名
        /// </summary>
        /// <param name="classId"></param>
        /// <param name="toClassId"></param>
        /// <param name="targetClassId"></param>
        /// <param name="direction"></param>
        /// <returns></returns>
        public async Task<bool> MoveClassName(int classId, int toClassId, int? targetClassId, string direction)
        {
            //新增新对象
            var args = new { sourceTagId = classId, toTagId = toClassId };
            //转换为属性字典
            var res = ObjectToDictionary(args);
            //指定了目标类时附加目标类ID和方向
            if (targetClassId != null)
            {
                // The two extra keys are added only when a target class is given; otherwise the
                // payload carries just the source and destination ids.
                res[ResourceStrings.ResourceLookup.GetResource(54852)] = targetClassId;
                // The direction is passed through unchanged, with no check of its value.
                res[ResourceStrings.ResourceLookup.GetResource(54886)] = direction;
            }
            //发出http请求
            var result = await HttpPostAsync<WebResult>(UrlMyAdd.MoveClass, res, true);

            return result.IsOk;
        }

        /// <summary>
        /// 请求资源
        /// </summary>
        /// <param name="resId"></param>
        /// <returns></returns>
        public async Task<PullResApiInfo> PullRes(int resId)
        {
            //发出http请求
            var result = await HttpPostAsync<WebResult<PullResApiInfo>>(UrlMyAdd.PullRes, new { resId = resId}, true);

            // IsOk is not consulted, so the caller receives whatever data the response held, which
            // may be null.
            return result.data;
        }
    }
}
