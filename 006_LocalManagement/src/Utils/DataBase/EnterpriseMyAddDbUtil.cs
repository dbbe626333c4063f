/*
 * Routes resource-database calls to one backing IMyAddDb implementation, picked in the constructor
 * as EnterpriseMyAddMySqlDb or EnterpriseMyAddSqLiteDb depending on NasUtil.IsUseMySql. Every
 * forwarding method follows the same switch on the readonly _isNas flag. When the flag is set, the
 * backend call is wrapped in a lambda and passed to NasUtil.Execute, whose result is returned.
 * Otherwise the backend method is called directly. Both the backend and the flag are fixed for the
 * object's lifetime. AddLocalRes is the only method that changes its input before forwarding, and
 * the two NasExecute overloads apply the same switch to arbitrary caller code.
 */
using PelneZa;
using LocalManagement.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LocalManagement.Utils.DataBase
{
    /// <summary>
    /// Implements the same interface it wraps, so it can replace a backend anywhere an IMyAddDb is
    /// expected.
    /// </summary>
    public class EnterpriseMyAddDbUtil : IMyAddDb
    {
        /// <summary>
        /// Set once in the constructor and never reassigned, so all calls on this instance reach
        /// the same storage backend.
        /// </summary>
        private readonly IMyAddDb _addDbUtil;
        /// <summary>
        /// Chooses per instance between forwarding through NasUtil.Execute and calling the backend
        /// directly.
        /// </summary>
        private readonly bool _isNas;

        /// <summary>
        /// The parameter defaults to true, so `new EnterpriseMyAddDbUtil()` goes through
        /// NasUtil.Execute, while `new EnterpriseMyAddDbUtil(false)` calls the backend directly.
        /// </summary>
        public EnterpriseMyAddDbUtil(bool isNasExecute = true)
        {
            // NasUtil.IsUseMySql is read only here, so a later change to it does not affect
            // instances that already exist.
            if (NasUtil.IsUseMySql)
                _addDbUtil = new EnterpriseMyAddMySqlDb();
            else
                _addDbUtil = new EnterpriseMyAddSqLiteDb();

            // The flag is stored after the backend is chosen, but the two are independent: any
            // backend can be paired with either mode.
            _isNas = isNasExecute;
        }

        public string ResRelDir
        {
            // Reads straight from the backend without the NAS switch, unlike the methods below.
            get => _addDbUtil.ResRelDir;
            set => throw new NotImplementedException();
        }

        /// <summary>
        ///     新增数据
        /// </summary>
        /// <param name="resInfo"></param>
        /// <param name="dbFilePath"></param>
        /// <returns></returns>
        public Task<string> AddLocalRes(LocalRes resInfo, string dbFilePath = null)
        {
            // Fills a default before forwarding: a null RendererList becomes the JSON
            // serialization of an empty List<RendererPath>. A non-null value, including an empty
            // string, is left as it is. Because the assignment changes the caller's LocalRes
            // object, the caller will see the filled value afterwards.
            if (resInfo.RendererList == null)
                resInfo.RendererList = JsonHelper.JsonSerializer(new List<RendererPath>());

            // The lambda keeps the backend call from being evaluated here; it runs only when
            // NasUtil.Execute invokes it. The Task that comes back is returned without being
            // awaited.
            if (_isNas)
                return NasUtil.Execute(() => _addDbUtil.AddLocalRes(resInfo, dbFilePath));

            // Same backend call without the NasUtil wrapper; the backend's Task is handed back
            // unchanged.
            return _addDbUtil.AddLocalRes(resInfo, dbFilePath);
        }

        /// <summary>
        ///     新增数据
        /// </summary>
        /// <param name="imageInfo"></param>
        /// <param name="dbFilePath"></param>
        /// <returns></returns>
        public Task<bool> AddLocalResImage(LocalResImg imageInfo, string dbFilePath)
        {
            if (_isNas)
                return NasUtil.Execute(() => _addDbUtil.AddLocalResImage(imageInfo, dbFilePath));

            return _addDbUtil.AddLocalResImage(imageInfo, dbFilePath);
        }


        /// <summary>
        ///     新增表字段
        /// </summary>
        /// <param name="dbPath"></param>
        /// <returns></returns>
        public Task AddNewFields(string dbPath)
        {
            // Takes the same path as the other forwarders; dbPath is passed through untouched in
            // both branches.
            if (_isNas)
                return NasUtil.Execute(() => _addDbUtil.AddNewFields(dbPath));

            return _addDbUtil.AddNewFields(dbPath);
        }

        /// <summary>
        ///     验证字段是否存在
        /// </summary>
        /// <returns></returns>
        public Task VerifyAllFields(string dbPath)
        {
            // No check happens here; whether fields exist is decided entirely by the backend for
            // the given dbPath.
            if (_isNas) return NasUtil.Execute(() => _addDbUtil.VerifyAllFields(dbPath));

            return _addDbUtil.VerifyAllFields(dbPath);
        }

        /// <summary>
        ///     删除 本地资源全部图片
        /// </summary>
        /// <param name="resInfo"></param>
        /// <returns></returns>
        public Task<bool> DeleteLocalRes(LocalRes resInfo)
        {
            if (_isNas)
                return NasUtil.Execute(() => _addDbUtil.DeleteLocalRes(resInfo));

            return _addDbUtil.DeleteLocalRes(resInfo);
        }

        /// <summary>
        ///     删除记录
        /// </summary>
        /// <param name="resInfo"></param>
        /// <param name="imageId"></param>
        /// <returns></returns>
        public Task<bool> DeleteLocalResImages(LocalRes resInfo, string imageId = null)
        {
            // imageId defaults to null and is forwarded as null; this class does not distinguish
            // removing a single image from removing them all.
            if (_isNas)
                return NasUtil.Execute(() => _addDbUtil.DeleteLocalResImages(resInfo, imageId));

            return _addDbUtil.DeleteLocalResImages(resInfo, imageId);
        }

        /// <summary>
        /// 确保表存在
        /// </summary>
        /// <param name="dbPath"></param>
        /// <returns></returns>
        public Task<string> EnsureTableExist(string dbPath)
        {
            // The returned string comes unchanged from the backend in either branch.
            if (_isNas) return NasUtil.Execute(() => _addDbUtil.EnsureTableExist(dbPath));

            return _addDbUtil.EnsureTableExist(dbPath);
        }

        /// <summary>
        ///     获取数量
        /// </summary>
        /// <param name="dbPath"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public Task<int> GetCountByUserId(string dbPath, int userId)
        {
            if (_isNas)
                return NasUtil.Execute(() => _addDbUtil.GetCountByUserId(dbPath, userId));

            return _addDbUtil.GetCountByUserId(dbPath, userId);
        }

        /// <summary>
        ///     按条件获取数据
        /// </summary>
        /// <param name="dbPath"></param>
        /// <param name="userId"></param>
        /// <param name="resType"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        public Task<List<T>> GetFieldByUserId<T>(string dbPath, int userId, int resType, string field)
        {
            // The generic type argument T and the field name are passed on unchanged, so the
            // backend decides how the column values become T.
            if (_isNas) return NasUtil.Execute(() => _addDbUtil.GetFieldByUserId<T>(dbPath, userId, resType, field));

            return _addDbUtil.GetFieldByUserId<T>(dbPath, userId, resType, field);
        }

        /// <summary>
        ///     查询本地资源
        /// </summary>
        /// <param name="dbPath"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public Task<List<LocalRes>> GetLocalResByUserId(string dbPath, int userId)
        {
            // userId is forwarded as given; this class does not validate it.
            if (_isNas)
                return NasUtil.Execute(() => _addDbUtil.GetLocalResByUserId(dbPath, userId));

            return _addDbUtil.GetLocalResByUserId(dbPath, userId);
        }

        /// <summary>
        /// 获取图片记录
        /// </summary>
        /// <param name="dbFilePath"></param>
        /// <returns></returns>
        public Task<List<LocalResImg>> GetLocalResImageByDb(string dbFilePath)
        {
            if (_isNas)
                return NasUtil.Execute(() => _addDbUtil.GetLocalResImageByDb(dbFilePath));

            return _addDbUtil.GetLocalResImageByDb(dbFilePath);
        }

        /// <summary>
        ///     获取本地资源
        /// </summary>
        /// <param name="resInfo"></param>
        /// <returns></returns>
        public Task<LocalRes> GetNewestLocalRes(LocalRes resInfo)
        {
            // resInfo is passed by reference to the backend, which receives the same object the
            // caller holds.
            if (_isNas)
                return NasUtil.Execute(() => _addDbUtil.GetNewestLocalRes(resInfo));

            return _addDbUtil.GetNewestLocalRes(resInfo);
        }

        /// <summary>
        ///     获取本地资源图片
        /// </summary>
        /// <param name="resInfo"></param>
        /// <returns></returns>
        public Task<List<LocalResImg>> GetNewestLocalResImage(LocalRes resInfo)
        {
            if (_isNas)
                return NasUtil.Execute(() => _addDbUtil.GetNewestLocalResImage(resInfo));

            return _addDbUtil.GetNewestLocalResImage(resInfo);
        }

        /// <summary>
        /// 更新本地资源
        /// </summary>
        /// <param name="resInfo"></param>
        /// <returns></returns>
        public Task<string> UpdateLocalRes(LocalRes resInfo)
        {
            if (_isNas)
                return NasUtil.Execute(() => _addDbUtil.UpdateLocalRes(resInfo));

            return _addDbUtil.UpdateLocalRes(resInfo);
        }

        /// <summary>
        ///     更新
        /// </summary>
        /// <param name="imageInfo"></param>
        /// <returns></returns>
        public Task<bool> UpdateLocalResImage(LocalResImg imageInfo)
        {
            if (_isNas)
                return NasUtil.Execute(() => _addDbUtil.UpdateLocalResImage(imageInfo));

            return _addDbUtil.UpdateLocalResImage(imageInfo);
        }

        /// <summary>
        ///     校验数据库 并 合并数据库
        /// </summary>
        /// <param name="resDbDir"></param>
        /// <param name="isVerify"></param>
        /// <returns></returns>
        public Task<string> VerifyAndMergeDataBase(string resDbDir, bool isVerify)
        {
            // Both the directory and isVerify flag reach the backend unchanged; this class adds no
            // merging logic of its own.
            if (_isNas)
                return NasUtil.Execute(() => _addDbUtil.VerifyAndMergeDataBase(resDbDir, isVerify));

            return _addDbUtil.VerifyAndMergeDataBase(resDbDir, isVerify);
        }

        /// <summary>
        /// 获取拖拽记录的数量
        /// </summary>
        /// <param name="resId"></param>
        /// <returns></returns>
        public Task<int> GetResDragDropCount(string resId)
        {
            if (_isNas)
                return NasUtil.Execute(() => _addDbUtil.GetResDragDropCount(resId));

            return _addDbUtil.GetResDragDropCount(resId);
        }


        /// <summary>
        ///     获取云库文件路径
        /// </summary>
        /// <param name="diskName"></param>
        /// <param name="isVerify">是否是校验数据库完整性</param>
        /// <returns></returns>
        public Task<string> GetDbFilePath(string diskName, bool isVerify)
        {
            // isVerify is forwarded as-is, so the backend alone decides whether an integrity-check
            // path is resolved differently.
            if (_isNas)
                return NasUtil.Execute(() => _addDbUtil.GetDbFilePath(diskName, isVerify));

            return _addDbUtil.GetDbFilePath(diskName, isVerify);
        }

        /// <summary>
        /// 获取灵感本线上资源集合
        /// </summary>
        /// <param name="dbPath"></param>
        /// <returns></returns>
        public Task<List<LocalInspirationOnlineRel>> GetInspirationOnlineRelList(string dbPath)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 新增灵感本线上资源
        /// </summary>
        /// <param name="relInfo"></param>
        /// <param name="disk"></param>
        /// <returns></returns>
        public Task<bool> AddInspirationOnlineRel(LocalInspirationOnlineRel relInfo, string disk)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 删除灵感本线上资源
        /// </summary>
        /// <param name="disk"></param>
        /// <param name="resId"></param>
        /// <returns></returns>
        public Task<bool> DeleteInspirationOnlineRel(string disk, string resId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 更新灵感本线上资源
        /// </summary>
        /// <param name="disk"></param>
        /// <param name="resId"></param>
        /// <param name="syncTime"></param>
        /// <returns></returns>
        public Task<bool> UpdateInspirationOnlineRel(string disk, string resId, string syncTime)
        {
            throw new NotImplementedException();
        }


        /// <summary>
        ///     使非空参数的无返回值方法运行在NAS模式下
        /// </summary>
        /// <param name="action"></param>
        public void NasExecute(Action action)
        {
            // Lets callers run their own code under the same mode switch as the forwarders. Any
            // value NasUtil.Execute might return is discarded because this overload is void.
            if (_isNas)
                NasUtil.Execute(action);
            else
                action();
        }

        /// <summary>
        ///     使非空参数的有返回值方法运行在NAS模式下
        /// </summary>
        /// <param name="func"></param>
        public T NasExecute<T>(Func<T> func)
        {
            // For a lambda that returns a value, C# overload resolution picks this overload over
            // the Action one. The result of func comes back either from NasUtil.Execute or from a
            // direct call, depending on _isNas.
            if (_isNas) return NasUtil.Execute(func);
            return func();
        }
    }
}
